using UnityEngine;

/// <summary>
/// Refits the sibling LayoutRectSizeControll every frame so the size follows children added or
/// removed at any time.
/// </summary>
public class LayoutRectSizeControllUpdate : MonoBehaviour {

    private LayoutRectSizeControll layout;

	// Use this for initialization
	void Start () {
        layout = GetComponent<LayoutRectSizeControll>();
	}
	
	// Update is called once per frame
	void Update () {
        // Requires a LayoutRectSizeControll on the same object.
        layout.UpdateRectSize();
    }
}
