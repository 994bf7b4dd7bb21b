/*
 * Keeps a score for each known unit on behalf of one owner, negative for hostile and positive for
 * friendly, and picks a target from these scores by mode. Scores come from Waring (plus or minus
 * 10 by camp relation), AddHate (scaled by the unit's battle class) and AddFriend. These are fed
 * by the warner trigger, message 56001 and SyncUnits, while the forgetter trigger removes entries.
 * Add prunes null and dead entries after each update, and the pickers skip any that remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class NUnitAITargetSelector : NMessageObject
{
	
	public NUnit m_Owner= null;
	/// <summary>
	/// The sign gives the side and the magnitude gives the strength; a score of exactly zero counts
	/// as hostile in the side filters.
	/// </summary>
	protected Dictionary<NUnit, float> Collection = new Dictionary<NUnit, float>();

	public NUnit Target(int _Mode)
	{
		// Casts the integer straight to the mode enum; an unknown value falls to the default case
		// and yields null.
		return Target ((NKCollecter.NKTargetModel)_Mode);
	}
	
	public NUnit Target(NKCollecter.NKTargetModel _mode)
	{
		// An empty collection or a missing owner yields null for every mode.
		if (Collection.Count < 1 || m_Owner == null)
			return null;
		switch (_mode)
		{
		case NKCollecter.NKTargetModel.tmHatest:
			return GetHatest();
		case NKCollecter.NKTargetModel.tmFriendest:
			return GetFriendest();
		case NKCollecter.NKTargetModel.tmRandomEmeny:
			return GetRandom(false);
		case NKCollecter.NKTargetModel.tmRandomFriend:
			return GetRandom(true);
		case NKCollecter.NKTargetModel.tmNearestEmeny:
			return GetNearest(false);
		case NKCollecter.NKTargetModel.tmFarestEmeny:
			return GetFarest(false);
		case NKCollecter.NKTargetModel.tmNearestFriend:
			return GetNearest(true);
		case NKCollecter.NKTargetModel.tmFarestFriend:
			return GetFarest(true);
		case NKCollecter.NKTargetModel.tmWeakestEmeny:
			return GetWeakest(false);
		case NKCollecter.NKTargetModel.tmWeakestFriend:
			return GetWeakest(true);
		default:
			return null;
		}
	}

	protected override void Start()
	{
		base.Start();
		if (this.m_Owner == null)
		{
			this.m_Owner = this.GetComponentInParent<NUnit>();
		}
	}

	private NUnit GetHatest()
	{
		// The search starts at zero, so only negative scores can win: scores of -5 and -30 pick
		// the -30 unit, and with no hostile entries the result is null.
		float TargetValue = 0f;
		NUnit nowTarget = null;
		foreach (KeyValuePair<NUnit, float> token in Collection)
		{
			// Null and dead keys are skipped here, not removed.
			if (token.Key == null || token.Key.UnitLifeState() == NCLifeState.lsDead)
				continue;
			if (token.Value < TargetValue)
			{
				nowTarget = token.Key;
				TargetValue = token.Value;
			}
		}
		return nowTarget;
	}
	
	private NUnit GetFriendest()
	{
		// Mirrors GetHatest: only positive scores can win, and the highest one does.
		float TargetValue = 0f;
		NUnit nowTarget = null;
		foreach (KeyValuePair<NUnit, float> token in Collection)
		{
			if (token.Key == null || token.Key.UnitLifeState() == NCLifeState.lsDead)
				continue;
			if (token.Value > TargetValue)
			{
				nowTarget = token.Key;
				TargetValue = token.Value;
			}
		}
		return nowTarget;
	}
	
	private NUnit GetRandom(bool _IsFriend)
	{
		List<NUnit> _TargetList = new List<NUnit>();
		foreach (KeyValuePair<NUnit, float> token in Collection)
		{
			// Scores above zero count as friends; zero or below count as enemies.
			if(_IsFriend != (token.Value > 0))
				continue;
			if (token.Key == null || token.Key.UnitLifeState() == NCLifeState.lsDead)
				continue;

			_TargetList.Add(token.Key);
		}
		if (_TargetList.Count < 1)
			return null;
		// Picks uniformly among the living units of the requested side.
		int i = Random.Range(0, _TargetList.Count);
		return _TargetList[i];
	}
	
	private NUnit GetNearest(bool _IsFriend)
	{
		float _Distance = float.MaxValue;
		NUnit nowTarget = null;
		
		foreach (KeyValuePair<NUnit, float> token in Collection)
		{
			if(_IsFriend != (token.Value > 0))
				continue;
			if (token.Key == null || token.Key.UnitLifeState() == NCLifeState.lsDead)
				continue;

			// Measured from the owner's position; the first living match always beats
			// float.MaxValue.
			float _IT = Vector3.Distance(m_Owner.transform.position,token.Key.transform.position);
			if (_IT < _Distance)
			{
				nowTarget = token.Key;
				_Distance = _IT;
			}
		}
		return nowTarget;
	}
	
	private NUnit GetFarest(bool _IsFriend)
	{
		// Starting at float.MinValue guarantees the first candidate is taken.
		float _Distance = float.MinValue;
		NUnit nowTarget = null;
		
		foreach (KeyValuePair<NUnit, float> token in Collection)
		{
			if(_IsFriend != (token.Value > 0))
				continue;
			if (token.Key == null || token.Key.UnitLifeState() == NCLifeState.lsDead)
				continue;

			float _IT = Vector3.Distance(m_Owner.transform.position,token.Key.transform.position);
			if (_IT > _Distance)
			{
				nowTarget = token.Key;
				_Distance = _IT;
			}
		}
		return nowTarget;
	}
	
	private NUnit GetWeakest(bool _IsFriend)
	{
		float _Value = float.MaxValue;
		NUnit nowTarget = null;
		
		foreach (KeyValuePair<NUnit, float> token in Collection)
		{
			if(_IsFriend != (token.Value > 0))
				continue;
			if (token.Key == null || token.Key.UnitLifeState() == NCLifeState.lsDead)
				continue;

			// Weakest means the lowest current HP, not the lowest HP ratio.
			if (token.Key.Attribute.NowHP < _Value)
			{
				nowTarget = token.Key;
				_Value = token.Key.Attribute.NowHP;
			}
		}
		return nowTarget;
	}

	/// <summary>
	/// Tanks draw three times the hate and healers half; for example, AddHate with 10 subtracts 30
	/// from a tank's score and 5 from a healer's.
	/// </summary>
	private static float GetClassTypeHateValueCoefficient(NUnit.UnitBattleClass _Class)
	{
		switch (_Class) 
		{
		case NUnit.UnitBattleClass.Tank:
			return 3f;
		case NUnit.UnitBattleClass.Healer:
			return 0.5f;
		default:
			return 1f;
		}

	}

	public void AddFriend(NUnit _ob, float _h)
	{
		Add (_ob, _h);
	}
	
	public void AddHate(NUnit _ob, float _h)
	{
		Add (_ob, -1f * _h * GetClassTypeHateValueCoefficient(_ob.BattleClass));
	}
	
	public bool HasEmeny()
	{
		List <NUnit> _RemoveList = new List<NUnit> ();
		foreach (KeyValuePair<NUnit, float> token in Collection)
		{
			// Returns at the first living hostile entry, so pruning happens only when no hostile
			// entry is found.
			if(token.Value < 0 && token.Key != null && token.Key.UnitLifeState() != NCLifeState.lsDead)
				return true;
			//移除无效的对象
			if (token.Key == null || token.Key.UnitLifeState() == NCLifeState.lsDead)
				_RemoveList.Add(token.Key);
		}
		//移除无效的对象
		if(_RemoveList.Count > 0)
		{
			foreach (NUnit token in _RemoveList)
			{
				Collection.Remove(token);
			}
		}
		return false;
	}
	
	private void Add(NUnit _ob, float _v)
	{
		if (_ob == null || _ob.UnitLifeState() == NCLifeState.lsDead)
			return;

		// Repeated reports accumulate: two Waring calls on an enemy give -20.
		if (Collection.ContainsKey(_ob))
		{
			Collection[_ob] += _v;
		}
		else
		{
			Collection.Add(_ob, _v);
		}
		// Dead keys are collected first because a dictionary cannot be changed while it is being
		// enumerated.
		List<NUnit> unitsToRemove = new List<NUnit>();
		foreach (var item in Collection.Keys)
		{
			if(item == null || item.UnitLifeState() == NCLifeState.lsDead)
			{
				unitsToRemove.Add(item);
			}
		}
		foreach (var unit in unitsToRemove) 
		{
			Collection.Remove(unit);			
		}
				

	}

	private void Remove(NUnit _ob)
	{
		if (Collection.ContainsKey(_ob))
		{
			Collection.Remove (_ob);
		}
	}

	public void Waring(NUnit _ob)
	{

		if (_ob == null)
			return;

		// Friendly units gain 10 per report; every other unit loses 10.
		if(NUCamp.Relation(this.m_Owner,_ob,NUCamp.CAMPRELATION.crFriendly))
			Add (_ob, 10f);
		else
			Add (_ob, -10f);
	}

	public void Forgot(NUnit _ob)
	{
		Remove (_ob);
	}

	protected override bool HandleMessage (int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
	{
		// Messages the base rejects are not handled here.
		if (base.HandleMessage (_MessageID, _Sender, _Reciver, _L, _H, _Data) == false)
			return false;
		
		switch (_MessageID) 
		{
		case 56001:	
			// Message 56001 carries a GameObject, and its unit is reported just like a trigger
			// entry.
			GameObject _Target = _Data as GameObject;
			if (_Target != null)
			{
				NUnit _unit = _Target.GetComponent<NUnit>();
				if (_unit != null)
				{
					Waring(_unit);
				}
			}
			break;
		}
		
		return true;
	
	}

	protected override void InterestAdd (ref List<int> _ListOfID)
	{
		base.InterestAdd (ref _ListOfID);
		// Adds 56001 to the message IDs this object declares interest in.
		_ListOfID.Add(56001);
	}

	public void SyncUnits(NUnit[] _Unit)
	{
		if (_Unit == null || _Unit.Length < 1)
			return;

		foreach(NUnit _u in _Unit)
		{
			if(_u == null || _u.UnitLifeState() == NCLifeState.lsDead)
				continue;
			
			// Only units not yet scored are reported, so repeated syncs do not stack scores.
			if(Collection.ContainsKey(_u) == false)
			{
				this.Waring(_u);		
			}
		}
	}
}
