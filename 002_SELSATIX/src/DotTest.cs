/*
 * A button press shows that the dot product of two unit vectors equals the cosine of the angle
 * between them: (2,2,0) and (1,0,0) are 45 degrees apart, so both logged values are about 0.7071.
 */
using UnityEngine;

public class DotTest : MonoBehaviour {

    public Vector3 v1;
    public Vector3 v2;
    public float dot;
    public float cos;
    // Use this for initialization
    void Start () {
        v1 = new Vector3(2, 2, 0);
        v2 = new Vector3(1, 0, 0);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, Screen.height - 40, 500, 100));
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("dot"))
        {
            dot = Vector3.Dot(v1.normalized, v2.normalized);
            cos = Mathf.Cos(45.0f * Mathf.Deg2Rad);
            Debug.Log("dot = " + dot);
            Debug.Log("cos = " + cos);
        }
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
}
