/*
 * Singleton that picks one of the NLanguage components on its GameObject, loads that language's
 * text and builds a code-to-text map. Text looks codes up and returns the code itself when nothing
 * matches. Awake sets the static instance and Start loads the first language. A language switch
 * runs as a coroutine and reports success or failure through the optional RESMSG callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SELSATIX.U3D.Utilities
{
	/// <summary>
	/// 多语言类的管理单例
	/// </summary>
	public class NLocalize : MonoBehaviour
	{
		class LanguageSetting
		{
			public string code = "";
			public string text = "";
		}

		public delegate void RESMSG(bool _Res);

		private NLanguage[] m_Languages; //脚本挂载中的多语言脚本

		private NLanguage m_CurrentLanguages; //当前语言

		public Dictionary<string, string> m_LgSetting;

		/// <summary>
		/// Set in Awake; when there are several instances, the last one to wake wins.
		/// </summary>
		public static NLocalize m_Instance;

		public void Awake()
		{
			m_Instance = this;
		}

		// Use this for initialization
		public void Start()
		{
			UseDefaultLanguage(null);
		}
		/// <summary>
		/// 用来使用第一个语言
		/// </summary>
		/// <param name="_Callback"></param>
		public void UseDefaultLanguage(RESMSG _Callback)
		{

			if (m_Languages == null || m_Languages.Length < 1)
			{
				// The components are fetched once and cached; if there are none, there is nothing
				// to load.
				m_Languages = GetComponents<NLanguage>();

				if (m_Languages == null || m_Languages.Length < 1)
				{
					return;
				}
			}


			UseLanguage(m_Languages[0].m_LanguageName, _Callback);
		}
		/// <summary>
		/// 使用第几个语言
		/// </summary>
		/// <param name="_Name"></param>
		/// <param name="_Callback"></param>
		public void UseLanguage(string _Name, RESMSG _Callback)
		{
			StartCoroutine(__UseLanguage(_Name, _Callback));
		}

		public IEnumerator<int> __UseLanguage(string _Name, RESMSG _Callback)
		{
			// Asking for the language already in use reports false and does not reload it.
			if (string.IsNullOrEmpty(_Name) || m_CurrentLanguages != null && m_CurrentLanguages.m_LanguageName == _Name)
			{
				if (_Callback != null)
				{
					_Callback(false);
				}

				yield break;
			}

			if (m_Languages == null || m_Languages.Length < 1)
			{
				//到脚本中取所有组件
				m_Languages = GetComponents<NLanguage>();

				if (m_Languages == null || m_Languages.Length < 1)
				{
					if (_Callback != null)
					{
						_Callback(false);
					}

					yield break;
				}
			}

			#region 获取多语言脚本

			foreach (NLanguage token in m_Languages)
			{
				if (token != null && token.m_LanguageName == _Name)
				{
					m_CurrentLanguages = token;
					break;
				}
			}

			// A yielded int only makes Unity wait a frame between stages.
			yield return 1;

			if (m_CurrentLanguages == null)
			{
				#region MyRegion

				if (_Callback != null)
				{
					_Callback(false);
				}

				yield break;
				#endregion
			}

			#endregion


			// Driven by hand one step per frame; after the loop, Current holds the text that
			// LoadFile yields last.
			IEnumerator<string> IEN = m_CurrentLanguages.LoadFile();

			while (IEN.MoveNext())
			{
				yield return 0;
			}

			//语言文本
			string SettingString = IEN.Current;

			// Failing here leaves the previous map untouched, since the map is cleared only
			// further down.
			if (string.IsNullOrEmpty(SettingString))
			{
				if (_Callback != null)
				{
					_Callback(false);
				}

				yield break;
			}

			yield return 2;

			if (m_LgSetting == null)
			{
				m_LgSetting = new Dictionary<string, string>();
			}
			m_LgSetting.Clear();

			// Changes the global column separator to ',', and it stays that way for every NLTable
			// afterwards.
			if (!NLTable.CharSplit.Equals(','))
			{
				NLTable.CharSplit = ',';
			}

			// The first line is the header, and its names become the keys that ToIni puts into
			// each row's NLIni.
			NLTable table = new NLTable(SettingString, '\n');

			int Count = 0;

			//每句迭代 
			foreach (NTRow row in table.Rows)
			{
				NLIni Ini = row.ToIni();

				LanguageSetting tmpData = NLSerialer.DeSerial<LanguageSetting>(Ini);

				// The first row for a code wins and later duplicates are skipped; "^n" in the text
				// becomes a real line break.
				if (m_LgSetting != null && !m_LgSetting.ContainsKey(tmpData.code))
				{
					if (tmpData.text.Contains("^n"))
						tmpData.text = tmpData.text.Replace("^n", "\n");

					m_LgSetting.Add(tmpData.code, tmpData.text);
				}
				Count++;

				// Yields every 10 rows to spread parsing over frames: with 25 rows it pauses after
				// rows 10 and 20.
				if (Count % 10 == 0)
				{
					yield return 3;
				}
			}

			if (_Callback != null)
			{
				_Callback(true);
			}
		}

		public string this[string _Code]
		{
			get
			{
				// Before any language has loaded, and for unknown codes, the code itself is
				// returned.
				if (m_LgSetting == null || m_LgSetting.Count < 1)
				{
					return _Code;
				}

				string tmpValue;
				if (!m_LgSetting.TryGetValue(_Code, out tmpValue))
				{
					tmpValue = _Code;
				}

				return tmpValue;

			}
		}

		/// <summary>
		/// 获取多语言文本的接口
		/// </summary>
		/// <param name="_Code"></param>
		/// <returns></returns>
		public static string Text(string _Code)
		{
			// With no instance, or for an empty code, the code comes back unchanged.
			if (m_Instance == null || string.IsNullOrEmpty(_Code))
			{
				return _Code;
			}

			return m_Instance[_Code];
		}
	}
}
