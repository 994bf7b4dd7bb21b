/*
 * Tips window that holds a boss skill tips panel and an order tips panel. It listens for the
 * cooldown-token click message and forwards boss tip requests to the boss tips panel, which builds
 * the tip entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class TPIWin_GroupTips : TPIWindow {

    public TPI_BossSkillTips BossTips;
    public TPI_OrderTips OrderTips;
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case NMessageDefine.MID_WIN_CD_TOKEN_CLICKEVENT:
                    // _L selects the token kind. For 0 the payload is cast to TPI_BossSkillToken,
                    // so a payload of any other type throws an InvalidCastException.
                    switch (_L)
                    {
                        case 0:
                            TPI_BossSkillToken useToken = (TPI_BossSkillToken)_Data;
                            break;
                        case 1:
                            break;
                    }

                    break;
            }
            return true;
        }
        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        // This registration is what lets the click message reach HandleMessage.
        _ListOfID.Add(NMessageDefine.MID_WIN_CD_TOKEN_CLICKEVENT);


    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    protected override void Awake()
    {
        base.Awake();
    }
    public void CreatBossTips(TPI_BossSkillToken SkilIocn,string Description )
    {
        // CreatBossTips does nothing when no boss tips panel is assigned.
        if(BossTips != null)
        {
            BossTips.CreatTipsPlane(SkilIocn, Description);
        }
    }
}
