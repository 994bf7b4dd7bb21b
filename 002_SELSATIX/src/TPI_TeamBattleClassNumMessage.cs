/*
 * A label showing a running count for one battle class. It adds or subtracts on AddTeamBattleAmont
 * and SubTeamBattleAmont messages, where the low parameter is the class and the high parameter is
 * the amount. TPI_TeamNode sends these with an amount of 1 as members join and die. Start
 * retargets the label to a child Text named "Num" and shows the starting zero.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using UnityEngine.UI;

public class TPI_TeamBattleClassNumMessage : NILabel
{
    public BattleClassTpye CurentBattleClass;
    int BattleClassNum = 0;
    protected override void Start()
    {
        base.Start();

        if (mUIControl != null)
        {
            // If several child Texts are named "Num", the last one found wins. If none is, the
            // original control is kept.
            if (mUIControl.gameObject.name != "Num")
            {
                Text[] TextList = transform.GetComponentsInChildren<Text>();

                foreach (var item in TextList)
                {
                    if (item.gameObject.name == "Num")
                    {
                        mUIControl = item;
                    }
                }
            }
        }

        NText = BattleClassNum.ToString();

    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case (int)TheGameMessageID.AddTeamBattleAmont:
                    // The low parameter carries the class, so only messages for CurentBattleClass
                    // change the count. For example, an add with _H of 1 raises the count from 2
                    // to 3.
                    BattleClassTpye type = (BattleClassTpye)_L;

                    if (CurentBattleClass == type)
                    {
                        BattleClassNum +=_H;
                    }
                    break;

                case (int)TheGameMessageID.SubTeamBattleAmont:
                    type = (BattleClassTpye)_L;

                    if (CurentBattleClass == type)
                    {
                        BattleClassNum -=_H;
                    }
                    break;
            }

            // The label is rewritten for every accepted message, including ones for other classes,
            // which leave the number unchanged.
            NText = BattleClassNum.ToString();

            return true;
        }

        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add((int)TheGameMessageID.AddTeamBattleAmont);
        _ListOfID.Add((int)TheGameMessageID.SubTeamBattleAmont);
    }
}
