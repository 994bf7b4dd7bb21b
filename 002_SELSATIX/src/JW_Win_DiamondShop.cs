using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A window type with no behaviour of its own.
/// </summary>
public class JW_Win_DiamondShop : TPUIWindow {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
