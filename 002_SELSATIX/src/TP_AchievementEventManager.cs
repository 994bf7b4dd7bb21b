/*
 * Links achievement events to GeniusSkill updates. Start subscribes OnGetAchieve and sorts
 * m_AP2PSetting by points, highest first. Each announced achievement sends its mapped symbols,
 * plus the symbol of the highest threshold reached, to UpDataGeniusData.
 */
using UnityEngine;
using System.Collections.Generic; 
using SELSATIX.U3D.Frame;

public class TP_AchievementEventManager : MonoBehaviour 
{
	[System.Serializable]
	public class AchieveToPasive
	{
		public string m_AchSymbol;
		public string m_PasiveSymbol;
	}

	[System.Serializable]
	public class AchievePointToPasive
	{
		public int m_Points; 
		public string m_PasiveSymbol;
	} 

	public List<AchieveToPasive> m_A2PSetting;
	public List<AchievePointToPasive> m_AP2PSetting;

	public TP_AchievementSystem m_Achieve;
	 
	public void Start()
	{
		if(m_Achieve != null)
		{
			m_Achieve.m_OnGetAchieve += OnGetAchieve;
		} 

		// Insertion sort, highest first: each entry goes before the first entry with fewer points,
		// so equal thresholds keep their order and nulls are dropped. For example, 10, 30, 20
		// becomes 30, 20, 10.
		List<AchievePointToPasive> SortList = new List<AchievePointToPasive>();
		foreach(var token in m_AP2PSetting)
		{
			if(token != null)
			{
				if(SortList.Count < 1)
				{
					SortList.Add(token);
				}
				else
				{
					bool Sorted = false;
					for(int i = 0 , max = SortList.Count ; i < max ; i ++ )
					{
						if(token.m_Points > SortList[i].m_Points)
						{
							SortList.Insert(i , token);
							Sorted = true;
							break;
						}
					}
					
					if(!Sorted)
						SortList.Add(token);
				}		
			}
		}
		m_AP2PSetting.Clear();
		m_AP2PSetting.AddRange(SortList);
	}
	 
	public void OnGetAchieve(string _AchSymbol )
	{
		if(string.IsNullOrEmpty(_AchSymbol))
			return ;

		if(m_A2PSetting != null)
		{
			foreach(var token in m_A2PSetting)
			{
				if(token != null && token.m_AchSymbol == _AchSymbol)
				{
					NFrame.Account.GeniusSkill.UpDataGeniusData(token.m_PasiveSymbol);
				}
			}
		}

		if(m_AP2PSetting != null)
		{
			int Point = m_Achieve.AchievePoints;
			foreach(var token in m_AP2PSetting)
			{
				// Only the first match in descending order is sent: with 25 points and thresholds
				// 30, 20, 10, only the symbol for 20 is used.
				if(Point >= token.m_Points)
				{
					NFrame.Account.GeniusSkill.UpDataGeniusData(token.m_PasiveSymbol);
					break; 
				}
			}
		}
	}

	public void GetNextpasiveSymbol(out int _Points , out string _Symbol)
	{
		_Points = 0;
		_Symbol = string.Empty;

		if(m_AP2PSetting != null)
		{
			int Point = m_Achieve.AchievePoints;
			// Scans from the lowest threshold upward and returns the first one above the current
			// points, for example 30 for 25 points. Both outputs stay 0 and empty once every
			// threshold is reached.
			for(int i = m_AP2PSetting.Count - 1 ; i >= 0 ; i -- )
			{
				if(m_AP2PSetting[i].m_Points > Point)
				{
					_Points = m_AP2PSetting[i].m_Points;
					_Symbol = m_AP2PSetting[i].m_PasiveSymbol;
					break;
				}
			}
		}
	}
}
