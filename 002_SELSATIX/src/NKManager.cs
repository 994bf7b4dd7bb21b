/*
 * Owns a unit's skills. Awake loads the skill, restraint and state tables, finds the
 * NActionManager, and starts a coroutine that builds one child GameObject with an NKSkill for each
 * name in m_SkillList. UseSkill and CanUseSkill look names up in mSkillDict.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NKManager : NUSub {
	public NActionManager AM;
    public string[] m_SkillList;
    public NKSkillConfig mConfig;
    public NKStateConfig mStateConfig;
    public RestrainConfig mRestrainConfig;
	
    public Dictionary<string, NKSkill> mSkillDict = new Dictionary<string, NKSkill>();

    public bool m_IsReady = false;
	protected override void Awake()
	{
        // Cleared before the skills are built so callers can wait for InitNKSkill to finish.
        m_IsReady = false;
		base.Awake();
        if(mConfig == null)
        {
            mConfig = new NKSkillConfig();
        }
        mConfig.Read();
        LoadSkillList();


        if (mRestrainConfig == null)
        {
            mRestrainConfig = new RestrainConfig();
        }
        mRestrainConfig.Read();

        if(mStateConfig == null)
        {
            mStateConfig = new NKStateConfig();
        }

        if(AM == null)
        {
            // Searches the parent's children, so the manager needs a parent Transform when AM is
            // not assigned.
            AM = transform.parent.GetComponentInChildren<NActionManager>();
        }
        mStateConfig.Read();
	}

    void LoadSkillList()
    {
        StartCoroutine(InitNKSkill());
    }
    IEnumerator InitNKSkill()
    {
        // Names with no entry in the skill table are skipped.
        for (int i = 0; i < m_SkillList.Length; i++)
        {
			NKSkillObject SkillObject = mConfig[m_SkillList[i]];

			if(SkillObject == null)
            continue;

			// One skill is built per frame.
			yield return null;

			GameObject nkSkillGo = new GameObject(SkillObject.SkillSymbol);
			// The parent is set before AddComponent so that NKSkill.Awake, which runs during
			// AddComponent, finds this manager through GetComponentInParent.
			nkSkillGo.transform.parent = this.transform;

			nkSkillGo.transform.localPosition = Vector3.zero;
			nkSkillGo.transform.localRotation = Quaternion.identity;

			NKSkill nkSkill = nkSkillGo.AddComponent<NKSkill>();	

			// A symbol listed twice makes Dictionary.Add throw an ArgumentException.
			mSkillDict.Add(SkillObject.SkillSymbol, nkSkill);

			StartCoroutine(nkSkill.Init(SkillObject));
        }
        // Set once every Init coroutine has started, not finished. NKSkill.Init waits two frames
        // before initializing its parts.
        m_IsReady = true;
    }

    public void UseSkill(string _SkillName)
    {
        if (string.IsNullOrEmpty(_SkillName)) return;
        NKSkill reslut = null;
        if(mSkillDict.TryGetValue(_SkillName, out reslut))
        {
            reslut.Begin();
        }
    }

    public bool CanUseSkill(string _SkillName)
    {
       
        if(string.IsNullOrEmpty(_SkillName)) return false;
        NKSkill reslut = null;
        if (mSkillDict.TryGetValue(_SkillName, out reslut))
        {
            // True only means the name is registered; whether the skill can begin is decided by
            // NKSkill.RequestBegin.
            return true;
        }
        return false;
    }

	public bool IsSkillPlaying(string _SkillName)
	{
		if(string.IsNullOrEmpty(_SkillName)) return false;
		return false;
	}
}
