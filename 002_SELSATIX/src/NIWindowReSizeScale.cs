/*
 * Switches the sibling CanvasScaler between two reference resolutions by screen aspect ratio.
 * Awake chooses once, FixedUpdate rechecks for the first five seconds, and then the component
 * disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class NIWindowReSizeScale : MonoBehaviour {

	//4:3 = 1.33f
	const float Four2Three = 1.4f;
	bool SmallOne = false;

	float StartTime = 0.0f;

	public void Awake()
	{
		CanvasScaler Scaler = GetComponent<CanvasScaler>();
		if(Scaler == null)
			return;
		float Rate = (float)Screen.width/(float)Screen.height;
		Scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		// A ratio above 1.4 uses 960x640. For example, 1920x1080 gives 1.78 and so 960x640, while
		// 1024x768 gives 1.33 and so 1024x768.
		SmallOne = Rate > Four2Three;
		if(SmallOne)
		{
			Scaler.referenceResolution = new Vector2(960f,640f);
		}
		else
		{
			Scaler.referenceResolution = new Vector2(1024f,768f);
		}
		StartTime = Time.time;
	}

	public void FixedUpdate ()
	{
		// Disabling stops later calls, but this call still runs the check below.
		if(Time.time - StartTime > 5f)
		{
			this.enabled = false;
		}

		float Rate = (float)Screen.width/(float)Screen.height;
		// The scaler is only reconfigured when the ratio crosses the threshold, not on every step.
		if((Rate > Four2Three) != 
		   SmallOne)
		{
			SmallOne = (Rate > Four2Three);
			CanvasScaler Scaler = GetComponent<CanvasScaler>();
			if(Scaler == null)
				return;
			Scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			if(SmallOne)
			{
				Scaler.referenceResolution = new Vector2(960f,640f);
			}
			else
			{
				Scaler.referenceResolution = new Vector2(1024f,768f);
			}
		}
	}
}
