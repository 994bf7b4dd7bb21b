/*
 * Defines a named AI behaviour that maps skill names to integer rates and becomes eligible when
 * all of its requirement components pass. The manager calls Init to hand itself over, and Init
 * links each requirement found under this object back here. The manager then uses CheckRequire to
 * choose a behaviour and SkillRate to weight the actions.
 */
using UnityEngine;
using System.Collections.Generic;


public class NUnitAIBehaviour : MonoBehaviour
{
	public enum AIBehaviourType
	{
		Normal,	//一般
		Waring,	//戒备
		Attack,	//攻击
		Anger,	//激怒
		FriendProtected,	//保护友方
		FriendCure,			//治疗友方
		Runaway,			//逃离
		Lazy			//怠工
	}
	
	[HideInInspector]
	[SerializeField]
	public List<string> m_SkillNames = new List<string>();
	
	[HideInInspector]
	[SerializeField]
	public List<int> m_Values = new List<int>();
	public AIBehaviourType m_Type;
	[HideInInspector]
	public NUnitAIManager m_Manager = null;
	
	private NUnitAIBehaviourRequire[] m_Requires = null;
	
	public void Init(NUnitAIManager _Manager)
	{
		m_Manager = _Manager;
		if(m_Requires == null || m_Requires.Length < 1)
			m_Requires = this.gameObject.GetComponentsInChildren<NUnitAIBehaviourRequire>();
		foreach (NUnitAIBehaviourRequire Require in m_Requires)
		{
			Require.m_Owner = this;
		}
	}
	
	public int SkillRate(string _SkillName)
	{
		// For a duplicated name the first match wins; an unlisted skill rates 0, which disables
		// any action for it.
		int index = m_SkillNames.IndexOf (_SkillName);
		if (index >= 0)
		{
			return m_Values[index];
		}
		return 0;
	}
	
	public bool CheckRequire()
	{
		// Unlike an action, a behaviour with no requirements never qualifies, so it can only
		// become active as the manager's default.
		if (m_Requires == null || m_Requires.Length < 1)
			return false;
		foreach (NUnitAIBehaviourRequire Require in m_Requires)
		{
			if (Require != null && Require.CheckRequire() == false)
				return false;
		}
		return true;
	}
}
