/*
 * Runs the raid team window. Awake gathers the member slots and hides them until SetTeamNodeOwner
 * binds a unit to a 1-based slot. OpenRaidBattlePVPState stores the boss unit. Each TeamDeatRecord
 * from a slot creates a death entry showing the icon of the boss skill that killed the member, and
 * hands it to teamDeadShow for stacking. The boss must be stored before any death record, because
 * GetAction reads its actions.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

/// <summary>
/// 队伍状态窗口组件	
/// </summary>
public class TPWin_TeamState : TPIWindow
{
	private TPI_TeamNode[] Nodes;
    protected List<TPI_TeamDeadInfo> teamDeadInfos;
    public TPI_TeamDeadInfo deadInfoPre;
    public TPI_TeamDeadShow teamDeadShow;
    private NUnit bossUnit;
    public TPI_TeamDpsMessage Message;

    /// <summary>
    /// Counts the stored death entries. When the list is empty, it is also reset to null, which
    /// AddTeamDeadInfo handles by creating a new one.
    /// </summary>
    public int DeadCount
    {
        get
        {
            if (teamDeadInfos == null)
                return 0;
            int c = teamDeadInfos.Count;
            if (c == 0)
            {
                teamDeadInfos.Clear();
                teamDeadInfos = null;
            }
            return c;
        }
    }

	protected int Count
    {
		get
        {
			if (Nodes == null)
				return 0;
			return Nodes.Length;
		}
	}

	protected override void Awake()
    {
        base.Awake();
        // Passing true includes inactive children. The hierarchy order fixes which slot matches
        // index 1, 2 and so on.
        Nodes = transform.GetComponentsInChildren<TPI_TeamNode>(true);
        for (int i = 0; i<Nodes.Length; i++)
        {
            Nodes[i].gameObject.SetActive(false);
        }

        Message = GetComponentInChildren<TPI_TeamDpsMessage>();
	}

	protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add((int)TheGameMessageID.SetTeamNodeOwner);
        _ListOfID.Add((int)TheGameMessageID.TeamDeatRecord);
        _ListOfID.Add((int)TheGameMessageID.OpenRaidBattlePVPState);
        _ListOfID.Add((int)TheGameMessageID.ERF_GroupTeamDps);

    }


    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Only IDs added in InterestAdd are subscribed. SetTeamNodeState and SetTeamNodeVS have
        // cases here but are not added there.
        if (!base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
            return false;
        switch (_MessageID)
        {
            case (int)TheGameMessageID.SetTeamNodeOwner:
                // _Data must be an NUnit for this cast to succeed.
                SetTeamNodeOwner(_L, (NUnit)_Data);
                break;
            case (int)TheGameMessageID.SetTeamNodeState:
                SetTeamNodeState(_L, _H);
                break;
            case (int)TheGameMessageID.TeamDeatRecord:
                AddTeamDeadInfo((NUnit)_Data);
                break;

            case (int)TheGameMessageID.SetTeamNodeVS:
                break;

            case (int)TheGameMessageID.OpenRaidBattlePVPState:
                // This is the unit that GetAction later uses to look up skill icons.
                bossUnit = (NUnit)_Data;
                break;

            case (int)TheGameMessageID.ERF_GroupTeamDps:
                 
                break;
        }
        return true;
    }


    /// <summary>
    /// 加入队伍成员
    /// </summary>
    /// <param name="_index">1-5</param>
    /// <param name="_ob">Nunit信息</param>
    private void SetTeamNodeOwner(int _index, NUnit _ob)
    {
        // Slots are 1-based. With five nodes, indexes 1 to 5 map to array positions 0 to 4, and 0
        // or 6 are ignored.
        if (_index < 1 || _index >= Count + 1)
            return;
        _index--;
        if (Nodes[_index] != null)
        {
            Nodes[_index].Init(_ob);
        }
    }

    /// <summary>
    /// 0 满血  1 危险 2 濒死
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="_state"></param>
    private void SetTeamNodeState(int _index, int _state)
    {
        if (_index < 1 || _index >= Count + 1)
        {
            return;
        }
        _index--;
        Nodes[_index].State = _state;
    }

    /// <summary>
    /// 增加死亡信息
    /// </summary>
    /// <param name="owner"></param>
    private void AddTeamDeadInfo( NUnit owner)
    {
        // The record that killed this member is looked up by the unit's name.
        TP_RaidBattle_DataCollector.BattleRecord br =  TP_RaidBattle_DataCollector.GetDeadlyRecord(owner.m_UnitName);
        if (teamDeadInfos == null)
            teamDeadInfos = new List<TPI_TeamDeadInfo>();

        TPI_TeamDeadInfo obj = (TPI_TeamDeadInfo)Instantiate(deadInfoPre);
        // The entry starts at the show's local origin with unit scale. AddObj below then moves it
        // into its stacked position.
        obj.transform.SetParent( teamDeadShow.transform  );
        obj.gameObject.transform.localScale = Vector3.one;
        obj.gameObject.transform.localRotation = Quaternion.identity;
        obj.gameObject.transform.localPosition = Vector3.zero;
        obj.teamState = this;
        obj.gameObject.SetActive(true);
        obj.InitInfo(br, GetAction(br), owner.m_Image   , teamDeadShow);
        // Kept here for DeadCount, separately from the show's own list.
        teamDeadInfos.Add(obj);

        if (teamDeadShow == null)
            return;

        teamDeadShow.AddObj(obj.gameObject);
    }

    Sprite GetAction(TP_RaidBattle_DataCollector.BattleRecord br)
    {
        // Uses the boss's action that matches the record's damage type. When that action has no
        // info, no icon is returned.
        NAction na = bossUnit.AM.GetActionByType(br.m_DamageType);
        if (na.m_ActoinInfo != null)
            return na.m_ActoinInfo.ActionIcon;
        else
            return null;
    }


}
