/*
 * Holds one unit's AI actions and picks which one runs. Init fills the list from child components
 * when it is empty and links each action back here. CombineBehaviour sets each action's weight
 * from the active behaviour's per-skill rate. On each decision step the manager calls GetAction,
 * which interrupts an unfinished current action before choosing again, and then DoAction to fire
 * the choice. IsFinish and Break act only on the current action.
 */
using UnityEngine;
using System.Collections.Generic;

public class NUnitAIActionCollection : MonoBehaviour
{
	
	public List<NUnitAIAction> m_ActionList;
    [HideInInspector]
	public NUnitAIManager m_Manager = null;

	private NUnitAIAction m_CurrentAction = null;

	//行为是否启用状态
	private bool m_Active = false;

	// 初始化Action (仅在AI开始时调用一次)
	public void Init()
	{
		if (m_ActionList == null || m_ActionList.Count < 1)
		{
			m_ActionList = new List<NUnitAIAction>();
			// A list filled in the inspector is kept as it is; only an empty list is rebuilt from
			// children.
			this.GetComponentsInChildren<NUnitAIAction>(m_ActionList);
		}
		if (m_ActionList != null && m_ActionList.Count > 0)
		{
			foreach(NUnitAIAction token in m_ActionList)
			{
				if (token != null)
				{
					token.m_Collection = this;
					token.Start();
				}
			}
		}
	}

	//出发当前行为的组合
	public void CombineBehaviour(NUnitAIBehaviour _Behaviour)
	{
		if (this.m_ActionList == null || this.m_ActionList.Count < 1)
			return;

		// A null behaviour deactivates the collection, so GetAction returns null and IsFinish
		// reports true until a behaviour is combined again; action weights are left unchanged.
		m_Active = (_Behaviour != null);
		if (m_Active == false)
			return;

		foreach(NUnitAIAction token in m_ActionList)
		{
			if (token != null)
			{
				if (_Behaviour == null)
				{
					token.CombineBehaviour(0);	//脱离AI的行为
				}
				else
				{
					token.CombineBehaviour(_Behaviour.SkillRate(token.m_SkillName));
				}
			}
		}
	}
	
	//根据条件抓取合适的Action
	public NUnitAIAction GetAction()
	{
		if (m_Active == false)
			return null;

		// Interrupting before reselecting keeps two actions from playing at once.
		if (m_CurrentAction != null && m_CurrentAction.IsFinish() == false)
			m_CurrentAction.BreakAction();
		m_CurrentAction = null;

		// List order is the priority: the first action with a positive weight whose
		// CheckRequires holds wins.
		foreach(NUnitAIAction token in m_ActionList)
		{
			//第一个满足条件的就是当前Action
			if (token != null && token.Rate>0 && token.CheckRequires())
			{
				m_CurrentAction = token;
				break;
			}
		}
		return m_CurrentAction;
	}
	
	//发送当前该Action的指令
	public void DoAction()
	{
		if (m_Active == false)
			return;
		if (m_CurrentAction != null)
		{
			m_CurrentAction.DoAction();
		}
	}
	
	public bool IsFinish()
	{
		// An inactive collection, or one with no current action, counts as finished, which lets
		// the manager move on to a new decision.
		if (m_Active == false)
			return true;

		if (m_CurrentAction == null)
			return true;
		return m_CurrentAction.IsFinish();
	}
	
	public void Break()
	{
		if (m_Active == false)
			return;

		if (m_CurrentAction == null)
			return;
		m_CurrentAction.BreakAction();
	}

}
