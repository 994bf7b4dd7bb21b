/*
 * Holds the team's member slots, each pairing a unit with its latest move target and a changed
 * flag. Start hands this instance to the team as MemberInfomation. RegisterMember fills free
 * slots. CallMemberMove, driven by NTFormation, records each target and moves a matching marker
 * object created in Awake.
 */
using UnityEngine;


/// <summary>
/// 队员控制类
/// </summary>

public class NTMemberControl : MonoBehaviour {
    [System.Serializable]
    public class MemberShip
    {
        public NUnit Member;
        public bool PosIsChanged;
        public Vector3 Taget;
    }

    /// <summary>
    /// 队伍成员的最大个数
    /// </summary>
    public const int MaxMembers = 5;

    /// <summary>
    /// 队伍成员
    /// </summary>
    public MemberShip[] Members;

    public NTeam Team;

    public NAType ActionTpye;

    private System.Collections.Generic.List<GameObject> TTarget;


    void Awake ()
    {
        if(TTarget == null)
        {
            TTarget = new System.Collections.Generic.List<GameObject>();
        }
        // One marker is created per slot, named Target00 to Target04; each Awake creates a fresh
        // set.
        for (int i = 0 ; i  < MaxMembers ; ++i )
        {
            TTarget.Add(new GameObject("Target0" + i));
        }
    }

    void Start()
    {
        Team = GetComponentInParent<NBattle_Old>().CurrentTeam;
        Team.MemberInfomation = this;
    }

	/// <summary>
	/// 注册队员
	/// </summary>
	/// <param name="PosIndex">队伍位置编号</param>
	/// <param name="_Unit">队员</param>
	/// <returns></returns>
    public bool RegisterMember(int PosIndex , NUnit _Unit)
    {
        // Valid indices are 0 to MaxMembers-1. Members itself is not allocated here and must be at
        // least that long.
        if (PosIndex < 0 || PosIndex >= MaxMembers)
        {
            Debug.LogError("CurrentMemberIndex: erro " + PosIndex);
            return false;
        }
        
        // An occupied slot is rejected with an error rather than overwritten.
        if (Members[PosIndex].Member == null)
        {
            Members[PosIndex].Member = _Unit;
            Members[PosIndex].PosIsChanged = false;
            return true;
        }
        else
        {
            Debug.LogError("CurrentMemberPos: " + PosIndex + " have Register");
        }

        return false;
    }
	


    /// <summary>
    /// 通知成员移动
    /// </summary>
    /// <param name="_Index">成员编号</param>
    /// <param name="_Target">目标位置</param>
    public void CallMemberMove(int _Index , Vector3 _Target)
    {
        //UI测试代码 测试队形的位置
        if (_Index >= 0 && _Index < TTarget.Count)
        {
            TTarget[_Index].transform.position = _Target;
        }

        // The target and changed flag are stored even when no unit is registered at that index; a
        // later RegisterMember resets the flag.
        if (_Index >= 0 && _Index < MaxMembers && this.Members != null)
        {
            if (Members[_Index].Member != null)
            {
                UnitPositioning(Members[_Index].Member, _Target);
            }
            Members[_Index].PosIsChanged = true;
            Members[_Index].Taget = _Target;
            return;
        }
    }

    /// <summary>
    /// 通知成员站位
    /// </summary>
    /// <param name="m_Unit"></param>
    /// <param name="_Pos"></param>
    private void UnitPositioning(NUnit m_Unit, Vector3 _Pos)
    {
        if (m_Unit.AM == null)
        {
            return;
        }
    }
	
	
	
}
