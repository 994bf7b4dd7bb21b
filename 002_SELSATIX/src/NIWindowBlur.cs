/*
 * Window whose GetScreen starts a coroutine that points rendering at BlurTexture for the rest of
 * the frame and restores the default target once the frame ends.
 */
using UnityEngine;
using System.Collections;

public class NIWindowBlur : NIWindow
{
	public Camera Source;
	public Camera Blur;
	public RenderTexture BlurTexture;
	public Transform BKSprite;

	void Start()
	{
		
	}
	
	public void GetScreen()
	{
		StartCoroutine(ScreenToRenderRuner());
	}
	
	IEnumerator ScreenToRenderRuner()
	{
		Graphics.SetRenderTarget(BlurTexture);
		yield return new WaitForEndOfFrame();
		Graphics.SetRenderTarget(null);
		
	}
}
