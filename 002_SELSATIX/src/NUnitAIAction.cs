/*
 * Represents one AI action: a named skill whose weight set in the inspector is multiplied by the
 * active behaviour's rate. The collection can test it, fire it, interrupt it and poll it for
 * completion. Start gathers the requirement components beneath it and points each one back here.
 * CheckRequires then checks, in turn, the owner links, the weight, whether the skill can be used,
 * and every requirement.
 */
using UnityEngine;

public class NUnitAIAction : MonoBehaviour
{
	
	[HideInInspector]
	public NUnitAIActionCollection m_Collection = null;
	public int m_SettingRate;
	public string m_SkillName;
	private int m_FinalRate=0;

	[HideInInspector]
	private NUnitAIActionRequire[] m_Requires = null;
	
	public void Start()
	{
		if(m_Requires == null || m_Requires.Length < 1)
			m_Requires = this.gameObject.GetComponentsInChildren<NUnitAIActionRequire>();
		foreach (NUnitAIActionRequire Require in m_Requires)
		{
			if (Require != null)
				Require.m_OwnerAction = this;
		}
	}

	public void CombineBehaviour(int _Rate)
	{
		// The final weight is the product of both factors, so either one being zero disables the
		// action; for example, setting 3 with behaviour rate 2 gives 6.
		m_FinalRate = m_SettingRate * _Rate;
	}
	
	public int Rate
	{
		get
		{
			return m_FinalRate;
		}
	}
	
	public bool CheckRequires ()
	{
		if (m_Collection == null || m_Collection.m_Manager == null || 
			m_Collection.m_Manager.m_Owner == null)
			return false;

		if (m_FinalRate <= 0)
			return false;

		if (!m_Collection.m_Manager.m_SkillManager.CanUseSkill (m_SkillName))
						return false;

		// An action with no requirements passes as soon as the owner, weight and skill checks
		// hold.
		if (m_Requires == null || m_Requires.Length < 1)
			return true;

		foreach (NUnitAIActionRequire Require in m_Requires)
		{
			if (Require != null && Require.CheckRequire() == false)
				return false;
		}
		return true;
	}
	
	public virtual void DoAction()
	{
		if (m_Collection != null && 
			   m_Collection.m_Manager != null && 
			   m_Collection.m_Manager.m_Owner != null)
		{
			// While the owner carries a slower-type buff the skill is not fired, yet the
			// collection still counts this action as the chosen one.
			bool hasSlower = 
				m_Collection.m_Manager.m_Owner.BuffManager.HasBuffOfType(NBufferType.slower);
			if(!hasSlower)
				m_Collection.m_Manager.m_SkillManager.UseSkill(m_SkillName);
		}
	}
	
	public virtual void BreakAction()
	{
		if (m_Collection != null && 
			   m_Collection.m_Manager != null && 
			   m_Collection.m_Manager.m_Owner != null)
		{
			m_Collection.m_Manager.m_Owner.AM.Stop();
		}
	}
	
	public bool IsFinish()
	{
		if (m_Collection != null && 
			   m_Collection.m_Manager != null && 
			   m_Collection.m_Manager.m_Owner != null)
		{
			// The action is done once its named skill is no longer playing; a missing owner link
			// reports not finished.
			return !(m_Collection.m_Manager.m_SkillManager.IsSkillPlaying(m_SkillName));
		}
		return false;
	}
}
