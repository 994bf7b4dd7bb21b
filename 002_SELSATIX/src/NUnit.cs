/*
 * Central unit component that links attribute data, action manager, mount, buff manager, focus
 * controller, skill manager and AI. The Initer coroutine fills each unassigned part from children,
 * adds a buff manager child when none exists, announces boss units, then calls OnNormal. Targeting
 * reads through the focus controller, with fallbacks to the unit's own transform. UnitDead stops
 * buffs and actions, marks the object as deleting, and a coroutine spreads the death to child
 * components over the following frames.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;


// Unit  单位是游戏里活动的对象（瞬间、持久）


[AddComponentMenu("NFrame/NUnit/NUnit")]
public class NUnit : NObject, SELSATIX.U3D.Frame.IInputControlTarget, SELSATIX.U3D.IMountOwner, SELSATIX.U3D.ISpriteOwner
{
    /// <summary>
    /// Melee classes lie below 100 and ranged classes from 100, which GetBCBaseType relies on.
    /// </summary>
    public enum UnitBattleClass
    {
        MeleeType = 0,             // 近战                         0
        Tank = MeleeType + 1,      // 坦克 英雄都属于战士的职业范围 1
        MeleeDPS = MeleeType + 2,  // 近战输出 （刺客）            2


        RangeType = 100,           // 远程                        100
        Healer = RangeType + 1,    // 远程增益（魔法师/牧师）      101
        RangeDPS = RangeType + 2,  // 远程输出                    102
        
    }
    public Transform FollowLook;
    public string m_UnitName;
    public Sprite m_Image;
    public NMount Mount;
    public Transform mDeadEffectTrans;
    public NActionManager AM;
    public TPAttributeData Attribute;
    public NBuffManager BuffManager;
    public NUnitAIManager m_AIManager;  // Only For Monsters !
    public NKManager m_SkillManager;   // Only for Heros
    protected bool InMianCity = false;

    public TPAI_FocusControlor  m_FocusControlor;
    public bool isMaster;
    //Unit Relation Ship
    public NUCamp.CAMPTYPE m_Camp = NUCamp.CAMPTYPE.ciHero;

    public UnitBattleClass BattleClass = UnitBattleClass.Tank;
    public float m_MoveSpeed = 3.0f;    // walk speed
    public int m_UnitTpye;
    public static class UnitTpye
    {
        public const int utHero = 0;    // InitAttribute is passed 1 for monsters, 0 otherwise
    }
    #region Implemented of ISpriteOwner
    public GameObject GetGO()
    {
        return gameObject;
    }

    public GameObject GetSpriteTarget()
    {
        return Target;
    }

    #endregion

    /// <summary>
    /// Falls back to the unit's own transform when there is no NMount or the name is not found.
    /// </summary>
    public Transform GetMount(string _mountname)
    {
        Transform _mnt = transform;
        if (Mount != null)
        {
            _mnt = Mount[_mountname];
            if (_mnt == null)
                _mnt = transform;
        }
        return _mnt;
    }

    /// <summary>
    /// Same fallback for mounts on the current target.
    /// </summary>
    public Transform GetTargetMount(string _MontName)
    {
        if (m_FocusControlor == null)
            return transform;
        Transform t = m_FocusControlor.GetTargetMount(_MontName);
        if (t == null)
            return transform;
        return t;
    }
    #region DeadEffect

    public float mDelayTimeByBattleEnd = 1.5f;
    /// <summary>
    /// Calls close on every DeadEffect of mDeadEffectTrans, which disables its dissolve and resets
    /// it to its start value; nothing happens without that transform.
    /// </summary>
    public void DeadEffectEnabled()
    {
        if (mDeadEffectTrans == null)
        {
            return;
        }
        DeadEffect[] deadEffects = mDeadEffectTrans.GetComponents<DeadEffect>();
        if (deadEffects == null)
        {
            return;
        }
        for (int i = 0; i < deadEffects.Length; i++)
        {
            deadEffects[i].close();
        }
    }

    #endregion
    /// <summary>
    /// Reads the symbol of the first NBAliving on this object; null when there is none.
    /// </summary>
    public string GetUnitSymbol()
    {
        NBAliving[] _BNs = transform.GetComponents<NBAliving>();
        if (_BNs != null && _BNs.Length > 0)
        {
            return _BNs[0].UnitSymbol;
        }
        return null;
    }
    public NATranser Transer
    {
        get
        {
            if (AM != null)
            {
                return AM.Transer;
            }
            return null;
        }
    }

    protected override void Start()
    {
        base.Start();
        // A unit without a name takes its NID.
        if (string.IsNullOrEmpty(m_UnitName))
            m_UnitName = NID;
    }
    protected override IEnumerator Initer()
    {
        OnInit();

        // Each part is searched in children only when it was not assigned, so inspector
        // assignments win.
        if (Attribute == null)
            Attribute = GetComponentInChildren<TPAttributeData>();
        
        if (Mount == null)
            Mount = GetComponentInChildren<NMount>();

        if (AM == null)
            AM = GetComponentInChildren<NActionManager>();

        if (m_FocusControlor == null) m_FocusControlor = GetComponentInChildren<TPAI_FocusControlor>();

        if (BuffManager == null)
        {
            BuffManager = GetComponentInChildren<NBuffManager>();
            if (BuffManager == null)
            {
                // 若无加一个动态的
                GameObject NewBuffManager = new GameObject("BuffManager");
                NewBuffManager.transform.SetParent(transform);
                NewBuffManager.transform.localPosition = Vector3.zero;
                NewBuffManager.transform.localRotation = Quaternion.identity;
                NewBuffManager.transform.localScale = Vector3.one;
                BuffManager = NewBuffManager.AddComponent<NBuffManager>();
                // Waits a frame after adding the component before looking up the remaining parts.
                yield return null;
            }
        }
        if (m_SkillManager == null) m_SkillManager = GetComponentInChildren<NKManager>();

        // Finding TPBossUnitDeadData among children marks this as a boss unit, which is announced
        // to all receivers.
        TPBossUnitDeadData _DeadData = GetComponentInChildren<TPBossUnitDeadData>();
        if (_DeadData != null)
            NFrame.AddMessage(11201, "BossUnit", IDALL, 0, 0, this);

        yield return null;
        OnNormal();
    }

    /// <summary>
    /// Stores the unit type, then hands c_data to InitCProps and i_data to InitIProps; when no
    /// TPAttributeData is assigned or found in children, only the type is kept.
    /// </summary>
    public void InitAttribute(string c_data, string i_data,int UnitTpye){
        m_UnitTpye = UnitTpye;
		if (Attribute == null)
			Attribute = GetComponentInChildren<TPAttributeData> ();

		if (Attribute != null) {
			Attribute.InitCProps (c_data);
	        Attribute.InitIProps (i_data);
		}
       
    }

	/// <summary>
	/// Integer division drops the last two digits: Healer 101 gives 100, RangeType, and MeleeDPS 2
	/// gives 0, MeleeType.
	/// </summary>
	public static int GetBCBaseType(UnitBattleClass _BC)
	{
        return ((int)_BC) / 100   * 100;
	}
    #region 目标
    
    /// <summary>
    /// Target lives on the focus controller; without one it reads null and assignments are ignored.
    /// </summary>
    public GameObject Target
    {
        get 
        {
            if (m_FocusControlor != null)
                return m_FocusControlor.Target;
            return null;
        }
        set
        {
            if (m_FocusControlor != null)
                m_FocusControlor.Target = value;
        }
    }


    /// <summary> 当前关注点 </summary>
    public Vector3 FocusPoint
    {
        // Prefers the selected focus centre, then the target's position, and finally a point one
        // unit ahead of the unit.
        get
        {
            if (m_FocusControlor == null || m_FocusControlor.Foucs == null)
            {
                if (m_FocusControlor == null || m_FocusControlor.Target == null)
                {
                    return transform.position + transform.forward ;
                }
                return m_FocusControlor.Target.transform.position ;
            }
            return m_FocusControlor.Foucs.m_FocusCneter;
        }
    }

	/// <summary>
	/// After selecting the focus, a boss with SendDBMWaring set reports the action to the raid
	/// battle manager only when the focus is neither the boss itself nor its target.
	/// </summary>
	public void DoFocus(TPAI_FocusSetting _Setting, NAType _ActType){
		if (m_FocusControlor != null) {
			m_FocusControlor.SelectFocus(_Setting );
            if (Attribute != null && Attribute.mIsBoss && m_FocusControlor.SendDBMWaring)
            {
                if (m_FocusControlor.Foucs != null && m_FocusControlor.Foucs.m_Type != TPAI_Focus.FocusType.Self
                    && m_FocusControlor.Foucs.m_Type != TPAI_Focus.FocusType.Target)
                    TP_RaidBattle_BattleManager.Instance.OnBossUseDMBSkill(_ActType);
            }
		}
	}

    public Vector3 GetTargetPos()
    {
        return FocusPoint;
    }
    #endregion 目标

    #region 状态

    /// <summary>
    /// A unit without attribute data counts as dead.
    /// </summary>
    public NCLifeState UnitLifeState()
    {
        if (Attribute == null) return NCLifeState.lsDead;
        return Attribute.LifeState;
    }

    public void UnitDead()
    {
        if (BuffManager != null)
        {
            BuffManager.ClearBuff();
            BuffManager.enabled = false;
        }
        if (AM != null)
        {
            // Plays the dead action when the unit has one, otherwise pauses the action manager.
            if (AM.HasAction(NAType.atDead))
                AM.Play(NAType.atDead);
            else
                AM.Pause();
        }
        m_ObState = NObjectState.niDeleting;
        // Death handling continues in a coroutine over the next frames.
        StartCoroutine(_DeadRun());
    }
    IEnumerator _DeadRun()
    {
        yield return null;

        TPBossUnitDeadData _Data = GetComponentInChildren<TPBossUnitDeadData>();
        if (_Data != null)
        {
            // The boss dead data is detached from the unit before being posted, so it no longer
            // sits under the unit's hierarchy.
            _Data.transform.SetParent(null);
            NFrame.MessagePool.Add(11710, "Unit", IDALL, 0, 0, _Data);
        }
        // Bosses keep their AI running; this check needs Attribute to be set.
        if (!Attribute.mIsBoss && m_AIManager != null)
            m_AIManager.StopAI();
        // Children hear OnOwnerUnitDead first, and a frame later the unit's own components receive
        // OnDead; missing receivers are not an error.
        gameObject.BroadcastMessage("OnOwnerUnitDead", SendMessageOptions.DontRequireReceiver);
        yield return null;
		SendMessage ("OnDead", SendMessageOptions.DontRequireReceiver);
    }
    
    #endregion

    #region 移动

    /// <summary>
    /// Requires AM to be set; plays the move action toward _Pos.
    /// </summary>
    public void MoveTo(Vector3 _Pos)
    {
        AM.Play(NAType.stMoveTo, _Pos);
    }
    #endregion 移动

    #region IInputControlTarget

    public void OnMoveDirectInput(Vector3 _Dir)
    {
        if (AM != null)
        {

        }
    }
    public void OnMoveToPosInput(Vector3 _Pos)
    {
        MoveTo(_Pos);
    }
    public void OnCtrlInput(int _ActionID)
    {

    }

    #endregion 
    /// <summary>
    /// Ready means the object is in its normal state, its action manager is enabled and its skill
    /// manager reports ready; missing managers are not checked.
    /// </summary>
    public bool IsReady()
    {
        if (!IsNormal()) return false;

        if (AM != null && !AM.enabled) return false;
        
        if (m_SkillManager != null && !m_SkillManager.m_IsReady) return false;
 
        return true;
    }
}
