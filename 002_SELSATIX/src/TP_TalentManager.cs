using UnityEngine;

/// <summary>
/// Start and Update contain no logic.
/// </summary>
public class TP_TalentManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
