using UnityEngine;

/// <summary>
/// A base that holds two window names.
/// </summary>
public class JW_Windows : MonoBehaviour {

    public string front_Win;

    public string form_Win;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
