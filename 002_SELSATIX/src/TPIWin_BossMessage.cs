/*
 * Boss status window that stays hidden until a battle starts. It acts on a message only when its
 * base handler accepts it. CM_COMPLETE_LOGIN_PROTOCAL shows the window, takes the boss NUnit from
 * _Data, sets the boss icon and passes the unit to the TPI_BossMessageControl that drives the HP
 * bar. CM_BATTLE_ENDED hides the window again, and InterestAdd registers the three message IDs it
 * handles.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSATIX.U3D.Frame;
using UnityEngine.UI;

public class TPIWin_BossMessage : NIWindow
{

    public NUnit Owner;
    public TPI_BossMessageControl Control;

    public Image BossIcon;


    protected override void Awake()
    {
        base.Awake();
        // Falls back to the first TPI_BossMessageControl on this object or its children when none
        // was assigned, because a battle start calls Init on it.
        if (Control == null)
        {
            Control = GetComponentInChildren<TPI_BossMessageControl>();
        }

    }

    protected override void Start()
    {
        base.Start();
        gameObject.SetActive(false);
    }


    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case (int)MESSAGE.CM_COMPLETE_LOGIN_PROTOCAL: //进入战斗

                    gameObject.SetActive(true);

                    Owner = (NUnit)_Data;

                    NBAliving mBaliving = Owner.GetComponent<NBAliving>();
                    // The icon key comes from the monster dynamic table, indexed by the unit's
                    // NBAliving symbol, and then resolves to a sprite through the atlas.
                    var config = NResourceManager.Instance.MonsterDynamicDic[mBaliving.UnitSymbol].mn_icon;
                    BossIcon.sprite = NAtlasManager.Atlas[config];

                    Control.Init(Owner);
                    break;

                case (int)MESSAGE.CM_BOSS_SKILL:

                    break;


                case (int)MESSAGE.CM_BATTLE_ENDED: //结束战斗

                    gameObject.SetActive(false);

                    break;

            }

            return true;
        }
        return false;
    }



    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);

        _ListOfID.Add((int)MESSAGE.CM_COMPLETE_LOGIN_PROTOCAL);
        _ListOfID.Add((int)MESSAGE.CM_BOSS_SKILL);
        _ListOfID.Add((int)MESSAGE.CM_BATTLE_ENDED);

    }




    public void OnBattleEnd()
    {

    }


    public void OnChangeStep()
    {

    }


    void InitToken()
    {

    }


    public void OnTokenTimeCountOver(TPI_BossSkillIconToken Token)
    {


    }


    public void CreatShowToken(TPI_BossSkillIconToken Token)
    {



    }


}
