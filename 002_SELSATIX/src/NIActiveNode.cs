using UnityEngine;

/// <summary>
/// Panel 的子部分
/// Button
/// ......
/// </summary>
public class NIActiveNode : MonoBehaviour {

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
