/*
 * Drives a unit's skill use by phase. Phases are TPAI_DecisionStep components under this object,
 * and each is valid over a range of the owner's HP percent or of seconds since Init. The first
 * valid phase in hierarchy order becomes current. On each phase change a linked-list chain is
 * refilled with that phase's tokens, turned into times on SkillTimer, and FixedUpdate fires the
 * head token once it is due, filling long gaps with rotating normal attacks. Init must run first:
 * until it succeeds, FixedUpdate only disables the component.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

/// <summary>
/// Timed skill entry: in a step's m_Settings m_AbsTime is an offset, and once copied into the
/// controller's chain it becomes a time on SkillTimer.
/// </summary>
[Serializable]
public class TPAI_DecisionChainToken
{
    public float m_AbsTime;
    public string m_SkillName = string.Empty;
}

public class TPAI_DecisionStep : MonoBehaviour
{
    public string[] m_SuperviseAction;
    public List<TPAI_DecisionChainToken> m_Settings;
    public NAType m_SwitchStepAction;
    public KeyValueType m_Type = KeyValueType.HPPercent;
    public float m_KeyValueMin;
    public float m_KeyValueMax = 1f;

    /// <summary>
    /// Half-open range: a value equal to m_KeyValueMax fails, except full health on an HP step
    /// whose upper bound is at least 1, so adjacent steps sharing a bound never both match.
    /// </summary>
    public bool CanDo(float _Value)
    {
        return _Value >= m_KeyValueMin && (_Value < m_KeyValueMax
            || (m_Type == KeyValueType.HPPercent && _Value == m_KeyValueMax && m_KeyValueMax >= 1f));
    }

    public int GetTokenCount()
    {
        return m_Settings.Count;
    }
    public enum KeyValueType
    {
        HPPercent = 0,
        Time
    }
}

public class TPAI_DecisionControlor : MonoBehaviour
{
    /// <summary>
    /// Skills cast in turn when no chain token is close, with the index wrapping back to 0.
    /// </summary>
    public string[] m_NormalAttack;
    public int m_NormalAttackIndex;
    public float m_NormalAttackActionDuration = 5;
    /// <summary>
    /// A normal attack is only tried when the next chain token is more than this many seconds away.
    /// </summary>
    public float m_NormalAttackCheckWindow = 3;

    public delegate void DecisionMSG();
    private string m_LastSkill = string.Empty;
    private List<TPAI_DecisionStep> m_DecisionSteps;
    public TPAI_DecisionStep m_CurrentStep;
    private LinkedList<TPAI_DecisionChainToken> m_Chain;
    private NAType m_LastAction;
    public DecisionMSG m_OnChangeStep;
    private float m_StartTime;
    private float m_LastNormalAttackTime;
    private NUnit m_Owner;
    private bool m_Init;
    /// <summary>
    /// Chain token times and Time-type step ranges are measured on this clock. It follows
    /// Time.time, so it keeps running while the controller is paused or the owner is dead.
    /// </summary>
    public float SkillTimer
    {
        get
        {
            return Time.time - m_StartTime;
        }
    }

    /// <summary>
    /// If no owner is found, this returns before m_Init is set, so the next FixedUpdate disables
    /// the component.
    /// </summary>
    public void Init(NUnit _Owner)
    {
        m_StartTime = Time.time;
        if (_Owner == null)
        {
            m_Owner = transform.GetComponentInParent<NUnit>();
        }
        else
            m_Owner = _Owner;

        if (m_Owner == null)
            return;

        m_DecisionSteps = new List<TPAI_DecisionStep>();
        // Collects steps in hierarchy order, including any on this GameObject, and that order
        // decides which of several valid steps wins.
        GetComponentsInChildren<TPAI_DecisionStep>(m_DecisionSteps);
        m_CurrentStep = GetAStep();
        if (m_CurrentStep != null)
            OnChangeStep();
        m_Init = true;
        this.enabled = true;
    }

    /// <summary>
    /// Disabling stops FixedUpdate but not SkillTimer, so tokens that fall due during a pause are
    /// tried right after Resume.
    /// </summary>
    public void Pause()
    {
        this.enabled = false;
    }

    public void Resume()
    {
        this.enabled = true;
    }

    /// <summary>
    /// The current step has just failed with the same value GetAStep uses, so GetAStep returns
    /// another step or null. With null, OnChangeStep does nothing and FixedUpdate skips the chain
    /// until some step matches again.
    /// </summary>
    private void CheckStep()
    {

        if (m_CurrentStep == null)
        {
            m_CurrentStep = GetAStep();
            if (m_CurrentStep == null)
                return;
            OnChangeStep();
        }

        if (m_CurrentStep.m_Type == TPAI_DecisionStep.KeyValueType.Time)
        {
            if (!m_CurrentStep.CanDo(SkillTimer))
            {
                m_CurrentStep = GetAStep();
                OnChangeStep();
            }
        }
        else if (m_Owner != null && m_Owner.Attribute != null)
        {
            if (!m_CurrentStep.CanDo(m_Owner.Attribute.Percent))
            {
                m_CurrentStep = GetAStep();
                OnChangeStep();
            }
        }
    }

    /// <summary>
    /// HP counts as 0 when the owner has no attributes. Example: with steps HP 0.5–1 and then HP
    /// 0–0.5, an HP of 0.7 selects the first.
    /// </summary>
    private TPAI_DecisionStep GetAStep()
    {
        float _CurrentTimer = SkillTimer;
        float _CurrentHp = 0;
        if (m_Owner != null && m_Owner.Attribute != null)
        {
            _CurrentHp = m_Owner.Attribute.Percent;
        }
        foreach (TPAI_DecisionStep _Step in m_DecisionSteps)
        {
            if (_Step == null)
                continue;
            if (_Step.m_Type == TPAI_DecisionStep.KeyValueType.Time)
            {
                if (_Step.CanDo(_CurrentTimer))
                {
                    return _Step;
                }
            }
            else
            {
                if (_Step.CanDo(_CurrentHp))
                {
                    return _Step;
                }
            }
        }
        return null;
    }

    private void OnChangeStep()
    {
        if (m_CurrentStep == null)
            return;

        if (m_Chain == null)
            m_Chain = new LinkedList<TPAI_DecisionChainToken>();

        m_Chain.Clear();

        AddNewTokens(m_CurrentStep.m_Settings);


        NFrame.MessagePool.Add((int)MSG.POSTRESURRECT, m_Owner.NID, "NO_ALL", 0);
        if (m_Owner != null && m_Owner.AM != null && m_CurrentStep != null && m_CurrentStep.m_SwitchStepAction != NAType.NT_None)
        {
            NFrame.MessagePool.Add((int)MSG.AI_STEP_FORCENORMAL, m_Owner.NID, "NO_ALL", 0);
            NFrame.MessagePool.Add((int)MSG.HITPORT, m_Owner.NID, "NO_ALL", HITTYPE.SWITCHSTEP);
            m_Owner.AM.Play(m_CurrentStep.m_SwitchStepAction);
            StartCoroutine(SuperviseSwitchingAction(m_CurrentStep.m_SwitchStepAction));
        }
    }

    /// <summary>
    /// Waits at least 1 second, polls once a second until the switch action stops playing, then
    /// waits 0.5 seconds more. It then sends the end messages that pair with those sent in
    /// OnChangeStep.
    /// </summary>
    private IEnumerator SuperviseSwitchingAction(NAType _Type)
    {
        yield return new WaitForSeconds(1f);
        while (m_Owner.AM.IsPlaying(_Type))
        {
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForSeconds(0.5f);
        NFrame.MessagePool.Add((int)MSG.AI_STEP_FORCENORMAL_END, m_Owner.NID, "NO_ALL", 0);
        NFrame.MessagePool.Add((int)MSG.HITPORT, m_Owner.NID, "NO_ALL", HITTYPE.SWITCHSTEPEND);
    }

    private void ChackAndActiveChain()
    {
        if (m_CurrentStep == null)
            return;
        if (m_Chain == null)
            m_Chain = new LinkedList<TPAI_DecisionChainToken>();

        // Refills while fewer than 1.5 batches are queued. Example with 4 tokens: entering the
        // step queues 4 and the next tick adds 4 more (8). After three of them fire (5 left),
        // another 4 are appended after the last one.
        if (m_CurrentStep != null && m_Chain.Count < m_CurrentStep.GetTokenCount() * 1.5f)
        {
            AddNewTokens(m_CurrentStep.m_Settings);
        }

        if (m_Chain.Count == 0)
            return;

        TPAI_DecisionChainToken _FirstToken = m_Chain.First.Value;
        float _NextTokenAbsTime = _FirstToken.m_AbsTime - SkillTimer;
        // A due token fires only if its skill can be used. Otherwise it stays at the head and is
        // retried each tick, holding back every later token.
        if (_NextTokenAbsTime < 0.01f)
        {
            if (m_Owner.m_SkillManager.CanUseSkill(_FirstToken.m_SkillName))
            {
                m_Owner.m_SkillManager.UseSkill(_FirstToken.m_SkillName);
                m_LastSkill = _FirstToken.m_SkillName;
                m_Chain.RemoveFirst();
            }
        }
        else
        {
            if (m_NormalAttack != null && m_NormalAttack.Length > 0)
            {
                // m_LastNormalAttackTime starts at 0, so the first normal attack waits until
                // Time.time passes the duration. When the skill cannot be used, the index does not
                // advance.
                if (_NextTokenAbsTime > m_NormalAttackCheckWindow
                   && Time.time - m_LastNormalAttackTime > m_NormalAttackActionDuration
                   && m_Owner.m_SkillManager.CanUseSkill(m_NormalAttack[m_NormalAttackIndex]))
                {
                    m_Owner.m_SkillManager.UseSkill(m_NormalAttack[m_NormalAttackIndex]);
                    m_LastNormalAttackTime = Time.time;
                    m_NormalAttackIndex++;
                    if (m_NormalAttackIndex >= m_NormalAttack.Length)
                    {
                        m_NormalAttackIndex = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every token in one batch is added to the same base: the later of now and the last queued
    /// time. Offsets therefore count from the batch start, not from each other. Example: offsets 1,
    /// 3 and 5 with the last token at 12 and SkillTimer at 10 give 13, 15 and 17.
    /// </summary>
    private void AddNewTokens(List<TPAI_DecisionChainToken> _Tokens)
    {
        float _NowLast = SkillTimer;
        if (m_Chain != null && m_Chain.Count > 0)
        {
            TPAI_DecisionChainToken _LastToken = m_Chain.Last.Value;
            if (_LastToken.m_AbsTime > _NowLast)
            {
                _NowLast = _LastToken.m_AbsTime;
            }
        }

        foreach (TPAI_DecisionChainToken _token in _Tokens)
        {
            if (_token == null)
                continue;

            TPAI_DecisionChainToken _NewToken = new TPAI_DecisionChainToken();
            _NewToken.m_AbsTime = _NowLast + _token.m_AbsTime;
            _NewToken.m_SkillName = _token.m_SkillName;
            m_Chain.AddLast(_NewToken);
        }
    }


    void FixedUpdate()
    {

        if (!m_Init)
        {
            this.enabled = false;
            return;
        }

        if (m_Owner.UnitLifeState() == NCLifeState.lsDead)
            return;

        CheckStep();

        if (m_CurrentStep == null)
            return;

        ChackAndActiveChain();
    }

    protected void RequestFightBegin()
    {
        Init(m_Owner);
    }


    public float GetFirstExcuteTime(NAType _Type)
    {
        return -1f;
    }


    /// <summary>
    /// Returns the SkillTimer time of the first token in chain order with that skill name, or -1
    /// when none is queued.
    /// </summary>
    public float GetFirstExcuteTime(string _SN)
    {
        if (m_Chain == null || m_Chain.Count < 1)
            return -1;
        float _RetV = -1;
        foreach (TPAI_DecisionChainToken _token in m_Chain)
        {
            if (_token != null && _token.m_SkillName == _SN)
            {
                _RetV = _token.m_AbsTime;
                break;
            }
        }

        return _RetV;
    }
}
