/*
 * Runs the mercenary skill buttons of a single battle. Awake collects leader and mercenary buttons
 * from the children when none are assigned and hides them. Message 11001 supplies the command
 * system, and Init then shows one mercenary button per control unit and picks the leader icon. A
 * click on buttons 01 to 05 (indices 0 to 4) starts a short shared cooldown, blocks canvas
 * raycasts and queues its index; Update posts message 55001 with that index after
 * SendMessageDelayTime and unblocks raycasts, so only one skill order is in flight at a time.
 * Message 11303 hides the canvas.
 */
using UnityEngine;
using System.Collections;
using SELSATIX.U3D.Frame;
using System.Collections.Generic;

public class TPIWin_SingleBattleSkillControl : TPIWindow 
{

    #region ========== Proper ==========


    [SerializeField]
    private TPI_LeaderSkillButton[] LeaderSkills;

    [SerializeField]
    private TPI_MercenarySkillButton[] MercenarySkills;

    [SerializeField]
    private TP_SingleBattle_CmdSystem Cmd;


    /// <summary>
    /// Sprite of the master raid unit, set in Init and put on the icon of tips made by
    /// CreatSkillTips.
    /// </summary>
    protected Sprite TeamLeaderIcon;

    //释放技能

    public  TPWIN_BattleGroup_ReleaseSkill releaseSkillobj;

    //屏蔽界面

    public GameObject TouchInputShieldPlane;
    #endregion
    //控制的队长
    public NUnit LeaderUnit;

    //统一公共cd
    public float PublicColderTime = 0.2f;

    /// <summary>
    /// Drives the one-shot 11207 post in Update, which runs only while StartTimeCount is set.
    /// </summary>
    private bool StartTimeCount = false;
    private float StartTime;
    private float TimeLength;
    /// <summary>
    /// Shared cooldown flag, set by any mercenary click and cleared by Update PublicColderTime
    /// seconds after ButtonPressTime.
    /// </summary>
    private bool IsPulicColderTime = false;
    /// <summary>
    /// Time the queued index was stored; Update posts it SendMessageDelayTime seconds later.
    /// </summary>
    private float SendStartTime;
    private float ButtonPressTime;
    /// <summary>
    /// True from a queued click until Update posts it; while set, every click handler returns at
    /// once.
    /// </summary>
    public bool IsSendMessage = false;
    public float SendMessageDelayTime;

    /// <summary>
    /// Holds at most one index, because clicks only enqueue while no send is pending.
    /// </summary>
    private Queue<int> SkillQueue = new Queue<int>(); 

    protected override void  Awake()
    {
        base.Awake();
        // Passing true includes inactive children, and the buttons come back in hierarchy order,
        // which fixes which button index maps to which control unit in Init.
        if (LeaderSkills == null || LeaderSkills.Length < 1)
        {
            LeaderSkills = GetComponentsInChildren<TPI_LeaderSkillButton>(true) as TPI_LeaderSkillButton[];
            foreach (TPI_LeaderSkillButton ski in LeaderSkills)
            { 
                ski.gameObject.SetActive(false);
            }
        }

        if (MercenarySkills == null || MercenarySkills.Length < 1)
        {
            MercenarySkills = GetComponentsInChildren<TPI_MercenarySkillButton>(true) as TPI_MercenarySkillButton[];
            foreach (TPI_MercenarySkillButton ski in MercenarySkills)
            {
                ski.gameObject.SetActive(false);
            }
        }
    }
    protected override void Start()
    {
        base.Start();
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            { 

                case 11001:
                    Cmd = (TP_SingleBattle_CmdSystem)_Data;
                    Init();
                    break;

                case 11303:
                    WinCanvas.CanvasEnable = false;
                    break;
            }

            return true;
        }

        return false;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);

        _ListOfID.Add(11001);
        _ListOfID.Add(11303);

    }

    /// <summary>
    /// Button i is shown and given control unit i. Units past the array's end are ignored, and
    /// buttons past the unit count keep their current active state. TeamLeaderIcon comes from the
    /// first raid position whose unit is master, and stays as it was if there is none.
    /// </summary>
    public void Init() 
    { 
        if (Cmd != null && Cmd.CtrlUnits.Count > 0)
        {
            for (int i = 0; i < Cmd.CtrlUnits.Count; i++)
            {
                if (i < MercenarySkills.Length && MercenarySkills[i] != null)
                {
                    MercenarySkills[i].gameObject.SetActive(true);
                    MercenarySkills[i].Init(Cmd.CtrlUnits[i].m_Unit, Cmd.CtrlUnits[i].m_Skill);
                }
            }
        }

        if (TP_RaidBattle_BattleManager.Instance != null &&
            TP_RaidBattle_BattleManager.Instance.m_CurrentBattle != null)
        {

            TP_RaidBattle_RaidPos[] array = TP_RaidBattle_BattleManager.Instance.m_CurrentBattle.m_RaidPositions;

            foreach (TP_RaidBattle_RaidPos pos in array)
            {
                if (pos.mUnit.isMaster)
                {
                    TeamLeaderIcon = pos.mUnit.m_Image;
                    break;
                }
            }
        }
    }

    public void OnSingle_Order01Click(NIButton Button) 
    {
        // A click during the shared cooldown, or while an earlier index awaits sending, is
        // dropped, not queued.
        if (IsPulicColderTime||IsSendMessage)
        {
            return;
        }
        if (MercenarySkills != null && MercenarySkills.Length >= 1)
        {
            // The cooldown starts before the dead-fighter check, so a tap on a dead fighter's
            // button still blocks all buttons for PublicColderTime.
            IsPulicColderTime = true; 
            ButtonPressTime = Time.realtimeSinceStartup; 
       
            // Raycasts come back on when Update dispatches a queued skill, or at once on the
            // dead-fighter return.
            WinCanvas.CanvasRayCast = false;

            if (MercenarySkills[0].OwnerDeaded)
            {
                MercenarySkills[0].OwnerDeatTips();
                WinCanvas.CanvasRayCast = true;
                return;
            }

            if (MercenarySkills[0].AniNode != null &&
                MercenarySkills[0].AniNode.gameObject.activeInHierarchy == false)
            {
                MercenarySkills[0].AniNode.gameObject.SetActive(true);
            }

            MercenarySkills[0].isCanCount = false;
            if (!IsSendMessage)
            {
                // Queued rather than sent: Update posts it once SendMessageDelayTime has passed
                // since SendStartTime.
                SkillQueue.Enqueue(0);
                SendStartTime = Time.realtimeSinceStartup;
                IsSendMessage = true;
            }

            Debug.Log("button1");
        }
        
    }

    /// <summary>
    /// Same flow as button 01 but for index 1; it needs at least two mercenary buttons, and with a
    /// shorter array the click does nothing.
    /// </summary>
    public void OnSingle_Order02Click(NIButton Button) 
    {
        if (IsPulicColderTime || IsSendMessage)
        {
            return;
        }
        if (MercenarySkills != null && MercenarySkills.Length >= 2)
        {
            IsPulicColderTime = true;
            ButtonPressTime = Time.realtimeSinceStartup; 

            WinCanvas.CanvasRayCast = false;

            if (MercenarySkills[1].OwnerDeaded)
            {
                MercenarySkills[1].OwnerDeatTips();
                WinCanvas.CanvasRayCast = true;
                return;
            }

            if (MercenarySkills[1].AniNode != null &&
                MercenarySkills[1].AniNode.gameObject.activeInHierarchy == false)
            {
                MercenarySkills[1].AniNode.gameObject.SetActive(true);
            }

            MercenarySkills[1].isCanCount = false;
            if (!IsSendMessage)
            {
                SkillQueue.Enqueue(1);
                SendStartTime = Time.realtimeSinceStartup;
                IsSendMessage = true;
            }
        }
    }

    /// <summary>
    /// Index 2 path of the same flow, needing at least three mercenary buttons.
    /// </summary>
    public void OnSingle_Order03Click(NIButton Button) 
    {
        if (IsPulicColderTime || IsSendMessage)
        {
            return;
        }
        if (MercenarySkills != null && MercenarySkills.Length >= 3)
        {
            IsPulicColderTime = true; 
            ButtonPressTime = Time.realtimeSinceStartup;

            WinCanvas.CanvasRayCast = false;

            if (MercenarySkills[2].OwnerDeaded)
            {
                MercenarySkills[2].OwnerDeatTips();
                WinCanvas.CanvasRayCast = true;
                return;
            }

            if (MercenarySkills[2].AniNode != null &&
                MercenarySkills[2].AniNode.gameObject.activeInHierarchy == false)
            {
                MercenarySkills[2].AniNode.gameObject.SetActive(true);
            }

            MercenarySkills[2].isCanCount = false;

            if (!IsSendMessage)
            {
                SkillQueue.Enqueue(2);
                SendStartTime = Time.realtimeSinceStartup;
                IsSendMessage = true;
            }
        }
    }

    //小技能4
    public void OnSingle_Order04Click(NIButton Button) 
    {
        if (IsPulicColderTime || IsSendMessage)
        {
            return;
        }
        // Index 3 path; needs at least four mercenary buttons.
        if (MercenarySkills != null && MercenarySkills.Length >= 4)
        {
            IsPulicColderTime = true;
            ButtonPressTime = Time.realtimeSinceStartup; 

            WinCanvas.CanvasRayCast = false;

            if (MercenarySkills[3].OwnerDeaded)
            {
                MercenarySkills[3].OwnerDeatTips();
                WinCanvas.CanvasRayCast = true;
                return;
            }

            if (MercenarySkills[3].AniNode != null &&
                MercenarySkills[3].AniNode.gameObject.activeInHierarchy == false)
            {
                MercenarySkills[3].AniNode.gameObject.SetActive(true);
            }

            MercenarySkills[3].isCanCount = false;
            if (!IsSendMessage)
            {
                SkillQueue.Enqueue(3);
                SendStartTime = Time.realtimeSinceStartup;
                IsSendMessage = true;
            }
        }
        
    }

    //小技能5
    public void OnSingle_Order05Click(NIButton Button) 
    {
        if (IsPulicColderTime || IsSendMessage)
        {
            return;
        }
        // Index 4 path; needs at least five mercenary buttons.
        if (MercenarySkills != null && MercenarySkills.Length >= 5)
        {
            IsPulicColderTime = true;
            ButtonPressTime = Time.realtimeSinceStartup;
            
            WinCanvas.CanvasRayCast = false;

            if (MercenarySkills[4].OwnerDeaded)
            {
                MercenarySkills[4].OwnerDeatTips();
                WinCanvas.CanvasRayCast = true;
                return;
            }

            if (MercenarySkills[4].AniNode != null &&
                MercenarySkills[4].AniNode.gameObject.activeInHierarchy == false)
            {
                MercenarySkills[4].AniNode.gameObject.SetActive(true);
            }

            MercenarySkills[4].isCanCount = false;
            if (!IsSendMessage)
            {
                SkillQueue.Enqueue(4);
                SendStartTime = Time.realtimeSinceStartup;
                IsSendMessage = true;
            }
        }
        
    }

    //队长技1
    public void OnSingle_Order06Click(NIButton Button) 
    { 
    
    }

    //队长技2
    public void OnSingle_Order07Click(NIButton Button)  
    { 
    
    }

    //队长技3
    public void OnSingle_Order08Click(NIButton Button)
    {
    
    }

    //队长技4
    public void OnSingle_Order09Click(NIButton Button)
    {
    }

    /// <summary>
    /// Puts a copy of obj beside this window under the same parent, resetting local position and
    /// scale since assigning parent keeps world placement. With isChangeIcon, a
    /// TPWIN_BattleGroup_ReleaseSkill on the copy gets TeamLeaderIcon, which is null until Init
    /// finds a master unit.
    /// </summary>
    public void CreatSkillTips(GameObject obj ,bool isChangeIcon) 
    { 
        if(obj != null)
        { 
                GameObject temp = (GameObject)Instantiate(obj); 
                temp.transform.parent = this.transform.parent; 
                temp.transform.localPosition = Vector3.zero; 
                temp.transform.localScale = Vector3.one;
                if (isChangeIcon)
                {
                    TPWIN_BattleGroup_ReleaseSkill obg = temp.GetComponent<TPWIN_BattleGroup_ReleaseSkill>();
                    if (obg != null)
                    {
                        obg.groupR.Icon.sprite = TeamLeaderIcon;
                    }
                }
        }                      
    }

    /// <summary>
    /// Posts 55001 from this window's NID to IDALL, with the skill index and 0 as its two int
    /// arguments.
    /// </summary>
    private void SendMessage(int SkillIndex) 
    {
        NFrame.MessagePool.Add(55001, NID, IDALL, SkillIndex, 0, null); 
    }


    private void Update()
    {

        // Posts 11207 once TimeLength seconds of real time have passed since StartTime, then
        // clears the flag so it does not repeat.
        if (StartTimeCount && Time.realtimeSinceStartup - StartTime >= TimeLength)
        {
            NFrame.MessagePool.Add(11207, NID, IDALL, 0, 0, null); 
            StartTimeCount = false;
        }

        // Real time since startup ignores Time.timeScale. Example: a press at 10.00 with the
        // default 0.2 frees the buttons on the first frame at or after 10.20.
        if (IsPulicColderTime && Time.realtimeSinceStartup - ButtonPressTime >= PublicColderTime)
        {
            ButtonPressTime = Time.realtimeSinceStartup;
            IsPulicColderTime = false;
        }

        // With SendMessageDelayTime 0.5 and a click at 3.0, the index is posted on the first frame
        // at or after 3.5. Raycasts then return and IsSendMessage clears, so clicks are accepted
        // again once the cooldown has also ended.
        if (IsSendMessage && Time.realtimeSinceStartup - SendStartTime >= SendMessageDelayTime)
        {
            SendStartTime = Time.realtimeSinceStartup;
            int skillIndex = SkillQueue.Dequeue();
            SendMessage(skillIndex);
            SkillQueue.Clear();
            IsSendMessage = false;
            WinCanvas.CanvasRayCast = true; 

        }
    }
}
