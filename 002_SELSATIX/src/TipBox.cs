/*
 * Shows short popup messages one after another through a single scene instance. AddInfo queues a
 * message and, when no runner exists, enables the component and creates the Runner iterator, which
 * FixedUpdate advances by hand once per physics step instead of through StartCoroutine. Each
 * message takes a token from the pool or instantiates the prefab, and the token returns itself to
 * the pool through OnTipHide when it hides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TipBox : MonoBehaviour {

	private static TipBox mInstance;

	public Transform m_TipRoot;
	public Transform m_TipPoolRoot;

	public float m_Duration = 0.5f;

	IEnumerator m_InfoRunner;

	Queue<string> m_InfoQueue = new Queue<string> ();
	Queue<TipBoxToken> m_TipPool = new Queue<TipBoxToken> ();

	TipBoxToken m_ItemPrefab;

	// Use this for initialization
	public void Awake () {
		// Only the first TipBox to wake becomes the instance.
		if (mInstance == null) {
			mInstance= this;
		}
	}

	public  void FixedUpdate () {
		if (m_InfoRunner != null) {
			if (!m_InfoRunner.MoveNext ()) {
				m_InfoRunner = null;
				// The component disables itself when the queue drains, so FixedUpdate stops
				// running.
				this.enabled = false;
			}
		} else {
			this.enabled = false;
		}
	}

	IEnumerator Runner() {
		float LastTime = 0;
		while (m_InfoQueue.Count > 0) {
			string Info= m_InfoQueue.Dequeue();
			if(!string.IsNullOrEmpty(Info))
			{
				ShowInfo(Info);

				LastTime = Time.time;
				yield return null;
				// Each shown message holds the queue for at least m_Duration seconds, even if its
				// token lives longer.
				while(Time.time - LastTime < m_Duration)
				{
					yield return null;
				}
			}
			yield return null;
		}
	}

	void ShowInfo(string Info) {
		if (m_ItemPrefab == null) {
			m_ItemPrefab = Resources.Load<TipBoxToken>("Prefabs/UI_EX/UI_PopupInfo_Token");
		}

		TipBoxToken Item= null;

		if (m_TipPool.Count < 1) {
			Item = Object.Instantiate<TipBoxToken>(m_ItemPrefab);
		} else {
			Item= m_TipPool.Dequeue();
		}

		Item.transform.SetParent(m_TipRoot);
		Item.transform.localPosition = Vector3.zero;
		Item.transform.localScale = Vector3.one;

		Item.m_OnEnd = OnTipHide;

		Item.Show(Info);
	}

	void OnTipHide(TipBoxToken _Token)
	{
		if (_Token == null) {
			return;		
		}
		_Token.transform.SetParent(m_TipPoolRoot);
		m_TipPool.Enqueue(_Token);
	}

	void __AddInfo(string _Info) {
		
		if (string.IsNullOrEmpty (_Info)) {
			return;		
		}
		m_InfoQueue.Enqueue (_Info);
		
		// Messages added while a runner exists are picked up by its loop, so no second runner
		// starts.
		if (m_InfoRunner == null) {
			this.enabled = true;
			m_InfoRunner = Runner();
		}
	}

	public static void AddInfo(string _Info) {
		if (mInstance == null) {
			return;
		}
		mInstance.__AddInfo (_Info);
	}

	public static void ShowGetItemMSG(string _Symbol, int _Count, string _ExInfo = "") {
		if (mInstance == null) {
			return;		
		}

		if (string.IsNullOrEmpty (_Symbol) || _Count < 1) {
			return;
		}


		// The text is the extra info, the item name, a plus sign and the count, as name+3.
		AddInfo (_ExInfo + NItemDataBase.GetItemName (_Symbol) + "+" + _Count.ToString ());
	}
	
	public static void ShowGetHeroMSG(string _Symbol, string _ExInfo) {
		if (mInstance == null) {
			return;		
		}
		
		if (string.IsNullOrEmpty (_Symbol)) {
			return;
		}
		
		
		AddInfo (_ExInfo + TP_HeroManager.GetHeroName (_Symbol));
	}
}
