using UnityEngine;

/// <summary>
/// Battle window type. It adds no behaviour to NIWindow.
/// </summary>
public class PGWin_Battle : NIWindow {

	// Use this for initialization
		private void Start () {
	
	}
	
	// Update is called once per frame
		private void Update () {
	
	}
	
}
