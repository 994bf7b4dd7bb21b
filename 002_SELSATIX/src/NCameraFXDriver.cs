/*
 * Plays a camera animation by parenting the scene camera to this object, handing the sequence to
 * the camera through SetFXMode, and running the clip. Afterwards it shows a full-screen mask and
 * waits for the mask's callback. It unparents the camera while the screen is covered, hides the
 * mask and invokes the caller's callback once.
 */
using UnityEngine;
using System.Collections;
using SELSATIX.U3D.Frame;

public class NCameraFXDriver : MonoBehaviour 
{
	public AnimationClip m_CameraAnim;
	public delegate void VOIDMSG();
	private VOIDMSG m_OnAnimFinish;

	private bool MaskShow;
	public void PlayCameraAnim(VOIDMSG _Callback)
	{
		if(NCameraManager.Instance!=null&&NCameraManager.Instance.mCamera!=null)
		{
			// A callback still pending from an earlier call is invoked before being replaced, so
			// that caller is not left waiting.
			if(m_OnAnimFinish!=null)
			{
				m_OnAnimFinish();
			}
			m_OnAnimFinish = _Callback;
			NCameraManager.Instance.mCamera.SetFXMode(FXDriver());
		}
	}
	protected virtual IEnumerator FXDriver()
	{
		GrabeCamera();
		yield return null;
		Animation anim = GetComponent<Animation>();
		if(anim!=null)
		{
			if(anim.GetClip(m_CameraAnim.name)==null)
			{
				// The clip is added to the Animation under its own name on first use.
				anim.AddClip(m_CameraAnim,m_CameraAnim.name);
			}
			if(anim.Play(m_CameraAnim.name))
			{
				AnimationState AS = anim[m_CameraAnim.name];
				// Starts from the first frame; the loop ends when the clip reaches its end or
				// stops playing.
				AS.normalizedTime = 0.0f;
				while(anim.isPlaying && AS.normalizedTime < 1.0f)
				{
					yield return null;
				}
			}
		}
		MaskShow = false;
		NFrame.ShowSimpleMask(OnMaskShow);
		while(!MaskShow)
		{
			yield return null;
		}
		yield return null;
		ReleaseCamera();
		NFrame.HideSimpleMask(null);
		if(m_OnAnimFinish!=null)
		{
			m_OnAnimFinish();
			m_OnAnimFinish = null;
		}
	}
	void OnMaskShow()
	{
		MaskShow = true;
	}
	void GrabeCamera()
	{
		if(NCameraManager.Instance!=null&&NCameraManager.Instance.mCamera!=null)
		{
			Transform temp = NCameraManager.Instance.mCamera.transform;
			temp.SetParent(transform);
			temp.localPosition = Vector3.zero;
			temp.localRotation = Quaternion.identity;
		}
	}
	void ReleaseCamera()
	{
		if(NCameraManager.Instance!=null&&NCameraManager.Instance.mCamera!=null)
		{
			NCameraManager.Instance.mCamera.transform.SetParent(null);
		}
	}
}
