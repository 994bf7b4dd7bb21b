using UnityEngine;

/// <summary>
/// Holder referenced by TPIWin_GroupTips as OrderTips.
/// </summary>
public class TPI_OrderTips : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
