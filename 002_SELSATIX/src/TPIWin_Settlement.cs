/*
 * Settlement window for a raid battle. On the battle-begin message it records each raid position's
 * unit name and a copy of its sprite, plus the boss name, from the current battle. On the
 * settlement message it matches the data collector's DPS records to those records by unit name,
 * fills up to three ranked entries and adds all non-boss damage into a team total. It then
 * instantiates the team-damage and rank prefabs under two anchor nodes. InitData must run first,
 * because the name lookup walks the list it creates and the team total stays zero while the boss
 * name is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSATIX.U3D.Frame;
public class TPIWin_Settlement : TPIWindow {

    public TPI_SettlementTeamDamage TeamAllCentNode;
    public TPI_SettlementRankManager TeamCentRoleNode;
    public GameObject BackButton;
    public Transform Node1;
    public Transform Node2;
    /// <summary>
    /// Per-unit record holding the name used to match DPS records and the sprite shown in the
    /// ranking.
    /// </summary>
    public class UnitData
    {
        public string UnitName;
        public Sprite UseSprite;
    }
    List<UnitData> Datas;
    string BossName;



    protected  void InitData()
    {
        // The list is created once and only added to, so a second battle-begin message appends a
        // second set of entries. Lookups return the first match.
        if (Datas == null)
        {
            Datas = new List<UnitData>();
        }
        TP_RaidBattle_BattleZone battle = null;
        // Both the manager singleton and its current battle are checked. When either is missing,
        // nothing is recorded.
        if (TP_RaidBattle_BattleManager.Instance != null && TP_RaidBattle_BattleManager.Instance.m_CurrentBattle != null) {
            battle = TP_RaidBattle_BattleManager.Instance.m_CurrentBattle;
        }

        if (battle != null)
        {
            foreach (TP_RaidBattle_RaidPos mRaidPosition in battle.m_RaidPositions)
            {
                UnitData newData = new UnitData();
                newData.UseSprite = GameObject.Instantiate(mRaidPosition.mUnit.m_Image) as Sprite;
                newData.UnitName = mRaidPosition.mUnit.m_UnitName;
                Datas.Add(newData);
            }
            BossName = battle.m_BossPos.m_Boss.m_UnitName;
        }
    }
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        bool isR = base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data);
        if (isR)
        {
            switch (_MessageID)
            {
                case NMessageDefine.MID_SCENE_SETTLEMENT:
                    CreatSettlement();
                    break;
                case NMessageDefine.MID_SCENE_RAIDBATTLE_BEGIN:
                    InitData();
                    break;
            }
            return true;
        }
        return false;
    }

    void CreatSettlement()
    {
        // Records are taken in the collector's order. The first three whose names match a stored
        // unit become the ranked entries, and a record with no matching unit is skipped without
        // using a slot.
        List<KeyValuePair<string, float>> keys = TP_RaidBattle_DataCollector.GetMaxDPSRecode();
        int xcount = 0;
        float DPS = 0;
        List<Sprite> UnitSprites = new List<Sprite>();
        UnitSprites.Clear();

        List<float> UnitDPS = new List<float>();
        UnitDPS.Clear();
        foreach (KeyValuePair<string, float> UnitValue in keys)
        {
            if (xcount < 3)
            {
                UnitData useData = GetDateForName(UnitValue.Key);
                if (useData != null)
                {
                    UnitSprites.Add(useData.UseSprite);
                    UnitDPS.Add(UnitValue.Value);
                    xcount++;
                }
            }
            // Every record except the boss's counts toward the team total, including those after
            // the top three. Example: records A 500, Boss 300 and B 200 give a total of 700.
            if(!string.IsNullOrEmpty(BossName)&& !BossName.Equals(UnitValue.Key))
            {
                DPS += UnitValue.Value;
            }
        }
        // Both prefabs must be assigned or neither display is built. Each copy is reset to its
        // anchor's local origin at unit scale.
        if (TeamAllCentNode != null && TeamCentRoleNode != null)
        {
            TPI_SettlementTeamDamage newNode = GameObject.Instantiate(TeamAllCentNode) as TPI_SettlementTeamDamage;
            newNode.transform.SetParent(Node1);
            newNode.transform.localPosition = Vector3.zero;
            newNode.transform.localRotation = Quaternion.identity;
            newNode.transform.localScale = Vector3.one;
            newNode.Init(DPS);
            TPI_SettlementRankManager RoleNode = GameObject.Instantiate(TeamCentRoleNode) as TPI_SettlementRankManager;
            RoleNode.transform.SetParent(Node2);
            RoleNode.transform.localPosition = Vector3.zero;
            RoleNode.transform.localRotation = Quaternion.identity;
            RoleNode.transform.localScale = Vector3.one;
            // UnitSprites and UnitDPS are filled together, so index i in each refers to the same
            // unit.
            RoleNode.Init(UnitSprites.ToArray(), UnitDPS.ToArray());
        }

        if (BackButton != null) 
        {
            BackButton.SetActive(true);
        }
    }
    /// <summary>
    /// Linear search by exact name that returns null when no entry matches.
    /// </summary>
    UnitData GetDateForName(string Name)
    {
        foreach(UnitData use in Datas)
        {
            if (use.UnitName.Equals(Name))
            {
                return use;
            }
        }
        return null;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(NMessageDefine.MID_SCENE_SETTLEMENT);
        _ListOfID.Add(NMessageDefine.MID_SCENE_RAIDBATTLE_BEGIN);
        
    }

    /// <summary>
    /// The back button returns to the main city scene.
    /// </summary>
    public void OnG_BackButtonClick(NIButton Button)
    {
        NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_MainCity);
    }
}
