/*
 * Wraps one legacy Animation component for the action system, so steps can play, cross-fade,
 * sample, pause and resume their clips. Awake links the animated object's event listener to the
 * sibling NActionManager and adds the listener if it is absent.
 */
using UnityEngine;

[RequireComponent(typeof(NActionManager))]
[AddComponentMenu("NFrame/NAction/NAPlayer")]
public class NAPlayer : MonoBehaviour
{
	public Animation Control;
	protected NActionManager Manager;
	public float Speed = 1.0f;

	private void Awake ()
	{
		Manager = transform.GetComponent <NActionManager> ();
		if (Control != null) {
			NAnimEventListener libAnimEventListener = Control.gameObject.GetComponent<NAnimEventListener> ();
			if (libAnimEventListener == null) {
				libAnimEventListener = Control.gameObject.AddComponent<NAnimEventListener> ();
			}
			if (libAnimEventListener != null) {
				libAnimEventListener.Manager = Manager;
			}
		}
	}

	/// <summary>
	/// A positive fade length cross-fades, otherwise the clip starts at once; both stop every other
	/// clip.
	/// </summary>
	public void Play (NAStep _step, float _fadeLength)
	{
		if (_step == null || _step.AnimClip == null) {
			return;
		}
		if (Control == null) {
			return;
		}
		if (!Control.enabled) {
			Control.enabled = true;
		}
		if (_fadeLength > 0) {
			Control.CrossFade (_step.AnimClip.name, _fadeLength, PlayMode.StopAll);
		} else {
			Control.Play (_step.AnimClip.name, PlayMode.StopAll);
		}
	}

	public void Sample ()
	{
		if (Control != null) {
			Control.Sample ();
		}
	}

	public AnimationState GetCurrentAnimState (string _name)
	{
		if (Control.GetClip (_name) != null) {
			return Control [_name];
		}
		return null;
	}

	/// <summary>
	/// Adds a missing clip under its own name, so later calls by name find it.
	/// </summary>
	public AnimationState CheckClipAvailable (AnimationClip _Clip)
	{
		if (Control != null && _Clip != null) {
			if (Control.GetClip (_Clip.name) == null) {
				Control.AddClip (_Clip, _Clip.name);
			}
			return Control [_Clip.name];
		}
		return null;
	}

	public bool IsStepPlaying (NAStep _step)
	{
		return Control.IsPlaying (_step.AnimClip.name);
	}

	public void Stop ()
	{
		if (Control != null) {
			Control.Stop ();
		}
	}

	/// <summary>
	/// Pausing only disables the component, which is also what IsPlaying reports.
	/// </summary>
	public void Pause ()
	{
		if (Control != null) {
			Control.enabled = false;
		}

	}

	public void Resume ()
	{
		if (Control != null) {
			Control.enabled = true;
		} 
	}

	public bool IsPlaying ()
	{
		if (Control == null) {
			return false;
		}
		return Control.enabled;
	}
}
