/*
 * Debug button that calls GetScreen on the NIWindowBlur on the same object.
 */
using UnityEngine;

public class TT_WindowBlur : MonoBehaviour
{
	protected NIWindowBlur Blur;

	void Awake() 
	{
		Blur = transform.GetComponent<NIWindowBlur>();
	}
	void OnGUI()
	{
		if(GUI.Button(new Rect(0,100,100,30),"GetScreen"))
		{
			Blur.GetScreen();
		}
	}

}
