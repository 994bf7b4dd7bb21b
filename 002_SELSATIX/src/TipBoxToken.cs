/*
 * A popup entry that sets its text, activates itself and plays its animator state, then after a
 * delay hides itself and calls m_OnEnd with itself, which TipBox uses to pool it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipBoxToken : MonoBehaviour {

	public delegate void TokenMSG(TipBoxToken _Token);

	public Text m_Info;

	public Animator m_Anim;
	public string m_AnimStateName;

	public float m_Life = 1.0f;

	public TokenMSG m_OnEnd;

	public void Show (string _Info) {
		if (m_Info != null) {
			m_Info.text = _Info;
		}

		if (!gameObject.activeInHierarchy) {
			gameObject.SetActive(true);		
		}

		if (m_Anim != null) {
			m_Anim.Play(m_AnimStateName);
		}

		// OnEnd is invoked by name after m_Life seconds; the other overload takes the delay as an
		// argument.
		Invoke ("OnEnd", m_Life);
	}
	
	public void Show (string _Info, float Life) {
		if (m_Info != null) {
			m_Info.text = _Info;
		}
		
		if (!gameObject.activeInHierarchy) {
			gameObject.SetActive(true);		
		}

		if (m_Anim != null) {
			m_Anim.Play(m_AnimStateName);
		}
		
		Invoke ("OnEnd", Life);
	}
	
	void OnEnd () {
		gameObject.SetActive (false);
		if (m_OnEnd != null) {
			m_OnEnd(this);		
		}
	}
}
