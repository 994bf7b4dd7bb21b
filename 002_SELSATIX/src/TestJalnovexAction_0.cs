/*
 * Turns the unit to face the target at start and sets it as the unit's target; the GUI area and
 * the key check have empty bodies.
 */
using UnityEngine;

public class TestJalnovexAction_0 : MonoBehaviour {

    public NUnit m_Unit;

    public Transform m_Target;

	void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, Screen.height - 40, 500, 100));
        GUILayout.EndArea();
    }


    // Use this for initialization
    void Start () {
        m_Unit.transform.LookAt(m_Target);
        m_Unit.Target = m_Target.gameObject;
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.A))
        {
        }
    }

    void FixedUpdate()
    {
        
    }
}
