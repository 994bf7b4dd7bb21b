/*
 * Shows or hides a window, its marker and its shadow together to match the Toggle on the same
 * object. Start caches the Toggle and applies its state once, and SelectToggle must be called
 * again on each change. Nothing changes unless all three objects are assigned.
 */
using SELSATIX.U3D.Frame;
using UnityEngine;
using UnityEngine.UI;

public class SelectWindowToggle : MonoBehaviour {

    private Toggle toggle;
    public GameObject windowObject;
    public GameObject bitObject;
    public GameObject shadow;

    void Start () {
        toggle = GetComponent<Toggle>();
        SelectToggle();
	}
	
	
	void Update () {
	}

    public void SelectToggle()
    {
        if(toggle.isOn == true)
        {
            if (windowObject && bitObject && shadow)
            {
                windowObject.SetActive(true);
                bitObject.SetActive(true);
                shadow.SetActive(true);
            }
        }
        else
        {
            if (windowObject && bitObject && shadow)
            {
                windowObject.SetActive(false);
                bitObject.SetActive(false);
                shadow.SetActive(false);
            }
        }
    }
}
