/*
 * Settlement screen for a single battle, hidden from Awake until message 11303 shows it. Message
 * 11001 records a name and a sprite copy for each control unit. Message 11303 then matches the DPS
 * record against those names to fill a total-damage panel under Node1 and a rank panel under
 * Node2, and 11301 hides the canvas again.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;

public class TPIWin_SingleBattleSettlement : TPIWindow
{
    public TPI_SettlementTeamDamage TeamAllCentNode;
    public TPI_SettlementRankManager TeamCentRoleNode;


    public GameObject BackButton;

    public Transform Node1;
    public Transform Node2;

    List<UnitData> Datas;

    protected override void Awake()
    {
        base.Awake();
        if (WinCanvas.CanvasEnable)
        {
            WinCanvas.CanvasEnable = false;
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
                    TP_SingleBattle_CmdSystem Cmd = (TP_SingleBattle_CmdSystem)_Data;
                    InitData(Cmd);
                    break;
                case 11303:
                    WinCanvas.CanvasEnable = true;
                    CreatSettlement();
                    break;
                case 11301:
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
        _ListOfID.Add(11301);

    }

    /// <summary>
    /// Appends without clearing, so a second 11001 adds duplicate names, and GetDateForName returns
    /// the first match.
    /// </summary>
    protected void InitData(TP_SingleBattle_CmdSystem _Cmd)
    {
        if (Datas == null)
        {
            Datas = new List<UnitData>();
        }
        foreach (TP_TeamBattle_ControlUnit Ctr in _Cmd.CtrlUnits)
        {
            UnitData Data = new UnitData();
            Data.UseSprite = Instantiate(Ctr.m_Unit.m_Image) as Sprite;
            Data.UnitName = Ctr.m_Unit.m_UnitName;
            Datas.Add(Data);
        }
    }

    /// <summary>
    /// Needs 11001 handled first, since lookups walk Datas. Only the first three entries whose
    /// names match a unit fill the rank, in the order GetMaxDPSRecode returns them, but every
    /// entry's value adds to the total. Example: A 100, X 50 with no unit, B 30, C 20, D 10 gives
    /// sprites A, B, C with 100, 30, 20 and a total of 210.
    /// </summary>
    void CreatSettlement()
    {
        List<KeyValuePair<string, float>> Recoder = TP_RaidBattle_DataCollector.GetMaxDPSRecode();
        int index = 0;
        float AllCent = 0;
        List<Sprite> UseSprite = new List<Sprite>();
        UseSprite.Clear();
        List<float> RoleCent = new List<float>();
        RoleCent.Clear();

        foreach (KeyValuePair<string, float> Dps in Recoder)
        {
            if (index < 3)
            {
                UnitData temp = GetDateForName(Dps.Key);
                if (temp != null)
                {
                    UseSprite.Add(temp.UseSprite);
                    RoleCent.Add(Dps.Value);
                    index++;
                }
            }
            AllCent += Dps.Value;
        }
        // Both panels are built only when both prefabs are assigned; the back button is shown
        // either way.
        if (TeamAllCentNode != null && TeamCentRoleNode != null)
        {

            // Each copy is parented and then reset locally, since SetParent keeps world placement.
            TPI_SettlementTeamDamage all = Instantiate(TeamAllCentNode) as TPI_SettlementTeamDamage;
            all.transform.SetParent(Node1);
            all.transform.localPosition = Vector3.zero;
            all.transform.localRotation = Quaternion.identity;
            all.transform.localScale = Vector3.one;

            all.Init(AllCent);
            TPI_SettlementRankManager role =
                Instantiate(TeamCentRoleNode) as TPI_SettlementRankManager;
            role.transform.SetParent(Node2);
            role.transform.localPosition = Vector3.zero;
            role.transform.localRotation = Quaternion.identity;
            role.transform.localScale = Vector3.one;

            role.Init(UseSprite.ToArray(), RoleCent.ToArray());
        }
        if (BackButton != null)
        {
            BackButton.SetActive(true);
        }
    }

    /// <summary>
    /// Matching is exact, case-sensitive string equality; returns null when no unit has the name.
    /// </summary>
    private UnitData GetDateForName(string Name)
    {
        foreach (UnitData Data in Datas)
        {
            if (Data.UnitName.Equals(Name))
            {
                return Data;
            }
        }
        return null;
    }
    public void OnG_BackButtonClick(NIButton Button)
    {
        NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_MainCity);
    }

    public class UnitData
    {
        public string UnitName;
        public Sprite UseSprite;
    }
}
