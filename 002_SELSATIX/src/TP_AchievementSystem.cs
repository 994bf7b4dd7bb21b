/*
 * Loads tiered achievement definitions, tracks the tier each role has reached, and unlocks tiers
 * from game log events. Log events are queued and replayed one at a time by Runner, which
 * FixedUpdate steps. A newly reached tier is saved to PlayerPrefs, announced, reported through
 * GameCenterManager and passed to m_OnGetAchieve subscribers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX;
using SELSATIX.U3D.Utilities;

using SELSATIX.U3D.Frame; 

public class TP_AchievementSystem : MonoBehaviour 
{
	/// <summary>
	/// Maps the base symbol to its definitions by level: index n holds level n, and gaps left by
	/// out-of-order rows hold null.
	/// </summary>
	private Dictionary<string , List<Achieve>> m_Achieves = new Dictionary<string , List<Achieve>>();	
	/// <summary>
	/// Maps the base symbol to the highest tier reached by the current role; a missing key means no
	/// tier has been reached.
	/// </summary>
	private Dictionary<string , Achieve> m_AchieveSave = new Dictionary<string , Achieve>();
	/// <summary>
	/// The role name is appended to this prefix, so each role gets its own save key.
	/// </summary>
	private const string m_SavePath = "AchievementSave_";
	public string m_DataFilePath;

	public delegate void AchieveMSG(string _Symbol);
	public AchieveMSG m_OnGetAchieve;

	private int m_AchievePoints = 0; public int AchievePoints { get{ return m_AchievePoints; } }
	public Color[] m_ColorsForQulity;

	#region Init___________________
	private void Init()
	{
		StartCoroutine(__Init());
	}

	/// <summary>
	/// Order matters here. Definitions must load before the save is resolved against them, and
	/// OnGetLogInfo is registered last so no event is checked against empty tables.
	/// </summary>
	private IEnumerator __Init()
	{
		IEnumerator IEN = LoadAchieveData();
		while (IEN.MoveNext()) {yield return 0;}

		yield return new WaitForFixedUpdate();

		while(!NFrame.IsDone())
			yield return new WaitForFixedUpdate();
		
		ReadSave(); 
		yield return null;

		UpdateAchievePoints();
		yield return null;

		NGameDataCollector.RegisterLogEvent(OnGetLogInfo);
	}

	/// <summary>
	/// Prefers the download entry for m_DataFilePath and loads its bundle through the WWW cache at
	/// the manager's version. On a download error, or when there is no entry, it reads the same
	/// path from Resources under the root path.
	/// </summary>
	private IEnumerator LoadAchieveData()
	{
		while(NFrame.ResourceManager == null)
			yield return 0;

		while(!NFrame.ResourceManager.IsReady)
			yield return 0;

		if(NFrame.ResourceManager.WebDownloadDic != null && NFrame.ResourceManager.WebDownloadDic.ContainsKey(m_DataFilePath))
		{
			Dictionary<string , NWebSetingData> TempInfoDic = NFrame.ResourceManager.WebDownloadDic;
			WWW www = WWW.LoadFromCacheOrDownload(TempInfoDic[m_DataFilePath].URL, NFrame.ResourceManager.GetVersion);
			yield return www;
			while(!www.isDone){yield return 0;}

			if(www.isDone && string.IsNullOrEmpty(www.error))
			{
				// Unload(false) releases the bundle but keeps the TextAsset already loaded from
				// it.
				TextAsset Text = www.assetBundle.mainAsset as TextAsset;
				ReadAchieveData(Text);
				www.assetBundle.Unload(false);
			}
			else
			{
				IEnumerator<ResourceRequest> IENR = LocalRead(NFrame.ResourceManager.GetRootPath + m_DataFilePath);
				while (IENR.MoveNext()) {yield return 0;}
				TextAsset Text = IENR.Current.asset as TextAsset;
				ReadAchieveData(Text);
			}
			yield break;
		}
		else
		{
			IEnumerator<ResourceRequest> IENR = LocalRead(NFrame.ResourceManager.GetRootPath + m_DataFilePath);
			while (IENR.MoveNext()) {yield return 0;}
			TextAsset Text = IENR.Current.asset as TextAsset;
			ReadAchieveData(Text);
		}
		 
		yield return 0;
	}

	/// <summary>
	/// Yields null until the async load finishes, then yields the finished request, which the
	/// caller reads from Current after draining the enumerator.
	/// </summary>
	public IEnumerator<ResourceRequest> LocalRead(string Path)
	{ 
		ResourceRequest quset = Resources.LoadAsync(Path);
		while (!quset.isDone)
		{
			yield return null;
		}
		yield return quset;
	} 

	/// <summary>
	/// Each newline-separated row becomes an ini item, is deserialized into AchieveData, and is
	/// wrapped in an Achieve filed by symbol and level.
	/// </summary>
	public void ReadAchieveData(TextAsset Text)
	{
		if(Text != null)
		{
			// CharSplit is static on NLTable, so the comma separator also applies to every later
			// NLTable user.
			if(!NLTable.CharSplit.Equals(','))
			{
				NLTable.CharSplit = ','; 
			}

			NLTable LineTable = new NLTable (Text.text , '\n');

			foreach (var Line in LineTable.Rows)
			{
				NLIni Item = Line.ToIni();
				AchieveData ach_data = NLSerialer.DeSerial<AchieveData>(Item);
				Achieve ach = new Achieve(ach_data);

				AddAchieveToDict(ach);
			}
		}
	}
	  
	private void AddAchieveToDict(Achieve _Ach)
	{
		if(_Ach == null || string.IsNullOrEmpty(_Ach.m_Symbol.Original))
			return;
		if(m_Achieves == null)
			m_Achieves = new Dictionary<string , List<Achieve>>();

		List<Achieve> AchList = null;
		if(!m_Achieves.TryGetValue(_Ach.m_Symbol.Symbol ,out AchList))
		{
			AchList = new List<Achieve>();
			m_Achieves.Add(_Ach.m_Symbol.Symbol , AchList);
		}

		int level = _Ach.m_Symbol.Level;
		if(AchList.Count == level)
			AchList.Add(_Ach);
		else if(AchList.Count > level)
			AchList[level] = _Ach;
		else
		{
			// Example: a group holds only level 0 and a level-3 row arrives. Two nulls fill levels
			// 1 and 2, and the row lands at index 3; a later level-1 row replaces the null at
			// index 1.
			int len = level - AchList.Count;
			AchList.AddRange(new Achieve[len]);
			AchList.Add(_Ach);
		} 
	}

	/// <summary>
	/// Expects one 'symbol&lt;TAB&gt;level' line per group, with the 0-based level as written by
	/// WriteSave. A non-numeric level reads as 0, and GetAchieve clamps a level past the table to
	/// the top tier.
	/// </summary>
	private void ReadSave()
	{
		string key = m_SavePath + NFrame.Account.m_CurData.RoleName;
		string AllValue =  PlayerPrefs.GetString(key , string.Empty);
		if(string.IsNullOrEmpty(AllValue))
			return ;

		string[] Infos = AllValue.Split('\n');
		foreach(var info in Infos)
		{
			if(string.IsNullOrEmpty(info))
				continue;

			string[] vs = info.Split('\t');
			if(vs.Length < 2)
				continue;

			int i = 0;
			if(!int.TryParse(vs[1] , out i))
			{
				i = 0;
			}
			Achieve ach = GetAchieve(vs[0] , i);
			if(m_AchieveSave.ContainsKey(vs[0]))
			{
				m_AchieveSave[vs[0]] = ach;
			}
			else
			{
				m_AchieveSave.Add(vs[0] , ach);
			}
		} 
	}

	/// <summary>
	/// Rebuilds the whole save string from m_AchieveSave on each call, skipping null tiers, under
	/// the same role key that ReadSave uses.
	/// </summary>
	private void WriteSave()
	{
		string key = m_SavePath + NFrame.Account.m_CurData.RoleName;
		string AllValue = string.Empty;
		foreach(var token in m_AchieveSave)
		{
			if(string.IsNullOrEmpty(token.Key) || token.Value == null)
				continue;

			AllValue += token.Key + "\t" + token.Value.m_Symbol.Level.ToString() + "\n";
		}
		NSavingManager.SaveString(key ,AllValue);
	}
	#endregion

	#region GetAchieve
	//获取某一等级的成就
	public Achieve GetAchieve(string _Symbol , int _Level)
	{
		// Returns null for an empty symbol, a negative level, an unknown group or a gap slot. A
		// level past the end is clamped: level 5 in a 3-tier group returns tier 2.
		if(string.IsNullOrEmpty(_Symbol) || _Level < 0)
			return null;

		List<Achieve> achs = null;
		if(!m_Achieves.TryGetValue(_Symbol , out achs))
			return null;

		if(_Level >= achs.Count)
			_Level = achs.Count - 1;//显示最高等级的成就

		return achs[_Level];
	}

	/// <summary>
	/// For each group, returns the tier to display: the one after the saved tier, or level 0 when
	/// nothing is saved. Saved level 1 shows level 2; when the saved tier is already the top,
	/// GetAchieve clamps back to it.
	/// </summary>
	public List<KeyValuePair<string , Achieve>> GetAllAchieve()
	{
		List<KeyValuePair<string , Achieve>> datas = new List<KeyValuePair<string, Achieve>>();
		foreach(var token in m_Achieves.Keys)
		{
			if(string.IsNullOrEmpty(token))
				continue;

			Achieve WillShowAch = null;
			int CurrentLevel = 0;

			if(m_AchieveSave.TryGetValue(token , out WillShowAch))
			{
				CurrentLevel = WillShowAch.m_Symbol.Level + 1;
			}

			WillShowAch = GetAchieve(token , CurrentLevel);

			datas.Add(new KeyValuePair<string, Achieve>(token , WillShowAch));
		}

		return datas;
	}
	#endregion

	#region LogToAchieve
	/// <summary>
	/// For each group, scans tiers from the highest down to the saved tier and stops at the first
	/// whose condition accepts the event. Example: saved level 1, tiers 0 to 3, and the event
	/// satisfies tiers 1 and 2. Tier 3 fails, and tier 2 matches, is saved and is announced. If the
	/// first match is the saved tier itself, nothing changes.
	/// </summary>
	private void OnLogInfo(string _ID , string _Info , int _Vale)
	{
		Achieve Currentachieve = null;
		foreach(var Token in m_Achieves)
		{
			if(Token.Value == null || Token.Value.Count < 1)
				continue;
			 
			if(!m_AchieveSave.TryGetValue(Token.Key , out Currentachieve))
				Currentachieve = null;

			int StartLevel = 0;
			if(Currentachieve != null)
			{
				StartLevel = Currentachieve.m_Symbol.Level;
			}
			
			for(int i = Token.Value.Count - 1 ; i >= StartLevel ; i -- )
			{
				Achieve ach = Token.Value[i];
				if(ach != null && ach.m_Gain_cond != null && ach.m_Gain_cond.CheckCond(_ID , _Info ,_Vale))
				{
					if(Currentachieve != ach)
					{
						Currentachieve = ach;

						if(m_AchieveSave.ContainsKey(Currentachieve.m_Symbol.Symbol))
						{
							m_AchieveSave[Currentachieve.m_Symbol.Symbol]= Currentachieve;
						}
						else
						{
							m_AchieveSave.Add(Currentachieve.m_Symbol.Symbol , Currentachieve);
						}

						OnGetNewAchieve(Token.Value[i]);
					}
					break;
				} 
			}
		}
	}

	/// <summary>
	/// Order: show the tip, log the tier's points and symbol, report full progress for
	/// GameCenterUseID, refresh the total, persist, then notify subscribers with the tier's
	/// original symbol text.
	/// </summary>
	private void OnGetNewAchieve(Achieve _Ach)
	{
		TipBox.AddInfo("获得成就： " + NLocalize.Text(_Ach.m_Achieve_name)); 

		NGameDataCollector.AddLog("HAVE_ACHIEVEMENT_POINT" , string.Empty , _Ach.m_Points);
		NGameDataCollector.AddLog("HAVE_ACHIEVEMENT" , _Ach.m_Symbol.Original , _Ach.m_Points);

		Debug.Log("*******************ACHID******************** = " + _Ach.GameCenterUseID);
		GameCenterManager.GetInstance().ReportProgress(_Ach.GameCenterUseID , 100.0d);
		UpdateAchievePoints();
		WriteSave();

		if(m_OnGetAchieve != null)
			m_OnGetAchieve(_Ach.m_Symbol.Original);
	}

	public void UpdateAchievePoints()
	{
		m_AchievePoints = 0;
		Achieve Curachieve = null;
		foreach(var Token in m_Achieves)
		{
			if(Token.Value == null || Token.Value.Count < 1)
				continue;

			if(m_AchieveSave.TryGetValue(Token.Key , out Curachieve))
			{
				if(Curachieve == null)
					continue;

				for(int i = 0 , max = Curachieve.m_Symbol.Level ; i <= max ; i ++ )
				{
					if(Token.Value[i] != null)
						m_AchievePoints += Token.Value[i].m_Points;
				}
			}
		}
		// The published total is the collector's HAVE_ACHIEVEMENT_POINT value, which
		// OnGetNewAchieve logs with each new tier's points.
		m_AchievePoints = NGameDataCollector.GetLogData("HAVE_ACHIEVEMENT_POINT" , string.Empty);
		
	}
	#endregion

	#region AchieveStructs____________________
	[System.Serializable]
	public class AchieveData
	{
		public string achieve_symbol;
		public string achieve_name;
		public string achieve_desc;
		public int quality;
		public int weight;
		public string gain_cond;
		public int points;
		public string icon;
		public string game_center_symbol;
	}

	public class AchieveSymbol
	{
		private string m_Origial;
		private string m_Symbol;
		private int m_Level;

		/// <summary>
		/// Parses 'name@n' with a 1-based n: 'KILL@3' gives Symbol KILL and Level 2. 'KILL', an
		/// unparsable n, or 'KILL@0' gives Level 0. Original keeps the full input.
		/// </summary>
		public AchieveSymbol(string _OrigialSymbol)
		{
			if(string.IsNullOrEmpty(_OrigialSymbol))
				return ;

			m_Origial = _OrigialSymbol;
			string[] ss = _OrigialSymbol.Split('@');
			if(ss == null || ss.Length < 1 ||string.IsNullOrEmpty(ss[0]))
				return ;

			m_Symbol = ss[0];
			
			m_Level = 0;
			if(ss.Length > 1)
			{
				if(!int.TryParse(ss[1] , out m_Level))
				{
					m_Level = 0;
				}
				else
				{
					m_Level = Mathf.Max(0 , m_Level - 1);
				}
			}
		}

		public AchieveSymbol(string _Symbol , int _level)
		{
			m_Symbol = _Symbol;
			m_Level = _level;
			m_Origial = _Symbol + "@" + _level.ToString();
		}

		public string Symbol{get{return m_Symbol;}}
		public int Level{get{return m_Level;}}
		public string Original{get{return m_Origial;}}

		//比较其他成就是不是和自己属于同一个类型的成就 也就是说忽略等级
		public bool SymbolEquals(AchieveSymbol _Other)
		{
			if(_Other == null)
				return false;

			return m_Symbol == _Other.Symbol;
		}

		//比较其他成就是不是同一等级
		public bool LevelEqual(AchieveSymbol _Other)
		{
			if(_Other == null)
				return false;

			return m_Level == _Other.Level;
		}

		//比较成就是否是兄一个成就
		public bool Equals(AchieveSymbol _Other)
		{
			if(_Other == null)
				return false;

			return m_Level == _Other.Level && m_Symbol == _Other.Symbol;
		}

		//松散相等
		public bool LooseEquals(AchieveSymbol _Other)
		{
			// A null argument matches anything. In the argument, an empty Symbol or a negative
			// Level acts as a wildcard for that part.
			if(_Other == null)
				return true;

			if(!string.IsNullOrEmpty(_Other.Symbol) && m_Symbol != _Other.Symbol)
				return false;

			if(_Other.Level >= 0 && m_Level != _Other.Level)
				return false;

			return true;
		}
	}

	public class AchieveCondInfo
	{
		public string m_ID = string.Empty;
		public string m_Info = string.Empty;
		public string m_Sign = string.Empty;
		public int m_Value = -1;

		/// <summary>
		/// Reads ';'-separated parts, each starting one character after its keyword, with '='
		/// removed and trimmed. For example, 'log=KILL[boss];sign=greater;value=5' gives m_ID KILL,
		/// m_Info boss, m_Sign greater and m_Value 5. Missing parts keep their defaults, and an
		/// unparsable value becomes -1000.
		/// </summary>
		public AchieveCondInfo(string _Info)
		{
			_Info = _Info.Trim();
			if(string.IsNullOrEmpty(_Info))
				return ;

			int index = 0;
			int end = 0;

			if(_Info.Contains("log"))
			{
				index = _Info.IndexOf("log");
				end = _Info.IndexOf(';' , index);
				if(end < 0)
					end = _Info.Length;
				m_ID = _Info.Substring(index + 4 , end - index - 4);
				m_ID = m_ID.Replace("=" , string.Empty);
				m_ID = m_ID.Trim();
			}

			if(!string.IsNullOrEmpty(m_ID) && m_ID.Contains("["))
			{
				index = m_ID.IndexOf('[');
				end = m_ID.IndexOf(']');
				if(end < 0)
					end = m_ID.Length;
				m_Info = m_ID.Substring(index + 1 , end - index - 1);
				m_ID = m_ID.Substring(0 , index);
			} 

			if(_Info.Contains("sign"))
			{
				index = _Info.IndexOf("sign");
				end = _Info.IndexOf(';' , index);
				if(end < 0)
					end = _Info.Length;
				m_Sign = _Info.Substring(index + 5 , end - index - 5);
				m_Sign = m_Sign.Replace("=" , string.Empty);
				m_Sign = m_Sign.Trim();
			}

			if(_Info.Contains("value"))
			{
				index = _Info.IndexOf("value");
				end = _Info.IndexOf(';' , index);
				if(end < 0)
					end = _Info.Length;
				string s = _Info.Substring(index + 6 , end - index - 6);
				s = s.Replace("=" , string.Empty);
				s = s.Trim();
				if(!int.TryParse(s , out m_Value))
				{
					m_Value = -1000;
				}
			}
		}

		public bool IsNULL
		{
			get{ return string.IsNullOrEmpty(m_ID);}
		}

		/// <summary>
		/// The event's ID and info must match exactly. The sign then compares the event value with
		/// m_Value: 'greater' means the event value exceeds m_Value, so 5 passes on 6 but not on 5.
		/// 'have' needs a positive value. An unknown or empty sign never passes.
		/// </summary>
		public bool CheckCond(string _ID , string _Info , int _Vale)
		{
			bool logEqual = _ID == m_ID && _Info == m_Info;
			if(!logEqual) 
				return false;

			bool condEqual = false;
			
			switch(m_Sign)
			{
				case "have":
				if(_Vale > 0)
					condEqual = true;
				break;

				case "not_have":
				if(_Vale < 1)
					condEqual = true;
				break;
			
				case "equal":
				condEqual = m_Value == _Vale;
				break;

				case "not_equal":
				condEqual = m_Value != _Vale;
				break;

				case "greater":
				condEqual = m_Value < _Vale;
				break;

				case "not_greater":
				condEqual = m_Value >= _Vale;
				break;

				case "less":
				condEqual = m_Value > _Vale;
				break;

				case "not_less":
				condEqual = m_Value <= _Vale;
				break;
			}

			return condEqual;
		}
	}

	public class Achieve
	{
		public AchieveSymbol m_Symbol; 
		public string m_Achieve_name;
		public string m_Achieve_desc; 
		public int m_Quality;
		public int m_Weight;

		public string m_Icon;

		public AchieveCondInfo m_Gain_cond;
		public int m_Points;

		public string GameCenterUseID;
		public Achieve(AchieveData _Data)
		{
			SetAchieveData(_Data); 
		}

		public Achieve SetAchieveData(AchieveData _Data)
		{
			if(_Data == null || string.IsNullOrEmpty(_Data.achieve_symbol))
				return null;

			GameCenterUseID = _Data.game_center_symbol;

			m_Symbol = new AchieveSymbol(_Data.achieve_symbol);
			m_Achieve_name = _Data.achieve_name;
			m_Achieve_desc = _Data.achieve_desc;
			m_Quality = _Data.quality;
			m_Weight = _Data.weight;
			m_Gain_cond = new AchieveCondInfo(_Data.gain_cond);
			m_Points = _Data.points;
			m_Icon = _Data.icon;
			return this;
		}

		/// <summary>
		/// Reads the collector's logged value for this condition. CheckGainCond tests it, so a tier
		/// can be checked without waiting for a new event.
		/// </summary>
		public int GetCurrentGainCount()
		{
			return NGameDataCollector.GetLogData(m_Gain_cond.m_ID , m_Gain_cond.m_Info);
		}

		public bool CheckGainCond()
		{
			int num = GetCurrentGainCount();
			return m_Gain_cond.CheckCond(m_Gain_cond.m_ID , m_Gain_cond.m_Info , num);
		}
	}
	#endregion

	private class LogInfo
	{
		public string m_ID;
		public string m_Info;
		public int m_Value;

		public LogInfo(string _ID , string _Info , int _Value)
		{
			m_ID = _ID;
			m_Info = _Info;
			m_Value = _Value;
		}
	}

	private Queue<LogInfo> m_InfoQueue = new Queue<LogInfo>();

	public float m_Duration = 0.1f;

	private IEnumerator m_InfoRunner;

	/// <summary>
	/// Handles one event, then waits at least m_Duration of game time before the next, spreading a
	/// burst of events over several fixed steps. It ends once the queue is empty, including events
	/// queued during the wait.
	/// </summary>
	private IEnumerator Runner()
	{
		float LastTime = 0.0f;
		while(m_InfoQueue.Count > 0)
		{
			LogInfo Info = m_InfoQueue.Dequeue();
			if(Info != null && !string.IsNullOrEmpty(Info.m_ID))
			{
				OnLogInfo(Info.m_ID , Info.m_Info , Info.m_Value);
				LastTime = Time.time;
				yield return null;

				while(Time.time - LastTime < m_Duration)
				{
					yield return null;
				}
			} 
			yield return null;
		} 
	}
	 

	/// <summary>
	/// Creates a runner only when none is active, and enables the component so FixedUpdate steps
	/// it.
	/// </summary>
	public void OnGetLogInfo(string _ID , string _Info , int _Vale)
	{
		m_InfoQueue.Enqueue(new LogInfo(_ID , _Info , _Vale));
		if(m_InfoRunner == null)
		{
			enabled = true;
			m_InfoRunner = Runner();
		}
	}

	/// <summary>
	/// Steps the runner once per fixed update. When it finishes, the runner is dropped and the
	/// component disables itself until the next event arrives.
	/// </summary>
	public void FixedUpdate()
	{
		if(m_InfoRunner != null)
		{
			if(!m_InfoRunner.MoveNext())
			{
				m_InfoRunner = null;
				enabled = false;
			}
		}
		else
			enabled = false;
	}

	/// <summary>
	/// Quality is 1-based. With three colors, quality 1 gives index 0, quality 5 falls outside and
	/// gets the first color, and no colors gives white.
	/// </summary>
	public Color GetQulityColor(int _Q)
	{
		if(m_ColorsForQulity == null || m_ColorsForQulity.Length < 1)
			return Color.white;

		_Q --;
		if(_Q < 0 || _Q >= m_ColorsForQulity.Length)
		{
			return m_ColorsForQulity[0];
		}
		else
			return m_ColorsForQulity[_Q];
	}
}
