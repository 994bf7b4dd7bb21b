/*
 * Keeps the AI's current focus, a point with a kind, and chooses it on demand. SelectFocus sends
 * team pickers above 2000 to the unit's NUnitAITargetSelector. All other pickers go to a child
 * picker found by picker × 1000 + type in a table built in Awake, so Awake must run first. The
 * target object and its first IMountOwner component are cached for mount lookups, and Foucs moves
 * the point onto the target whenever the kind is Target.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Result of a focus choice. The centre, both parameters and the display time are what AddDBMData
/// receives.
/// </summary>
[Serializable]
public class TPAI_Focus
{
    //种类
    public enum FocusSellector
    {
        None = 0,
        /// <summary>
        /// Lookup keys are the picker value times 1000 plus the FocusType value, so pickers with
        /// neighbouring values never share a key.
        /// </summary>
        RandomPoint = 0x0000003E8,
        RandomTarget = 0x0000003E9,
        RandomAngle = 0x0000003EA,
        Boss = 0x0000003EB,
        Forward = 0x0000003EC,
        Unit = 0x0000003ED,
        /// <summary>
        /// SelectFocus passes a team picker's value minus 2000 to the target selector:
        /// Team_NearestEmeny 2101 gives 101 and Team_Hatest 2005 gives 5.
        /// </summary>
        Team_Selector = 2000,
        Team = Team_Selector,
        Team_Hatest = 2005,
        Team_Friendest,
        Team_RandomFriend,
        Team_RandomEmeny,
        Team_NearestEmeny = 2101,
        Team_FarestEmeny,
        Team_NearestFriend = Team_FarestEmeny + 1,
        Team_FarestFriend,
        Team_WeakestEmeny = 2201,
        Team_WeakestFriend = Team_WeakestEmeny + 1,
    }

    public enum FocusType
    {
        None, //无焦点,焦点为0

        Y, //XZ轴
        Z,
        ZEx,
        X,
        Target = 99,
        Self = 100,
        Unit = 101,
    }

    public FocusSellector m_Sellector = FocusSellector.None;
    //选择
    public FocusType m_Type = FocusType.None;
    //焦点
    public Vector3 m_FocusCneter = Vector3.zero;

    public float m_Param1 = 0;
    public float m_Param2 = 0;

    public float m_ShowDuration = 1;

    public TPAI_Focus()
    {
        m_Sellector = FocusSellector.None;
        m_Type = FocusType.None;
        m_FocusCneter = Vector3.zero;
        m_Param1 = 0;
        m_Param2 = 0;
        m_ShowDuration = 1;
    }

    /// <summary>
    /// Copies every field, so the existing focus object is kept and only its values change.
    /// </summary>
    public void Clone(TPAI_Focus _Focus)
    {
        m_Sellector = _Focus.m_Sellector;
        m_Type = _Focus.m_Type;
        m_FocusCneter = _Focus.m_FocusCneter;
        m_Param1 = _Focus.m_Param1;
        m_Param2 = _Focus.m_Param2;
        m_ShowDuration = _Focus.m_ShowDuration;
    }

    public void Clear()
    {

        m_Sellector = FocusSellector.None;
        m_Type = FocusType.None;
        m_FocusCneter = Vector3.zero;
        m_Param1 = 0;
        m_Param2 = 0;
        m_ShowDuration = 1;
    }
}

[Serializable]
public class TPAI_FocusSetting
{
    public TPAI_Focus.FocusSellector m_Sellector;
    public TPAI_Focus.FocusType m_Type = TPAI_Focus.FocusType.None;
    public float m_Param1 = 0;
    public float m_Param2 = 0;
    public float m_ShowDuration = 1;
}

public class TPAI_FocusControlor : MonoBehaviour
{
    /// <summary>
    /// When true, picker-chosen focuses other than None and Target are reported to the battle
    /// manager.
    /// </summary>
    public bool SendDBMWaring = false;
    private TPAI_Focus CurrentFocus;
    private Dictionary<int, TPAI_BaseFocusSellector> m_Sellectors;

    private TP_RaidBattle_BattleManager m_BattleManager;
    /// <summary>
    /// Fetches Instance lazily, and fetches it again on each read while it is still null.
    /// </summary>
    public TP_RaidBattle_BattleManager BattleManager
    {
        get
        {
            if (m_BattleManager == null)
                m_BattleManager = TP_RaidBattle_BattleManager.Instance;
            return m_BattleManager;
        }
    }

    [SerializeField]
    protected GameObject mTarget = null;
    private SELSATIX.U3D.IMountOwner mTargetMont = null;
    public NUnitAITargetSelector m_AITargetSelector = null;
    public GameObject Target{
		get{
			return mTarget;
		}
		// Assigning the same object is ignored. Otherwise the first IMountOwner among the new
		// target's components is cached for GetTargetMount.
		set{
			if(value == mTarget){
				return;
			}
			mTarget = value;
			
			List<Component> _Coms = new List<Component>();
			mTarget.GetComponents<Component>(_Coms);
			if(_Coms.Count > 0)
			{
				foreach(Component _Com in _Coms)
				{
					if(_Com != null && _Com is SELSATIX.U3D.IMountOwner)
					{
						mTargetMont = _Com as SELSATIX.U3D.IMountOwner;
						break;
					}
				}
			}
		}
	}

    /// <summary>
    /// Searches the target's components for an IMountOwner when none is cached, and returns null
    /// when there is no target or no mount owner.
    /// </summary>
    public Transform GetTargetMount(string _MontName){

        if(Target == null)
            return null;
        if(mTargetMont == null){
            List<Component> _Coms = new List<Component>();
            Target.GetComponents<Component>(_Coms);
            if(_Coms.Count > 0)
            {
                foreach(Component _Com in _Coms)
                {
                    if(_Com != null && _Com is SELSATIX.U3D.IMountOwner)
                    {
                        mTargetMont = _Com as SELSATIX.U3D.IMountOwner;
                        break;
                    }
                }
            }
        }

        if(mTargetMont != null){
            return mTargetMont.GetMount(_MontName);
        }
        return null;
    }

	public TPAI_Focus Foucs
    {
        get
        {
			// For Target focuses the centre is overwritten with the target's current position on
			// each read, so callers see a moving point. Other kinds keep their stored point.
			if (CurrentFocus != null && CurrentFocus.m_Type == TPAI_Focus.FocusType.Target && mTarget != null)
				CurrentFocus.m_FocusCneter = mTarget.transform.position;
            return CurrentFocus; 
        }
    }

    public void Awake()
    {
        // Pickers with a None picker or a None type are left out, and for a repeated Id only the
        // first one is kept.
        TPAI_BaseFocusSellector[] _Sellectors = GetComponentsInChildren<TPAI_BaseFocusSellector>();
        m_Sellectors = new Dictionary<int, TPAI_BaseFocusSellector>();
        if (_Sellectors != null && _Sellectors.Length > 0)
        {
            foreach (TPAI_BaseFocusSellector _Sellector in _Sellectors)
            {
                if (_Sellector == null)
                    continue;
                if (_Sellector.m_Sellector == TPAI_Focus.FocusSellector.None)
                    continue;
                if (_Sellector.m_Type == TPAI_Focus.FocusType.None)
                    continue;
                if (m_Sellectors.ContainsKey(_Sellector.Id))
                    continue;
                m_Sellectors.Add(_Sellector.Id, _Sellector);
            }
        }

		if(mTarget != null){
			Target = mTarget;
		}

        if(m_AITargetSelector == null && transform.parent != null){
            m_AITargetSelector = transform.parent.GetComponentInChildren<NUnitAITargetSelector>();
        }

        CurrentFocus = new TPAI_Focus();
    }

    public void SelectFocus(TPAI_FocusSetting _Setting)
    {
        if(CurrentFocus == null){
            CurrentFocus = new TPAI_Focus();
        }

        // Only values strictly above 2000 take this branch, so Team_Selector itself falls through
        // to the picker table.
        if ((int)_Setting.m_Sellector > (int)TPAI_Focus.FocusSellector.Team_Selector){
            if(m_AITargetSelector != null){
				// The kind becomes Target even when no unit comes back, and the other fields keep
				// their earlier values. The centre then follows whichever target was set before.
				CurrentFocus.m_Type = TPAI_Focus.FocusType.Target;
                NUnit _Target = m_AITargetSelector.Target((int)_Setting.m_Sellector - (int)TPAI_Focus.FocusSellector.Team_Selector);
                if(_Target != null){
                    mTargetMont = _Target as SELSATIX.U3D.IMountOwner;
					Target = _Target.gameObject;
                }
            }
        }else{
            TPAI_BaseFocusSellector _Sellector = null;
            // Must match TPAI_BaseFocusSellector.Id, which is picker times 1000 plus type.
            int _ID = (int)_Setting.m_Sellector * 1000 + (int)_Setting.m_Type;
            if (m_Sellectors != null && m_Sellectors.TryGetValue(_ID, out _Sellector))
            {
                // Example: RandomAngle (1002) with type Y (1) looks up key 1002001, and an unknown
                // key resets the focus to its defaults.
                CurrentFocus.Clone(_Sellector.GetFocus(_Setting));
            }
            else
            {
               CurrentFocus.Clear();
            }
            
            if(SendDBMWaring && TP_RaidBattle_BattleManager.Instance != null && CurrentFocus != null && CurrentFocus.m_Type != TPAI_Focus.FocusType.None && CurrentFocus.m_Type != TPAI_Focus.FocusType.Target)
                TP_RaidBattle_BattleManager.Instance.AddDBMData((int)CurrentFocus.m_Type,CurrentFocus.m_FocusCneter,CurrentFocus.m_Param1,CurrentFocus.m_Param2,CurrentFocus.m_ShowDuration);
        }
       
        
    }
}
