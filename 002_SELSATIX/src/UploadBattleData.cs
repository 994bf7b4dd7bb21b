/*
 * Serializes the attacker's three line-ups and formation IDs into a battle record, keeps the
 * latest ten records in PlayerPrefs and uploads the record. Releasing the 0 key in OnGUI triggers
 * SendBattleData. It builds team_HeroIDs and team_FightMatrixIDs from TeamPVPLogic.AttackerTeam,
 * pairs them with TeamPVPLogic.TheDefenserData in the static BTD, and saves a copy to BTDL. It
 * then sends BTD as JSON. Start loads BTDL from PlayerPrefs first, so new records are appended to
 * the saved history.
 */
using UnityEngine;
using LitJson;
using System.Text;

public class UploadBattleData : MonoBehaviour {

    private int netindex;
    public static BattleData BTD=new BattleData ();
    public static System.Collections.Generic.List<BattleData> BTDL = new System.Collections.Generic.List<BattleData>();

    private string retstr=string.Empty;

    public bool HavingSendBattleData;

    public void SendBattleData()
    {
        AttackerData ad = new AttackerData();

        ad.id = GlobalClass.GlobalUID;
        ad.attackerID = GlobalClass.GlobalUID;
        ad.className = "AttackerData";

        string sref = string.Empty;

        #region
        // Each slot becomes nine ';'-separated HeroIDs, padded with "0" up to nine, and '|' joins
        // the slots. Heroes 4 and 7 in slot 0 give "4;7;0;0;0;0;0;0;0".
        for (int i = 0; i < 3; i++)
        {
            int j = 0;
            for (j = 0; j < TeamPVPLogic.AttackerTeam.HeroesDataList[i].Count; j++)
            {
                sref += TeamPVPLogic.AttackerTeam.HeroesDataList[i][j].HeroID.ToString();
                if (j != 8)
                    sref += ";";
            }

            while (j <= 8)
            {
               
               j += 1;
               sref += "0";
               if (j != 9)
                   sref += ";";
            }

            if (i != 2)
                sref += "|";
        }
        #endregion

        // '$' separates the main, D1 and D2 line-ups, the layout _MakeDefenserTeamData splits on.
        sref += "$";

        #region
        for (int i = 0; i < 3; i++)
        {
            int j = 0;
            for (j = 0; j < TeamPVPLogic.AttackerTeam.HeroesDataListD1[i].Count; j++)
            {
                sref += TeamPVPLogic.AttackerTeam.HeroesDataListD1[i][j].HeroID.ToString();
                if (j != 8)
                    sref += ";";
            }

            while (j <= 8)
            {
                j += 1;
                sref += "0";
                if (j != 9)
                    sref += ";";
            }

            if (i != 2)
                sref += "|";
        }

        sref += "$";
        #endregion

        #region
        for (int i = 0; i < 3; i++)
        {
            int j = 0;
            for (j = 0; j < TeamPVPLogic.AttackerTeam.HeroesDataListD2[i].Count; j++)
            {
                sref += TeamPVPLogic.AttackerTeam.HeroesDataListD2[i][j].HeroID.ToString();
                if (j != 8)
                    sref += ";";
            }

            while (j <= 8)
            {
                j += 1;
                sref += "0";
                if (j != 9)
                    sref += ";";
            }

            if (i != 2)
                sref += "|";
        }
        #endregion

        ad.team_HeroIDs=sref;

        sref = string.Empty;

        #region
        // Formation IDs use '|' within a line-up and '$' between the three, as in
        // "1|2|3$4|5|6$7|8|9", with no trailing '$'.
        for (int i = 0; i < 3; i++)
        {
                sref +=TeamPVPLogic.AttackerTeam.FightMatrixID[i].ToString();
                if (i != 2)
                    sref += "|";
        }
        sref += "$";

        for (int i = 0; i < 3; i++)
        {
                sref += TeamPVPLogic.AttackerTeam.FightMatrixIDD1[i].ToString();
                if (i != 2)
                    sref += "|";
        }
        sref += "$";

        for (int i = 0; i < 3; i++)
        {
                sref += TeamPVPLogic.AttackerTeam.FightMatrixIDD2[i].ToString();
                if (i != 2)
                    sref += "|";
        }
        #endregion

        ad.team_FightMatrixIDs=sref;

        BTD.id = GlobalClass.GlobalUID;
        BTD.attackerPlayerData = ad;
        BTD.defenserPlayerData = TeamPVPLogic.TheDefenserData;
        BTD.battleTimeStamp = ad.timeStamp;

        BTD.attackerPlayerData.attackerMark = TeamPVPLogic.AttackerTeamMark;
        BTD.attackerPlayerData.id = GlobalClass.GlobalUID;
        BTD.attackerPlayerData.attackerID = GlobalClass.GlobalUID;

        BTD.defenserPlayerData.attackerMark = TeamPVPLogic.DefenserTeamMark;
        BTD.defenserPlayerData.id = GlobalClass.GlobalUID;
        BTD.defenserPlayerData.attackerID = GlobalClass.GlobalUID;

        // The history copy is saved before the request is sent. Neither callback touches BTDL, so
        // the copy stays whatever the upload's outcome.
        SaveNativeBattleDataList();

        string sss = JsonMapper.ToJson(BTD);
              
        netindex = NetWorkManager.getInstance().SendRequestData("BattleData", sss, _CallBack, _CallBackError);

        HavingSendBattleData = false;
    }

    
    public static void GetNativeBattleDataList()
    {
        // PlayerPrefs returns the given default string.Empty for a missing key. An empty result
        // leaves BTDL as it is; otherwise the stored list replaces it.
        string WriteMsg= PlayerPrefs.GetString(BattleGroundLogic.BattleDataListKey, string.Empty);
        if (WriteMsg != string.Empty)
        {
            BTDL = JsonMapper.ToObject<System.Collections.Generic.List<BattleData>>(WriteMsg);
        }
    }

    public static void SaveNativeBattleDataList()
    {
        // Drops the oldest record when ten are held, so records 1–10 become 2–11 after the add
        // below.
        if(BTDL.Count==10)
            BTDL.RemoveAt(0);

        // A copy of the static BTD object is added, so a later send does not change the records
        // already in the list.
        BTDL.Add(JsonMapper.ToObject<BattleData>(JsonMapper.ToJson(BTD)));
        string WriteMsg = JsonMapper.ToJson(BTDL);
        PlayerPrefs.SetString(BattleGroundLogic.BattleDataListKey, WriteMsg);
    }

    public void _CallBackError(string s)
    {
        Debug.LogError(s);
    }

    /// <summary>
    /// The reply content is not used; a fixed message is logged through Debug.LogError.
    /// </summary>
    public void _CallBack(string s)
    {
        Debug.LogError("战役数据上传      成功！！！");
    }

    void Start()
    {

        GetNativeBattleDataList();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        if (Input.GetKeyUp(KeyCode.Alpha0))
        {
            SendBattleData();
        }
    }
}
