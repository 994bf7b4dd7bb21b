/*
 * Shows a hero team's living members and a battle countdown, driven by messages: 11800 carries the
 * team and starts the display, 11801 sets the seconds from _L, and 11802 resets and hides it.
 * While running, Update recounts living members each frame and lowers the timer; when the timer
 * reaches zero, every member's HP is set to 0 and UnitDead is called, followed by the same reset
 * as 11802.
 */
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D;
using System.Collections.Generic;

public class TPIWin_HeroTeamBattleMessage : NIWindow
{
    public Text TeamNum;
    public Text TextTime;

    protected int TeamMaxNum;
    protected NBTeam HeroTeam;
    /// <summary>
    /// Seconds left in the battle; every reset puts it back to 60.
    /// </summary>
    protected float BattleTime = 60;
    private bool isRunning;

    protected override void Start()
    {
        base.Start();
        // Stays hidden until message 11800 arrives.
        this.gameObject.SetActive(false);
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Messages are handled only when the base class accepts them; otherwise false is returned.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case 11801: BattleTime = _L; break;    //<- Server
                case 11800:                              //<- Player_Controller_State_Sleep
                    if (_Data != null)
                    {
                        HeroTeam = (NBTeam)_Data;
                        if (HeroTeam != null && TeamNum != null)
                        {
                            // Team size is fixed here, so later counts show survivors against it,
                            // such as "2/4".
                            TeamMaxNum = HeroTeam.m_Members.Count;
                            TeamNum.text = TeamMaxNum + "/" + TeamMaxNum;
                        }
                        isRunning = true;
                        this.gameObject.SetActive(true);
                    }
                    break;
                case 11802: //<成功及失败
                    BattleTime = 60;
                    HeroTeam = null;

                    isRunning = false;
                    this.gameObject.SetActive(false);
                    break;
            }
            return true;
        }
        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(11801);
        _ListOfID.Add(11800);
        _ListOfID.Add(11802);
    }

    void Update()
    {
        if (!isRunning) return;

        if (TeamNum != null && HeroTeam != null)
        {
            int alivenum = 0;
            foreach (NBTeamMember member in HeroTeam.m_Members)
            {
                if (member.m_Unit.UnitLifeState() != NCLifeState.lsDead)
                {
                    alivenum += 1;
                }
            }
            TeamNum.text = alivenum + "/" + TeamMaxNum.ToString();
        }

        BattleTime -= Time.deltaTime;
        // Shows whole seconds rounded down, so 12.7 displays as 12.
        TextTime.text = "剩余时间：" + Mathf.FloorToInt(BattleTime).ToString();

        if (BattleTime <= 0 && HeroTeam != null)
        {
            #region 逻辑
            foreach (NBTeamMember member in HeroTeam.m_Members)
            {
                member.m_Unit.Attribute.NowHP = 0;
                member.m_Unit.UnitDead();
            }
            #endregion
            BattleTime = 60;
            HeroTeam = null;

            isRunning = false;
            this.gameObject.SetActive(false);
        }
    }
}
