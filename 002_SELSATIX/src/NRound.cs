/*
 * A trigger-started spawn round. Its collider stays off until Init. After that, the first object
 * on an allowed layer, arriving through OnTriggerEnter or QueryCollision, starts Run, which
 * activates child NRoundUnitHatch components according to HatchModel. Hatches report spawned units
 * through OnUnitHatch and deaths arrive through OnUnitDead. Once every key unit is gone, CheckEnd
 * either runs another pass while under MaxCount or ends the round and notifies the parent
 * NRoundManager. PreLoadHatch must run before Run, because it is the only place SubHatches is
 * filled.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("EG/Map/Round")]
[RequireComponent(typeof(Collider))]
public class NRound : MonoBehaviour
{
	public int m_RankIndex;
	public int RankNum;

	public NRoundState RoundState;

	public NRoundFreshRhythm FreshRhythm;
	public float FreshTime;

	public NRoundHatchModel HatchModel;

	/// <summary>
	/// Cap on hatch activations, compared against NowHatched; 0 or less removes the cap in Run,
	/// CheckEnd and GenaratorUnits_Async.
	/// </summary>
	[SerializeField]
	private int MaxCount;
	public int NowHatched;
	
	private NRoundManager mManager;

	public bool KillAllUnitWhenEnd = false;
	public float InitDelay;

	public GameObject m_OnRoundActiveCalled;
	public string m_ActiveCalledFunc;

	public GameObject m_OnRoundEndCalled;
	public string m_EndCallFunc;

	private NRoundUnitHatch[] SubHatches;

	private List<GameObject> SubUnits = new List<GameObject>();
	private List<GameObject> KeyUnits = new List<GameObject>();

	/// <summary>
	/// Cleared on activation and set when a key unit is hatched; CheckEnd ignores deaths until
	/// then, so a round with no key units never ends through CheckEnd.
	/// </summary>
	private bool m_IsRoundActiveFinish = false;

	public LayerMask CanUseLayer;

	public Transform TestTarger;

	/// <summary>
	/// Running counter for rhmOneByOne, taken modulo the hatch count, so with three hatches
	/// activations cycle 0, 1, 2, 0 and so on.
	/// </summary>
	private int NowNumForHatch;

	/// <summary>
	/// Looked up lazily on the parent transform, so a round must sit directly under the manager's
	/// object.
	/// </summary>
	public NRoundManager Manager
	{
		get
		{
			if (mManager == null)
			{
				mManager = transform.parent.GetComponent<NRoundManager>();
			}
			return mManager;
		}
	}

	// Use this for initialization
	void Awake()
	{
		// The collider starts as a disabled trigger so nothing can activate the round before Init
		// enables it.
		if (collider != null)
		{
			collider.isTrigger = true;
			collider.enabled = false;
		}
		
		if (transform.parent.parent != null && Manager == null)
		{
			mManager = transform.parent.GetComponent<NRoundManager>();
		}

		RoundState = NRoundState.rsNone;
	}

	public bool Init()
	{
		// rsInited is the only state in which a trigger or QueryCollision can start the round.
		RoundState = NRoundState.rsInited;

		if (collider != null)
		{
			collider.enabled = true;
		}
		
		SendMessage("RequestRoundInit", SendMessageOptions.DontRequireReceiver);
		
		SubUnits.Clear();
		KeyUnits.Clear();

		return true;
	}

	public bool Run()
	{
		// Before PreLoadHatch, or with no child hatches, Run does nothing and reports false.
		if (SubHatches == null || SubHatches.Length < 1)
		{
			return false;
		}

		RoundState = NRoundState.rsRun;
		// By-time rounds reschedule themselves only when MaxCount > 0; e.g. FreshTime 3 gives a
		// pass every 4.5 s until NowHatched reaches MaxCount. A rank mismatch with the manager
		// ends the round instead.
		if (FreshRhythm == NRoundFreshRhythm.rfrByTime)
		{
			if (Manager.CurrentRoundRank != RankNum)
			{
				End();
				return true;
			}


			if(MaxCount > 0 && NowHatched >= MaxCount)
			{
				return true;
			}

			if (MaxCount > 0)
			{
				// CancelInvoke first keeps a single pending Run, even when CheckEnd also calls
				// Run.
				CancelInvoke("Run");
				Invoke("Run", FreshTime + 1.5f);
			}
		}

		switch (HatchModel)
		{
			case NRoundHatchModel.rhmEach:
				StartCoroutine(GenaratorUnits_Async());
				break;
			case NRoundHatchModel.rhmOneByOne:
				ActiveHatch(NowNumForHatch % SubHatches.Length);
				NowNumForHatch ++;
				break;
			case NRoundHatchModel.rhmRandomOne:
				// The int overload of Random.Range excludes the upper bound, so the result is
				// always a valid hatch index.
				int num = UnityEngine.Random.Range(0, SubHatches.Length);
				ActiveHatch(num);
				break;
			default:
				
				break;
		}

		return true;
	}

	public bool End()
	{

		QuitRound();


		if (Manager != null)
		{
			Manager.OneRoundEnd(this);
		}

		if (m_OnRoundEndCalled != null)
		{
			m_OnRoundEndCalled.SendMessage(m_EndCallFunc, SendMessageOptions.DontRequireReceiver);
		}

		return true;
	}

	/// <summary>
	/// Quits when the rank matches or the round has not ended yet; unlike End it does not notify
	/// the manager or the end callback.
	/// </summary>
	public void RequestRoundQuit(int rank)
	{
		if (rank == RankNum || RoundState != NRoundState.rsEnd)
		{
			QuitRound();
		}
	}

	/// <summary>
	/// Shared by End and RequestRoundQuit: stops the Run timer and broadcasts RequestRoundEnd on
	/// this object. With KillAllUnitWhenEnd set, it sets each remaining unit's heal point to 0,
	/// removes its dead callback, then forgets all units.
	/// </summary>
	private void QuitRound()
	{
		RoundState = NRoundState.rsEnd;

		CancelInvoke("Run");
		
		SendMessage("RequestRoundEnd", SendMessageOptions.DontRequireReceiver);

		if (KillAllUnitWhenEnd)
		{
			foreach (GameObject obj in SubUnits)
			{
				if (obj != null)
				{
					obj.SendMessage("ChangePropHealPoint", 0f, SendMessageOptions.DontRequireReceiver);
					obj.SendMessage("RemoveActionDeadCallFunc", SendMessageOptions.DontRequireReceiver);
				}
			}

			SubUnits.Clear();
			KeyUnits.Clear();
		}

	}

	/// <summary>
	/// Example: MaxCount 3, NowHatched 1 and the last key unit dies, so Run fires another pass;
	/// with NowHatched 3 the round ends instead. Deaths are ignored while this round's rank is not
	/// the manager's current rank.
	/// </summary>
	public void CheckEnd(GameObject unit)
	{
		if (!m_IsRoundActiveFinish)
		{
			return;
		}

		if (Manager.CurrentRoundRank != RankNum)
		{
			return;
		}

		if (unit != null && KeyUnits.Contains(unit))
		{
			KeyUnits.Remove(unit);
		}

		if (KeyUnits.Count <= 0)
		{
			if (MaxCount > 0 && NowHatched < MaxCount)
			{
				Run();
			}
			else
			{
				End();
			}
		}
	}

	/// <summary>
	/// Same activation path as OnTriggerEnter, for callers outside physics. The layer test builds a
	/// one-bit mask, e.g. layer 8 gives 256, and checks it against CanUseLayer.
	/// </summary>
	public void QueryCollision(GameObject who)
	{
		if (who == null)
		{
			return;
		}

		if (RoundState != NRoundState.rsInited)
		{
			return;
		}

		int CheckLayer = 1 << who.gameObject.layer;
		if ((CheckLayer & CanUseLayer.value) != 0)
		{
			m_IsRoundActiveFinish = false;
			if (Manager != null)
			{
				Manager.RoundUnitsBeginHatch(this);
			}

			// Delays of 0.02 s or less run immediately instead of through Invoke.
			if (InitDelay > 0.02f)
			{
				Invoke("Run",InitDelay);
			}
			else
			{
				Run();
			}
			
			// Disabling the collider stops further trigger activations of this round.
			if (collider != null)
			{
				collider.enabled = false;
			}

			if (m_OnRoundActiveCalled != null)
			{
				m_OnRoundActiveCalled.SendMessage(m_ActiveCalledFunc, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Activates hatches in index order, 1.5 s apart, stopping early once the cap is reached.
	/// </summary>
	private IEnumerator GenaratorUnits_Async()
	{
		for (int i = 0; i < SubHatches.Length; i++)
		{
			if (MaxCount > 0 && NowHatched >= MaxCount)
			{
				yield break;
			}

			ActiveHatch(i);
			yield return new WaitForSeconds(1.5f);
		}
	}

	/// <summary>
	/// Passes the death to the manager's kill count, drops the unit and rechecks the end condition;
	/// returns 0 on every path.
	/// </summary>
	public float OnUnitDead(GameObject Obj)
	{
		if (Obj == null)
		{
			return 0f;
		}

		if (Obj != null)
		{
			if (Manager != null)
			{
				Manager.OnUnitDead(Obj);
			}
			
			if (SubUnits.Contains(Obj))
			{
				SubUnits.Remove(Obj);
			}
			
			CheckEnd(Obj);
		}
		return 0f;
	}
	
	/// <summary>
	/// Registering a key unit marks the round as activated for CheckEnd. obj must be non-null here,
	/// unlike in AddSubUnit.
	/// </summary>
	public void OnUnitHatch(GameObject obj, bool _IsKeyUnit)
	{
		obj.SendMessage("AddActionDeadCallFunc", this, SendMessageOptions.DontRequireReceiver);
		SubUnits.Add(obj);

		if (_IsKeyUnit)
		{
			m_IsRoundActiveFinish = true;
			KeyUnits.Add(obj);
		}
	}

	/// <summary>
	/// Out-of-range indices and null slots are skipped and do not count toward NowHatched.
	/// </summary>
	private void ActiveHatch(int num)
	{
		if (num < 0 || num >= SubHatches.Length)
		{
			return;
		}

		if (SubHatches[num] != null)
		{
			SubHatches[num].InitUnit(this);
			NowHatched ++;
		}
	}

	public bool CheckRoundEnd()
	{
		if (!m_IsRoundActiveFinish)
		{
			return true;
		}

		if (Manager.CurrentRoundRank != RankNum)
		{
			return true;
		}

		return true;
	}
	
	/// <summary>
	/// this function is to add a subunit to this round
	/// </summary>
	public void AddSubUnit(GameObject _Unit)
	{
		if (_Unit == null)
		{
			return;
		}
		
		if (SubUnits == null)
		{
			SubUnits = new List<GameObject>();
		}
		
		_Unit.SendMessage("AddActionDeadCallFunc", this, SendMessageOptions.DontRequireReceiver);
		SubUnits.Add(_Unit);
	}

	/// <summary>
	/// Steps each child hatch's preload enumerator by hand and passes the hatch index. If no hatch
	/// reports m_CouldHatch, the round becomes rsUnavailable, and the manager's GetRoundByRank then
	/// leaves it out.
	/// </summary>
	public IEnumerator PreLoadHatch()
	{
		SubHatches = transform.GetComponentsInChildren<NRoundUnitHatch>();
		int AvailableCount = 0;
		for (int i = 0 , imax= SubHatches.Length; i<imax;i++)
		{
			if (SubHatches[i] != null)
			{
				IEnumerator et = SubHatches[i].PreLoadHatch(this, i);
				while(et.MoveNext())
				{
					yield return new WaitForSeconds(0.1f);
				}
				if (SubHatches[i].m_CouldHatch)
				{
					AvailableCount ++;
				}
			}
		}

		if (AvailableCount == 0)
		{
			RoundState = NRoundState.rsUnavailable;
		}
	}

	/// <summary>
	/// Trigger counterpart of QueryCollision with the same layer check and activation steps; a
	/// change to one needs the same change in the other.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject == null)
		{
			return;
		}
		
		if (RoundState != NRoundState.rsInited)
		{
			return;
		}

		int CheckLayer = 1 << other.gameObject.layer;
		
		if ((CheckLayer & CanUseLayer.value) != 0)
		{
			m_IsRoundActiveFinish = false;
			if (Manager != null)
			{
				Manager.RoundUnitsBeginHatch(this);
			}

			if (InitDelay > 0.02f)
			{
				Invoke("Run",InitDelay);
			}
			else
			{
				Run();
			}
			

			if (collider != null)
			{
				collider.enabled = false;
			}

			if (m_OnRoundActiveCalled != null)
			{
				m_OnRoundActiveCalled.SendMessage(m_ActiveCalledFunc, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private void OnMessageReceived(GameObject WhoSendMessage)
	{
		if (WhoSendMessage == null)
		{
			return;
		}

	}
}
