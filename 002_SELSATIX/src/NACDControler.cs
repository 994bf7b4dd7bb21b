/*
 * Tracks named cooldowns and one shared public cooldown, all timed against Time.time. RegisterCD
 * creates a token per name and UpdateCD restarts it when the skill is used. IsOK, the indexer and
 * GetCountDownTime combine that token with the public cooldown, so a name is ready only when both
 * have elapsed. Message 11301 starts a coroutine that lengthens the public cooldown to
 * m_StartPublicTime and later restores the normal length.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// 通用CD管理器 （publicCD 是每次技能释放后插入的CD 5秒）
/// </summary>
public class NACDControler : NMessageObject {
	private class CDToken {
		float m_LastTime = 0.0f;
		public float m_CDTime = 0.0f;

		CDToken() {
		}
		/// <summary>
		/// Back-dating the last use by the full cooldown makes the token start finished: Percent is
		/// 1 at once, and IsOK turns true as soon as time advances.
		/// </summary>
		public CDToken(float _CDTime) {
			m_CDTime = _CDTime;
			m_LastTime = Time.time - m_CDTime;
		}
		/// <summary>
		/// Leaves _Time seconds of cooldown remaining; with m_CDTime 10 and _Time 3, CountDown
		/// reads 3 and Percent 0.7.
		/// </summary>
		public void SetCurrentTime(float _Time) {
			m_LastTime = Time.time - m_CDTime + _Time;
		}
		public void UpdateLastTime() {
			m_LastTime = Time.time;
		}

		public bool IsOK {
			get {
				return Time.time - m_LastTime > m_CDTime;
			}
		}
		public float Percent {
			get {
				return (Time.time - m_LastTime) / m_CDTime;
			}
		}
		public float CountDown {
			get {
				return m_CDTime - (Time.time - m_LastTime);
			}
		}
	}
	private Dictionary<string, CDToken> m_CDDict;

	public float m_StartPublicTime = 5.0f;
	public float m_PublicCDTime = 1.5f;
	public float m_LastPublicCDTime = 0.0f;
	private int m_StartCDCount = 0;
	private float m_NormalPublicCDTime = 0.0f;

	public void RegisterCD(string _Name, float _CDTime) {
		if (m_CDDict == null) {
			m_CDDict = new Dictionary<string, CDToken>();
		}
		if (!m_CDDict.ContainsKey(_Name)) {
			m_CDDict.Add(_Name, new CDToken(_CDTime));
		}
	}
	public float this[string _Name] {
		get {
			if (m_CDDict == null) {
				m_CDDict = new Dictionary<string, CDToken>();
			}
			if (m_CDDict.ContainsKey(_Name)) {
				// The smaller progress wins, so a name whose own cooldown is done still shows the
				// public cooldown's progress; unknown names read 0.
				return Mathf.Min(m_CDDict[_Name].Percent, GetPublicPercent());
			}
			return 0.0f;
		}
	}

	public void UpdateCD(string _Name) {
		if (m_CDDict == null) {
			m_CDDict = new Dictionary<string, CDToken>();
		}
		if (m_CDDict.ContainsKey(_Name)) {
			m_CDDict[_Name].UpdateLastTime();
		}
	}

	public float GetCountDownTime(string _Name) {
		if (m_CDDict == null) {
			m_CDDict = new Dictionary<string, CDToken>();
		}
		if (m_CDDict.ContainsKey(_Name)) {
			return Mathf.Max(m_CDDict[_Name].CountDown, GetPublicTime());
		}
		return 0.0f;
	}

	public bool IsOK(string _Name) {
		if (m_CDDict == null) {
			m_CDDict = new Dictionary<string, CDToken>();
		}
		// The public cooldown blocks every name, including unregistered ones, which otherwise
		// count as ready.
		if(!IsPublicOK()) {
			return false;
		}
		if (m_CDDict.ContainsKey(_Name)) {
			return m_CDDict[_Name].IsOK;
		} return true;
	}

	public void UpdatePublicCD() {
		m_LastPublicCDTime = Time.time;
	}

	public float GetPublicPercent() {
		return (Time.time - m_LastPublicCDTime) / m_PublicCDTime;
	}
	public float GetPublicTime() {
		return m_PublicCDTime - (Time.time - m_LastPublicCDTime);
	}

	public bool IsPublicOK() {
		return Time.time - m_LastPublicCDTime > m_PublicCDTime;
	}

	protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data) {
		if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data)) {
			switch (_MessageID) {
				case 11301:
					StartCoroutine(ProcessStartPublicCD());
					break;
			}
			return true;
		}
		return false;
	}

	private IEnumerator ProcessStartPublicCD() {
		// Runs can overlap: only the first saves the normal length and only the last to finish
		// restores it, so the long value is never saved as the normal one.
		if (m_StartCDCount == 0) {
			m_NormalPublicCDTime = m_PublicCDTime;
		}
		m_StartCDCount++;

		m_PublicCDTime = m_StartPublicTime;
		UpdatePublicCD();

		while (!IsPublicOK() ) {
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		m_StartCDCount--;
		if (m_StartCDCount == 0) {
			m_PublicCDTime = m_NormalPublicCDTime;
		}
	}

	protected override void InterestAdd(ref List<int> _ListOfID) {
		base.InterestAdd(ref _ListOfID);
		_ListOfID.Add(11301);
	}
}
