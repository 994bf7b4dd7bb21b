/*
 * Raid-battle command panel with two button groups: team-skill buttons in CloderButtons, one per
 * controlled unit, and group-order buttons in GroupOrderButtons. A team-skill press starts a short
 * public cooldown, turns off canvas raycasts and queues its skill index. Update sends that index
 * after SendMessageDelayTime and turns raycasts back on, so one skill is in flight at a time.
 * Group-order presses post CM_RTS_BATTLE_GROUP_COMMAND at once. Init binds the buttons to the
 * command system that arrives with CM_COMMING_RTS_RAIDBATTLE_RELEASESKILL, and a skill-tips
 * message spawns a tip and starts a timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

/// <summary>
/// 团队指令界面,这里的很多检查都是错误检查，逻辑错误检查
/// </summary>
public class TPIWin_GroupOrder : TPIWindow
{
    /// <summary>
    /// Seconds, in real time, during which further team-skill presses are blocked after one is
    /// accepted.
    /// </summary>
    public float PublicColderTime = 0.2f;
    [SerializeField]
    TPI_ButtonTeamSkillColder[] CloderButtons;

    [SerializeField]
    TP_RaidBattle_CmdSystem Cmd;
    [SerializeField]
    TPI_GroupOrderColder[] GroupOrderButtons;

    protected Sprite TeamLeaderIcon;
    public TPWIN_BattleGroup_ReleaseSkill releaseSkillobj;

    public GameObject OrderShow;

    /// <summary>
    /// Tip timer: a skill-tips message sets it, and Update posts the delete-tips message once
    /// TimeLength seconds have passed.
    /// </summary>
    bool StartTimeCount;
    float StartTime;
    float TimeLength;

    public float SendMessageDelayTime;

    /// <summary>
    /// Holds at most one index in the shown flow, because presses are refused while IsSendMessage
    /// is set.
    /// </summary>
    private Queue<int> SkillQueue = new Queue<int>();
    bool IsPulicColderTime;//公共技能释放间隔
    float ButtonPressTime;

    /// <summary>
    /// True from an accepted team-skill press until Update sends it; while it is set, team-skill
    /// presses are refused and raycasts stay off.
    /// </summary>
    public bool IsSendMessage;
    float SendStartTime;

    protected override void Awake()
    {
        base.Awake();
        // Buttons found here start hidden, and Init shows one for each controlled unit.
        if (CloderButtons == null || CloderButtons.Length < 1)
        {
            CloderButtons = GetComponentsInChildren<TPI_ButtonTeamSkillColder>(true);
            foreach (TPI_ButtonTeamSkillColder tc in CloderButtons)
            {
                tc.gameObject.SetActive(false);
            }
        }
        if (GroupOrderButtons == null || GroupOrderButtons.Length < 1)
        {
            GroupOrderButtons = GetComponentsInChildren<TPI_GroupOrderColder>(true);
        }
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Messages are acted on only when the base handler accepts them, and the method returns
        // false whichever branch ran.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case (int)MESSAGE.CM_COMMING_RTS_RAIDBATTLE_RELEASESKILL:
                    Cmd = (TP_RaidBattle_CmdSystem)_Data;
                    Init();
                    break;

                case (int)MESSAGE.CM_BATTLE_GROUP_SKILL_TIPS:
                    CreatSkillTips(_Data as GameObject, false);

                    // _L carries hundredths of a second, so 250 gives a 2.5-second tip. A _Data
                    // that is not a GameObject spawns nothing, but the timer still starts.
                    TimeLength = (float)_L / 100;
                    StartTime = Time.realtimeSinceStartup;
                    StartTimeCount = true;
                    break;
                case (int)MESSAGE.CM_BATTLE_GROUP_SKILL_TIPS_DELTTIPS:

                    break;
            }
        }

        return false;
    }
    void Update()
    {
        if (StartTimeCount)
        {
            // realtimeSinceStartup keeps counting while Time.timeScale is zero, so these timers
            // run even when the game is paused.
            float CurrentTime = Time.realtimeSinceStartup;

            if (CurrentTime - StartTime >= TimeLength)
            {
                NFrame.MessagePool.Add((int)MESSAGE.CM_BATTLE_GROUP_SKILL_TIPS_DELTTIPS, NID, IDALL, 0, 0, null);
                StartTimeCount = false;
            }
        }

        if(IsPulicColderTime)
        {
            float CurrentTime = Time.realtimeSinceStartup;
            if(CurrentTime-ButtonPressTime>= PublicColderTime)
            {
                ButtonPressTime = Time.realtimeSinceStartup;
                IsPulicColderTime = false;
            }
        }

        if (IsSendMessage)
        {
            float CurrentTime = Time.realtimeSinceStartup;
            if (CurrentTime - SendStartTime >= SendMessageDelayTime)
            {
                SendStartTime = Time.realtimeSinceStartup;
                // Dequeue throws on an empty queue, so IsSendMessage must be set only after an
                // Enqueue, as the press handlers do.
                int SkillIndex = SkillQueue.Dequeue();

                SendMessage(SkillIndex);
                // Clear drops anything else in the queue, so only the first index is sent.
                SkillQueue.Clear();

                IsSendMessage = false;
                WinCanvas.CanvasRayCast = true;
            }
        }
    }



    /// <summary>
    /// Runs on each CM_COMMING_RTS_RAIDBATTLE_RELEASESKILL, after Cmd has been set from the
    /// message.
    /// </summary>
    public void Init()
    {
        if (CloderButtons == null || CloderButtons.Length < 1)
        {
            CloderButtons = GetComponentsInChildren<TPI_ButtonTeamSkillColder>(true);
            foreach (TPI_ButtonTeamSkillColder tc in CloderButtons)
            {
                tc.gameObject.SetActive(false);
            }
        }
        if (Cmd != null && Cmd.CtrlUnits.Length > 0)
        {
            for (int i = 0; i < Cmd.CtrlUnits.Length; i++)
            {
                // Units beyond the button count get no button. With 5 controlled units and 4
                // buttons, unit index 4 is ignored; with 3 units, the fourth button stays hidden.
                if (i < CloderButtons.Length && CloderButtons[i] != null)
                {
                    CloderButtons[i].gameObject.SetActive(true);
                    CloderButtons[i].Init(Cmd.CtrlUnits[i].m_UnitPos.mUnit, Cmd.CtrlUnits[i].m_Skill);
                }

            }
        }
        if (TP_RaidBattle_BattleManager.Instance != null && TP_RaidBattle_BattleManager.Instance.m_CurrentBattle != null)
        {
            TP_RaidBattle_RaidPos[] raidPositionArray = TP_RaidBattle_BattleManager.Instance.m_CurrentBattle.m_RaidPositions;
            foreach (TP_RaidBattle_RaidPos rrp in raidPositionArray)
            {
                // TeamLeaderIcon takes the image of the first raid position whose unit is master.
                // It keeps its previous value when no unit is master, and CreatSkillTips uses it
                // for the icon swap.
                if (rrp.mUnit.isMaster)
                {
                    TeamLeaderIcon = rrp.mUnit.m_Image;
                    break;
                }
            }
        }

    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);

        _ListOfID.Add((int)MESSAGE.CM_COMMING_RTS_RAIDBATTLE_RELEASESKILL);
        _ListOfID.Add((int)MESSAGE.CM_COMMING_RTS_RAIDBATTLE_RELEASESKILL_DONE);
        _ListOfID.Add((int)MESSAGE.CM_BATTLE_GROUP_SKILL_TIPS);
    }

    public void CreatSkillTips(GameObject obj, bool isChangeIcon)
    {
        if (obj != null)
        {
            GameObject g = Instantiate(obj);
            // The tip is parented beside this window, under the same parent. Its local position
            // and scale are then reset, because assigning transform.parent keeps the world
            // position.
            g.transform.parent = this.transform.parent;
            g.transform.localPosition = Vector3.zero;
            g.transform.localScale = Vector3.one;

            if (isChangeIcon)
            {
                // The swap needs a TPWIN_BattleGroup_ReleaseSkill on the spawned object; without
                // one, the prefab's own icon is kept.
                TPWIN_BattleGroup_ReleaseSkill tpwr = g.GetComponent<TPWIN_BattleGroup_ReleaseSkill>();
                if (tpwr != null)
                {
                    tpwr.groupR.Icon.sprite = TeamLeaderIcon;
                }
            }
        }
    }

    /// <summary>
    /// 发送要释放的第几个指令技能
    /// </summary>
    /// <param name="SkillIndex"></param>
    void SendMessage(int SkillIndex)
    {
        // Posts the order with the skill index in the low parameter, then a skill-released notice,
        // both to every receiver.
        NFrame.MessagePool.Add((int)MESSAGE.CM_RTS_BATTLE_GROUP_ORDER, NID, IDALL, SkillIndex, 0, null);
        NFrame.MessagePool.Add((int)MESSAGE.CM_BATTLE_GROUP_SKILL_RELEASED, NID, IDALL, 0, 0, null);

    }



    /// <summary>
    /// Every path after the guard turns off canvas raycasts. The queued send in Update, or the
    /// dead-owner path, turns them back on.
    /// </summary>
    public void OnG_Order01Click(NIButton Button)
    {
        if (IsPulicColderTime||IsSendMessage)
        {
            return;
        }
        if (CloderButtons != null && CloderButtons.Length >= 1)
        {
            // The cooldown and the raycast block start before the dead-owner check, so even a
            // refused press starts the public cooldown.
            IsPulicColderTime = true;
            ButtonPressTime = Time.realtimeSinceStartup;
            WinCanvas.CanvasRayCast = false;
            // When the owner is dead this returns before anything is queued, so raycasts are
            // turned back on here.
            if (CloderButtons[0].OwnerDeaded)
            {
                CloderButtons[0].OwnerDeatTips();
                WinCanvas.CanvasRayCast = true;
                return;
            }
            if (CloderButtons[0].AniNode!=null&&!CloderButtons[0].AniNode.gameObject.activeInHierarchy)
            {
                CloderButtons[0].AniNode.gameObject.SetActive(true);
            }
            // Always true here, because the guard above returned when IsSendMessage was set.
            if (!IsSendMessage)
            {//添加到队列
                SkillQueue.Enqueue(0);
                SendStartTime = Time.realtimeSinceStartup;
                IsSendMessage =true;
            }
            Debug.Log("button1");
        }
    }
    public void OnG_Order02Click(NIButton Button)
    {
        if (IsPulicColderTime || IsSendMessage)
        {
            return;
        }
        if (CloderButtons != null && CloderButtons.Length >= 2)
        {
            IsPulicColderTime = true;
            ButtonPressTime = Time.realtimeSinceStartup;
            WinCanvas.CanvasRayCast = false;
            if (CloderButtons[1].OwnerDeaded)
            {
                CloderButtons[1].OwnerDeatTips();
                WinCanvas.CanvasRayCast = true;
                return;
            }
            if (CloderButtons[1].AniNode != null && !CloderButtons[1].AniNode.gameObject.activeInHierarchy)
            {
                CloderButtons[1].AniNode.gameObject.SetActive(true);
            }
            if (!IsSendMessage)
            {
                SkillQueue.Enqueue(1);
                SendStartTime = Time.realtimeSinceStartup;
                IsSendMessage = true;
            }
            Debug.Log("button2");
        }
    }
    public void OnG_Order03Click(NIButton Button)
    {
        if (IsPulicColderTime || IsSendMessage)
        {
            return;
        }
        // Buttons 3 and 4 have no dead-owner branch, so their skill is queued and raycasts stay
        // off until Update sends it.
        if (CloderButtons != null && CloderButtons.Length >= 3)
        {
            IsPulicColderTime = true;
            ButtonPressTime = Time.realtimeSinceStartup;
            WinCanvas.CanvasRayCast = false;
            if (CloderButtons[2].AniNode != null && !CloderButtons[2].AniNode.gameObject.activeInHierarchy)
            {
                CloderButtons[2].AniNode.gameObject.SetActive(true);
            }
            if (!IsSendMessage)
            {
                SkillQueue.Enqueue(2);
                SendStartTime = Time.realtimeSinceStartup;
                IsSendMessage = true;
            }
            Debug.Log("button3");
        }
    }
    /// <summary>
    /// Button 4 queues its skill like the others.
    /// </summary>
    public void OnG_Order04Click(NIButton Button)
    {
        if (IsPulicColderTime || IsSendMessage)
        {
            return;
        }
        if (CloderButtons != null && CloderButtons.Length >= 4)
        {
            IsPulicColderTime = true;
            ButtonPressTime = Time.realtimeSinceStartup;
            WinCanvas.CanvasRayCast = false;
            if (CloderButtons[3].AniNode != null && !CloderButtons[3].AniNode.gameObject.activeInHierarchy)
            {
                CloderButtons[3].AniNode.gameObject.SetActive(true);
            }
            if (!IsSendMessage)
            {
                SkillQueue.Enqueue(3);
                SendStartTime = Time.realtimeSinceStartup;
                IsSendMessage = true;
            }
            Debug.Log("button4");
        }
    }
    public void OnG_Order05Click(NIButton Button)
    {
        // Group-order buttons ignore the public cooldown and the send queue, so their command goes
        // out immediately.
        if (GroupOrderButtons != null && GroupOrderButtons.Length >= 1)
        {
            // OnUseOrder decides whether the order can be used; when it returns false, a tip is
            // shown and nothing is sent.
            if (!GroupOrderButtons[0].OnUseOrder())
            {
                GroupOrderButtons[0].OwnerDotUseTips();
                return;
            }
            // The order-show tip gets the team leader's icon through the isChangeIcon path.
            CreatSkillTips(this.OrderShow, true);

            NFrame.MessagePool.Add((int)MESSAGE.CM_RTS_BATTLE_GROUP_COMMAND, NID, IDALL, 0, 0, null);
            Debug.Log("button5");
        }
    }
    public void OnG_Order06Click(NIButton Button)
    {
        if (GroupOrderButtons != null && GroupOrderButtons.Length >= 2)
        {
            // Orders 6 to 8 send the command with index 1 to 3 first and then call OnUseOrder,
            // whose result is not checked.
            NFrame.MessagePool.Add((int)MESSAGE.CM_RTS_BATTLE_GROUP_COMMAND, NID, IDALL, 1, 0, null);
            GroupOrderButtons[1].OnUseOrder();
            Debug.Log("button6");
        }
    }
    public void OnG_Order07Click(NIButton Button)
    {
        if (GroupOrderButtons != null && GroupOrderButtons.Length >= 3)
        {
            NFrame.MessagePool.Add((int)MESSAGE.CM_RTS_BATTLE_GROUP_COMMAND, NID, IDALL, 2, 0, null);
            GroupOrderButtons[2].OnUseOrder();
            Debug.Log("button7");
        }
    }
    public void OnG_Order08Click(NIButton Button)
    {
        if (GroupOrderButtons != null && GroupOrderButtons.Length >= 4)
        {
            NFrame.MessagePool.Add((int)MESSAGE.CM_RTS_BATTLE_GROUP_COMMAND, NID, IDALL, 3, 0, null);
            GroupOrderButtons[3].OnUseOrder();
            Debug.Log("button8");
        }
    }





}
