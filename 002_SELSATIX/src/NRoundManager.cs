/*
 * Drives NRound children rank by rank. Begin_Ex preloads every round's hatches as a coroutine,
 * then SetFirstRound starts all rounds sharing the lowest usable rank at or above the requested
 * one. When a current-rank round ends, OneRoundEnd ends its siblings and looks for the next usable
 * rank, then either initializes it or finishes the battle through End. The manager also counts
 * killed and fled units for the control interface, fires the registered rank callbacks, and caches
 * prefabs by index from DataUtil.PrefabDic.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

[AddComponentMenu("EG/Map/RoundManager")]
public class NRoundManager : NMapAssist
{
	public int m_DifficultValue;

	public delegate void RoundMSG(int _RoundIndex);
	public delegate bool UnitCallBack(GameObject Unit);

	[SerializeField]
	private NRound[] m_SubRounds;
	/// <summary>
	/// All rounds of the active rank, which run side by side; the first entry's RankNum is treated
	/// as the current rank.
	/// </summary>
	public List<NRound> CurrentRound = new List<NRound>();
	protected RoundMSG m_OnRoundBegin;
	protected RoundMSG m_OnRoundEnd;
	protected bool m_BattleStarted = false;

	public UnitCallBack UnitDeadCallFun;
	public UnitCallBack UnitFleedCallFun;

	public int m_UnitKilledCount;
	public int m_UnitFleedCount;

	/// <summary>
	/// With no current rounds, this returns the last entry of m_SubRounds in hierarchy order if
	/// that round has ended, and 0 otherwise.
	/// </summary>
	public int CurrentRoundRank
	{
		get
		{
			if (CurrentRound == null || CurrentRound.Count < 1)
			{
				if (m_SubRounds != null && m_SubRounds[m_SubRounds.Length -1] != null &&m_SubRounds[m_SubRounds.Length -1].RoundState == NRoundState.rsEnd)
				{
					return m_SubRounds[m_SubRounds.Length -1].RankNum;
				}
				return 0;
			}
			return CurrentRound[0].RankNum;
		}
	}



	/// <summary>
	/// A cached prefab plus a booking count: BookPrefab increments the count, and each
	/// GetUnitPrefab call on a booked index decrements it.
	/// </summary>
	private class UnitPrefabContainer
	{
		public object m_Prefab;
		public int m_Count;
	}
	private Dictionary<int,UnitPrefabContainer> m_GameUnitPrefabs = new Dictionary<int, UnitPrefabContainer>();

	/// <summary>
	/// Called by a round when it activates and passes false to OnRoundChanged; the rank switches in
	/// SetFirstRound and OneRoundEnd pass true.
	/// </summary>
	public virtual void RoundUnitsBeginHatch(NRound round)
	{
		if (RoundInterface != null)
		{
			RoundInterface.OnRoundChanged(round, false);
		}
		if (!m_BattleStarted)
		{
			m_BattleStarted = true;
		}
		if (m_OnRoundBegin != null)
		{
			m_OnRoundBegin(round.m_RankIndex);
		}
	}

	public virtual void SetFirstRound(int _Index)
	{
		if (_Index < 0)
		{
			_Index = 0;
		}

		NRound[] Round = null;
		// Scans ranks upward through 98 and stops at the first rank with a usable round; e.g.
		// asking for 2 when only ranks 0 and 4 exist starts rank 4. If nothing is found, no round
		// starts.
		for (; _Index < 99; _Index++)
		{
			Round = GetRoundByRank(_Index);
			if (Round != null && Round.Length > 0)
			{
				break;
			}
		}
		
		if (Round != null && Round.Length > 0)
		{
			CurrentRound.AddRange(Round);
			ShowRoundInfo(CurrentRound);
			
			foreach (NRound rnd in Round)
			{
				if (rnd != null)
				{
					rnd.Init();
				}
			}
			
			if (RoundInterface != null)
			{
				RoundInterface.OnRoundChanged(CurrentRound[0], true);
			}
		}
	}

	/// <summary>
	/// Only the first round of the current rank to end moves play on. Calls from rounds outside the
	/// current list or of another rank are rejected.
	/// </summary>
	public virtual void OneRoundEnd(NRound ended)
	{
		if(!m_BattleStarted)
		{
			return;
		}
		int _OldRankIndex = 0;

		if (CurrentRound == null)
		{
			CurrentRound = new List<NRound>();
		}
		
		if (CurrentRound.Count > 0 && ended != null)
		{
			if (!CurrentRound.Contains(ended))
			{
				return;
			}

			if (CurrentRound[0].RankNum != ended.RankNum)
			{
				return;
			}
		}

		CurrentRound.Remove(ended);
		// Siblings End 0.1 s later, after the next rank is in place. Their own OneRoundEnd calls
		// are then rejected, because the list holds the next rank or the battle has stopped.
		if (CurrentRound.Count > 0)
		{
			foreach (NRound rnd in CurrentRound)
			{
				rnd.Invoke("End", 0.1f);
			}
		}

		CurrentRound.Clear();
		if (ended != null)
		{
			// The search for the next rank starts one above the ended round, or at 0 when ended is
			// null.
			_OldRankIndex = ended.RankNum + 1;
			foreach (NRound rnd in CurrentRound)
			{
				if (rnd != null)
				{
					rnd.RequestRoundQuit(ended.RankNum);
				}
			}
		}

		NRound[] Round = null;
		for (; _OldRankIndex < 99; _OldRankIndex++)
		{
			Round = GetRoundByRank(_OldRankIndex);
			if (Round != null && Round.Length > 0)
			{
				break;
			}
		}
		
		if (Round != null && Round.Length > 0)
		{
			CurrentRound.AddRange(Round);
			ShowRoundInfo(CurrentRound);

			foreach (NRound rnd in Round)
			{
				if (rnd != null)
				{
					rnd.Init();
				}
			}

			if (RoundInterface != null)
			{
				RoundInterface.OnRoundChanged(CurrentRound[0], true);
			}
		}
		else
		{
			// With no further rank the battle stops and End reports success.
			m_BattleStarted = false;
			End();
		}

		// Receives the rank where the search stopped: the new rank, or 99 when none was found.
		if(m_OnRoundEnd != null)
		{
			m_OnRoundEnd(_OldRankIndex);
		}
	}

	/// <summary>
	/// Returns an empty array, not null, when nothing matches; rounds that PreLoadHatch marked
	/// rsUnavailable are left out.
	/// </summary>
	public NRound[] GetRoundByRank(int rank)
	{
		List<NRound> Rounds = new List<NRound>();
		if (m_SubRounds != null)
		{
			for (int i = 0, imax = m_SubRounds.Length; i < imax; i++)
			{
				if (m_SubRounds[i] == null)
				{
					continue;
				}

				if (m_SubRounds[i].RankNum == rank &&m_SubRounds[i].RoundState != NRoundState.rsUnavailable )
				{
					Rounds.Add(m_SubRounds[i]);
				}
			}
		}
		return Rounds.ToArray();
	}

	/// <summary>
	/// Refreshes m_SubRounds from the children and preloads them in turn. The values yielded by the
	/// inner enumerators are not waited on; each step waits 0.01 s here instead.
	/// </summary>
	public IEnumerator InitAll()
	{
		NRound round = null;
		m_SubRounds = transform.GetComponentsInChildren<NRound>();
		if (m_SubRounds != null)
		{
			for (int i = 0, imax = m_SubRounds.Length; i < imax; i++)
			{
				round = m_SubRounds[i];
				if (round == null)
				{
					continue;
				}

				IEnumerator et = round.PreLoadHatch();
				while(et.MoveNext())
				{
					yield return new WaitForSeconds(0.01f);
				}
				yield return new WaitForSeconds(0.01f);
			}
		}
	}

	public virtual void Begin()
	{
		Begin_Ex(0);
	}

	/// <summary>
	/// InitAll runs as a coroutine, and SetFirstRound runs only once the preload has finished.
	/// </summary>
	public virtual void Begin_Ex(int _FirstRound)
	{
		// Only the kill count is reset here; m_UnitFleedCount keeps its value across Begin calls.
		m_UnitKilledCount = 0;
		StartCoroutine(BeginAfterInit(_FirstRound));
	}

	private IEnumerator BeginAfterInit(int _FirstRound)
	{
		yield return StartCoroutine(InitAll());
		// On a first Begin the battle has not started, so this call returns at once and
		// SetFirstRound installs the starting rank.
		OneRoundEnd(null);
		SetFirstRound(_FirstRound);
	}

	public void End()
	{
		ShowRoundInfo(null);

		if (RoundInterface != null)
		{
			RoundInterface.BattleSucceed();
		}
	}

	#region GameCall
	protected void ShowRoundInfo(List<NRound> round)
	{
		if (round == null || round.Count < 1)
		{
		}
	}

	/// <summary>
	/// UnitDeadCallFun can stop the count by returning false; otherwise the new total goes to
	/// RoundInterface.
	/// </summary>
	public virtual void OnUnitDead(GameObject Unit)
	{
		if (Unit == null)
		{
			return;
		}

		if (UnitDeadCallFun != null)
		{
			if (UnitDeadCallFun(Unit) == false)
			{
				return;
			}
		}
		
		m_UnitKilledCount ++;
		if (RoundInterface != null)
		{
			RoundInterface.NotifyUnitDeadNum(m_UnitKilledCount);
		}
	}

	/// <summary>
	/// Same veto-then-count flow as OnUnitDead, for fled units.
	/// </summary>
	public virtual void OnUnitFleed(GameObject Unit)
	{
		if (Unit == null)
		{
			return;
		}

		if (UnitFleedCallFun != null)
		{
			if (UnitFleedCallFun(Unit) == false)
			{
				return;
			}
		}
		
		m_UnitFleedCount ++;
		if (RoundInterface != null)
		{
			RoundInterface.NotifyUnitFleedNum(m_UnitFleedCount);
		}
	}

	public virtual void OnGameFail(string Reason)
	{
	}

	#endregion //GameCall

	#region ObjectManager
	/// <summary>
	/// Creates an empty entry on the first booking and increments its count; GetUnitPrefab fetches
	/// the prefab itself later.
	/// </summary>
	public void BookPrefab(int PrefabIndex)
	{
		if (!m_GameUnitPrefabs.ContainsKey(PrefabIndex))
		{
			UnitPrefabContainer upc = new UnitPrefabContainer();
			upc.m_Count = 0;
			m_GameUnitPrefabs.Add(PrefabIndex, upc);
		}
		m_GameUnitPrefabs[PrefabIndex].m_Count ++;
	}

	/// <summary>
	/// Loads the prefab from DataUtil.PrefabDic on first use and keeps it. A booked index is
	/// decremented on each call, while an unbooked one is added with count 0. T must match the
	/// stored object, or the cast throws.
	/// </summary>
	public T GetUnitPrefab<T>(int PrefabIndex)
	{
		if (m_GameUnitPrefabs.ContainsKey(PrefabIndex))
		{
			if (m_GameUnitPrefabs[PrefabIndex].m_Prefab == null && DataUtil != null
			    && DataUtil.PrefabDic != null && DataUtil.PrefabDic.ContainsKey(PrefabIndex))
			{
				m_GameUnitPrefabs[PrefabIndex].m_Prefab = DataUtil.PrefabDic[PrefabIndex].DataPrefab;
			}

			T Prefab = (T)m_GameUnitPrefabs[PrefabIndex].m_Prefab;
			m_GameUnitPrefabs[PrefabIndex].m_Count --;
			return Prefab;
		}
		else
		{
			UnitPrefabContainer upc = new UnitPrefabContainer();
			upc.m_Count = 0;
			m_GameUnitPrefabs.Add(PrefabIndex, upc);
		
			if (DataUtil != null && DataUtil.PrefabDic != null && DataUtil.PrefabDic.ContainsKey(PrefabIndex))
			{
				upc.m_Prefab = DataUtil.PrefabDic[PrefabIndex].DataPrefab;
			}

			T Prefab = (T)upc.m_Prefab;
			return Prefab;
		}
	}

	/// <summary>
	/// Asks Unity to unload unreferenced assets; m_GameUnitPrefabs is left as it is.
	/// </summary>
	protected void ReleasePrefab()
	{
		//Destroy Un Used Resources
		Resources.UnloadUnusedAssets();
	}
	#endregion //ObjectManager

	/// <summary>
	/// Resends OnRoundChanged for the first current round; does nothing before a rank is active or
	/// without an interface.
	/// </summary>
	public void InitStartRound()
	{
		if (CurrentRound != null && CurrentRound.Count > 0 && this.RoundInterface != null)
		{
			this.RoundInterface.OnRoundChanged(CurrentRound[0], true);
		}
	}

	/// <summary>
	/// Delegates are combined, so registering the same method twice calls it twice.
	/// </summary>
	public void RegisterOnBeginCallFun(RoundMSG ResigterCall)
	{
		m_OnRoundBegin += ResigterCall;
	}

	public void RegisterOnEndCallFun(RoundMSG ResigterCall)
	{
		m_OnRoundEnd += ResigterCall;
	}
}
