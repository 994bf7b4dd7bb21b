using UnityEngine;

/// <summary>
/// Has no behaviour of its own; the shown code never refers to it.
/// </summary>
public class Layout_Item : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
