using UnityEngine;

/// <summary>
/// A window with no behaviour of its own.
/// </summary>
public class JW_Win_Notice : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
