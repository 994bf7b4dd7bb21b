using UnityEngine;

/// <summary>
/// Test helper: holding J or L turns the camera at m_Speed per second, J in the positive direction.
/// </summary>
public class TestCameraTurn : MonoBehaviour
{
    public NPCameraFollow m_CA;
    public float m_Speed;
	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.J))
        {
            this.m_CA.TurnCamera(m_Speed * Time.deltaTime);
        }
        else if (Input.GetKey(KeyCode.L))
        {
            this.m_CA.TurnCamera(-m_Speed * Time.deltaTime);
        }
    }
}
