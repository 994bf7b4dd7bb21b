/*
 * Debug panel along the bottom 40 pixels of the screen whose buttons log vector arithmetic on m_v1
 * and m_v2 and a clamped difference of two percentages.
 */
using UnityEngine;

public class JalnovexTest : MonoBehaviour
{
	public Vector3 m_v1=Vector3.zero;
	public Vector3 m_v2=Vector3.zero;
	public float m_EndPercent;
	public float m_StartPercent;
	private Vector3 v3=Vector3.zero;

	void OnGUI () {
		GUILayout.BeginArea (new Rect(0,Screen.height-40,500,100));
		GUILayout.BeginHorizontal ();
		if (GUILayout.Button ("Clamp01")) {
			TestClamp01();
		}
		if (GUILayout.Button ("SqrMagnitude")) {
			Debug.Log(Vector3.SqrMagnitude(m_v1-m_v2));
		}
		// RepeatButton returns true on every GUI pass while it is held, so these log repeatedly.
		if (GUILayout.RepeatButton ("pos+pos")) {
			Debug.Log("m_v1 + m_v2 = " +(m_v1+m_v2));		
		}
		if (GUILayout.RepeatButton ("pos-pos")) {
			Debug.Log("m_v1 - m_v2 = " + (m_v1-m_v2));		
		}
		if (GUILayout.Button ("pos3")) {
			// Unit direction from m_v1 to m_v2, scaled to length 6.
			v3=(m_v2-m_v1).normalized*6;
			Debug.Log("v3 = " +v3);		
		}
		GUILayout.EndHorizontal ();
		GUILayout.EndArea ();
	}

	void Update () {
	}

	void TestClamp01()
	{
		// Example: an end of 0.8 and a start of 0.3 log 0.5; a start above the end logs 0.
		Debug.Log(Mathf.Clamp01(m_EndPercent-m_StartPercent));
	}
}
