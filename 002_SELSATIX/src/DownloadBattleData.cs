/*
 * Fetches a stored battle record from the server and rebuilds both teams in TeamPVPLogic from it.
 * GetBattleDataRequest sends the request and keeps the returned handle in netindex. _CallBack
 * stores any reply in retstr, and Update also polls NetWorkManager.PopupRequireMsg with that
 * handle until data arrives. Once retstr is non-empty and netindex is not zero, Update
 * deserializes the reply into the static BTD, calls GetBattleData and sets HavingGetBattleData.
 * GetBattleData fills the hero lists and fight-matrix IDs, then recomputes both teams' HP and
 * force totals.
 */
using UnityEngine;
using LitJson;

public class DownloadBattleData : MonoBehaviour {

    /// <summary>
    /// Handle for the pending request. Update zeroes it after applying a reply, so the same record
    /// is not applied twice.
    /// </summary>
    private int netindex;
    public static BattleData BTD=new BattleData ();
    private string retstr=string.Empty;

    public bool HavingGetBattleData;

    /// <summary>
    /// Reads the first three ';'-separated IDs of each string into that team's FightMatrixID slots;
    /// for example "4;2;7" sets slots 0, 1 and 2 to 4, 2 and 7. A null or empty string leaves that
    /// team's IDs unchanged. Fewer than three parts throws IndexOutOfRangeException, and
    /// non-numeric parts throw FormatException.
    /// </summary>
    public void MakeFightMatrixData(string strDMatrix, string strAMatrix)
    {
        if (!string.IsNullOrEmpty(strDMatrix))
        {
            string [] IDs=strDMatrix.Split (';');
            for (int i = 0; i < 3; i++)
            {
                TeamPVPLogic.DefenserTeam.FightMatrixID[i] = int.Parse(IDs[i]);
            }
        }

        if (!string.IsNullOrEmpty(strAMatrix))
        {
            string [] IDs=strAMatrix.Split (';');
            for (int i = 0; i < 3; i++)
            {
                TeamPVPLogic.AttackerTeam.FightMatrixID[i] = int.Parse(IDs[i]);
            }
        }
    }

    /// <summary>
    /// Line-ups are separated by '$' and only the first is read; its squads are separated by '|',
    /// and within a squad the nine slot IDs by ';'. The inner loop parses HeroIDs[j], one per slot.
    /// </summary>
    public void MakeFightHerosData(string strDHeroIDs, string strAHeroIDs)
    {
        if (!string.IsNullOrEmpty(strDHeroIDs))
        {
            string [] strHeroIDs=strDHeroIDs.Split ('$')[0].Split ('|');
            for (int i = 0; i < 3; i++)
            {
                string [] HeroIDs=strHeroIDs[i].Split(';');
                for (int j = 0; j < 9;j++ )
                {
                    int HeroID=int.Parse(HeroIDs[j]);
                    if (HeroID > 0)
                    {
                        // IDs in the string are 1-based, so ID 5 reads HerosInfoList[4] and stores
                        // 4 in HeroID. A zero marks an empty slot and adds nothing. Entries are
                        // appended, because nothing here clears the lists first.
                        HeroData hdata = BattleGroundLogic.HerosInfoList[HeroID - 1];
                        hdata.HeroID = HeroID - 1;
                        hdata.HeroShowName = SELSATIX.U3D.Utilities.NLocalize.Text(hdata.HeroName);
                        TeamPVPLogic.DefenserTeam.HeroesDataList[i].Add(hdata);
                        // The stored value is 10 divided by AttackCDTime, so a cooldown of 2.5
                        // gives 4.0, the interval AutoRunBattle tests against its clock.
                        TeamPVPLogic.DefenserTeam.HeroAttckCDTimeListArray[i].Add(10.0f / hdata.AttackCDTime);
                    }
                }
            }
        }

        if (!string.IsNullOrEmpty(strAHeroIDs))
        {
            string[] strHeroIDs = strAHeroIDs.Split('$')[0].Split('|');
            for (int i = 0; i < 3; i++)
            {
                string[] HeroIDs = strHeroIDs[i].Split(';');
                for (int j = 0; j < 9; j++)
                {
                    int HeroID = int.Parse(HeroIDs[j]);
                    if (HeroID > 0)
                    {
                        HeroData hdata = BattleGroundLogic.HerosInfoList[HeroID - 1];
                        hdata.HeroID = HeroID - 1;
                        hdata.HeroShowName = SELSATIX.U3D.Utilities.NLocalize.Text(hdata.HeroName);
                        TeamPVPLogic.AttackerTeam.HeroesDataList[i].Add(hdata);
                        TeamPVPLogic.AttackerTeam.HeroAttckCDTimeListArray[i].Add(10.0f / hdata.AttackCDTime);
                    }
                }
            }
        }
    }

    void Start () {

        retstr=string.Empty;
        HavingGetBattleData = false;
	}

    public void _CallBack(string s)
    {
        retstr = s;
    }

    public void _CallBackError(string s)
    {
        Debug.LogError(s);
    }

    public void GetBattleDataRequest()
    {

        netindex = NetWorkManager.getInstance().GetRequestData("BattleData", "{\"id\":\"" + GlobalClass.GlobalUID + "\", \"DefenserID\":\"" + TeamPVPLogic.DefenserID + "\"}", _CallBack, _CallBackError);
    }

    public void GetBattleData()
    {

        // Heroes must be loaded before the Calc calls below, because those methods sum HP and
        // Force from the hero lists.
        MakeFightHerosData(BTD.defenserPlayerData.team_HeroIDs, BTD.attackerPlayerData.team_HeroIDs);
        MakeFightMatrixData(BTD.defenserPlayerData.team_FightMatrixIDs, BTD.attackerPlayerData.team_FightMatrixIDs);
        TeamPVPLogic.CalcAttackerHPForce();
        TeamPVPLogic.CalcDefenserHPForce();

        TeamPVPLogic.DefenserID = BTD.defenserPlayerData.attackerID;
    }
	
	// Update is called once per frame
	void Update () {
        // Until a record has been applied, each frame replaces retstr with whatever
        // PopupRequireMsg returns for netindex.
        if (retstr==string.Empty&&!HavingGetBattleData)
        {
            retstr = NetWorkManager.PopupRequireMsg(netindex);
           
        }

        if (retstr != string.Empty && netindex !=0)
        {
            netindex = 0;
            BTD = JsonMapper.ToObject<BattleData>(retstr);
            GetBattleData();
            HavingGetBattleData = true;
        }
	}
}
