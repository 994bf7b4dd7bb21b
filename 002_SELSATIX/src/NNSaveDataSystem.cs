/*
 * Copies the current account's data into serializable classes and sends it to a server as JSON.
 * When scene index 1 loads, SavingDataToJson.GetAccountInfo fills the static accoutInfo from
 * NFrame.Account.m_CurData. LitJson's JsonMapper then serializes it, and NetWorkManager posts it
 * under the name AccountInfo. Both callbacks log the reply, and the error callback also shows a
 * TipBox message. SetAccountInfo runs the other way, parsing the stored strings back into the
 * account data. The other nested classes describe the shapes of further saved records.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using LitJson;
using SELSATIX.U3D.Frame;

public class NNSaveDataSystem : MonoBehaviour
{
    void OnLevelWasLoaded(int level)
    {
        if (level == 1)
        {
            // This must run before ToJson, so the JSON reflects the current account data and not
            // stale static values.
            SavingDataToJson.GetAccountInfo();
            string json = JsonMapper.ToJson(SavingDataToJson.accoutInfo);
            NetWorkManager.getInstance().SendRequestData("AccountInfo", json, new NetWorkManager.CallBackFunc(AccountInfoCallBack), new NetWorkManager.CallBackFunc(AccountInfoCallBackError));
        }
    }

    public void AccountInfoCallBack(string str)
    {
        Debug.Log(str);
    }

    public void AccountInfoCallBackError(string str)
    {
        Debug.Log(str);
        TipBox.AddInfo("联网失败");
    }

    /// <summary>
    /// Every field is a string, so numbers are stored as their ToString text and must be parsed
    /// back by SetAccountInfo. The default id is replaced by GlobalClass.GlobalUID whenever
    /// GetAccountInfo or GetAccountInfoAtFirst runs.
    /// </summary>
    public class AccountInfo
    {
        public string id = "5863718798111"; //remote
        public string className = "AccountInfo";       //remote

        public string account;
        public string roleName;
        public string savingTime;

        public string atSceneID;
        public string atSceneX;
        public string atSceneY;

        public string lastAtSceneID;
        public string atSceneSymbol;
        public string lastAtSceneSymbol;

        public string changeSceneState;
        public string userMaxLevel;

        public string diamond;
    }

    public class RoleWarehouse
    {
        public string id = "5863718798111"; //remote
        public string ClassName = "RoleWarehouse";  //remote
        public List<RoleWarehouseCell> m_Warehouse;
    }

    public class RoleExpeditionTeam
    {
        public string id = "5863718798111"; //remote
        public string ClassName = "RoleExpeditionTeam"; //remote
        public List<RoleExpeditionTeamCell> ExpeditionTeam;
    }
    public class RolePropDic
    {
        public string id = "5863718798111"; //remote
        public string ClassName = "RolePropDic";    //remote
        public List<RolePropDicCell> m_PropDic;
    }
    public class RoleMapSavedata
    {
        public string id = "5863718798111"; //remote
        public string ClassName = "RoleMapSavedata";    //remote
        public List<RoleMapSavedataCell> m_MapSaveData;
    }

    public class RoleDeathHeroDic
    {
        public string id = "5863718798111"; //remote
        public string ClassName = "RoleDeathHeroDic"; //remote
        public List<RoleDeathHeroDicCell> m_DeathHeroDic;
    }

    /// <summary>
    /// Gathers the five record lists that the separate Role classes also hold, but it has no id
    /// field.
    /// </summary>
    public class RoleInfo
    {
        public string ClassName = "RoleInfo";   //remote
        public List<RoleWarehouseCell> m_Warehouse;
        public List<RoleExpeditionTeamCell> ExpeditionTeam;
        public List<RolePropDicCell> m_PropDic;
        public List<RoleMapSavedataCell> m_MapSaveData;
        public List<RoleDeathHeroDicCell> m_DeathHeroDic;
    }

    public class RoleWarehouseCell
    {
        private int ID;
        private string Symbol;
        private int Num;
    }

    public class RoleExpeditionTeamCell
    {
        private int ID;
        private string Symbol;
        private int Num;
    }

    public class RolePropDicCell
    {
        private int ID;
        private string Symbol;
        private int Num;
    }

    public class RoleMapSavedataCell
    {
        private int ID;
        private string Symbol;
        private string Time;
    }

    public class RoleDeathHeroDicCell
    {
        private int ID;
        private string Symbol;
        private int Num;
    }


    public class GeniusSkillInfo
    {
        public string id = "5863718798111"; //remote
        public string ClassName = "GeniusSkillInfo";   //remote

        public Dictionary<string, NGeniusData> GeniusSkillDic;
    }

    public class NGeniusData
    {
        public string GeniusSkilSymbol;
        public int Level;
        public int ChangePropTpye;
    }

    public class AllMapInfo
    {
        public string id = "5863718798111"; //remote
        public string ClassName = "AllMapInfo";   //remote
        public List<ChapterMapInfo> AllMapList;
    }

    public class ChapterMapInfo
    {
        public string id = "5863718798111"; //remote
        public string ClassName = "ChapterMapInfo"; //remote
        public int ChapterID;
        public List<MapCell> ChapterMap;
    }

    /// <summary>
    /// One map tile: its grid position, a fog state and an event text.
    /// </summary>
    public class MapCell
    {
        public int PositionX;
        public int PositionY;
        public int FogState;
        public string Event;
    }

    /// <summary>
    /// Two levels of string keys, each leading to an integer value.
    /// </summary>
    public class LogInfo
    {
        public string id = "5863718798111"; //remote
        public string ClassName = "LogInfo";
        public Dictionary<string, Dictionary<string, int>> m_LogEventDict;
        public Dictionary<string, Dictionary<string, int>> m_DataDict;
    }

    public class PlayerData
    {
        public string id = "5863718798111"; //remote
        public string ClassName = "PlayerData";
        public string ShareWechatTime;
        public string AudioVolume;
        public string FirstTime;

        public string HeroBattleRes;
        public string LeaveTime;
        public string New_LeaveTime;
    
        public string ChapterGoaldata;

        public double GameTotalRealTime;
    }

    /// <summary>
    /// Holds one static instance of each record type, so every caller shares the same objects. The
    /// account methods below read and write accoutInfo.
    /// </summary>
    public class SavingDataToJson : MonoBehaviour
    {
        public static SavingDataToJson SavingDataToJsonInstance;

        public static AccountInfo accoutInfo = new AccountInfo();
        public static RoleInfo roleInfo = new RoleInfo();
        public static GeniusSkillInfo geniusSkillInfo = new GeniusSkillInfo();
        public static AllMapInfo mapInfo = new AllMapInfo();
        public static LogInfo logInfo = new LogInfo();

        void Start()
        {
        }

		IEnumerator Save()
		{
			yield return new WaitForSeconds(20f);
		}

		/// <summary>
		/// Same copy as GetAccountInfo, but it also resets diamond to "0". GetAccountInfo leaves
		/// diamond as it was.
		/// </summary>
		public static void GetAccountInfoAtFirst()
		{
			NAccount.AccountData data = NFrame.Account.m_CurData;
			accoutInfo.id = GlobalClass.GlobalUID;
			accoutInfo.className = "AccountInfo";
			accoutInfo.account = data.Account;
			accoutInfo.roleName = data.RoleName;
            accoutInfo.savingTime = data.SavingTime;
            Debug.Log(accoutInfo.savingTime);
			// Removes every space from the save time, e.g. "a b c" becomes "abc". SavingTime must
			// be non-null here, or Replace throws.
			accoutInfo.savingTime = accoutInfo.savingTime.Replace(" ", string.Empty);
			Debug.Log(accoutInfo.savingTime);
			accoutInfo.atSceneID = data.AtSceneID.ToString();
			accoutInfo.atSceneX = data.AtSceneX.ToString();
			accoutInfo.atSceneY = data.AtSceneY.ToString();
			accoutInfo.lastAtSceneID = data.LastAtSceneID.ToString();
			accoutInfo.atSceneSymbol = data.AtSceneSymbol;
			accoutInfo.lastAtSceneSymbol = data.LastAtSceneSymbol;
			accoutInfo.changeSceneState = data.ChangeSceneState.ToString();
			accoutInfo.userMaxLevel = data.UserMaxLevel.ToString();

			accoutInfo.diamond = "0";
		}

		public static void GetAccountInfo()
		{
			NAccount.AccountData data = NFrame.Account.m_CurData;
			accoutInfo.id = GlobalClass.GlobalUID;
			accoutInfo.className = "AccountInfo";
			accoutInfo.account = data.Account;
			accoutInfo.roleName = data.RoleName;
            accoutInfo.savingTime = data.SavingTime;
            Debug.Log(accoutInfo.savingTime);
			accoutInfo.savingTime = accoutInfo.savingTime.Replace(" ", string.Empty);
			Debug.Log(accoutInfo.savingTime);
			accoutInfo.atSceneID = data.AtSceneID.ToString();
			accoutInfo.atSceneX = data.AtSceneX.ToString();
			accoutInfo.atSceneY = data.AtSceneY.ToString();
			accoutInfo.lastAtSceneID = data.LastAtSceneID.ToString();
			accoutInfo.atSceneSymbol = data.AtSceneSymbol;
			accoutInfo.lastAtSceneSymbol = data.LastAtSceneSymbol;
			accoutInfo.changeSceneState = data.ChangeSceneState.ToString();
			accoutInfo.userMaxLevel = data.UserMaxLevel.ToString();
		}

		/// <summary>
		/// Reverse of GetAccountInfo. Each numeric field must hold integer text, because int.Parse
		/// throws on null, empty or non-numeric strings.
		/// </summary>
		public static void SetAccountInfo()
		{
			NAccount.AccountData data = NFrame.Account.m_CurData;
			data.Account = accoutInfo.account;
			data.RoleName = accoutInfo.roleName;
			data.SavingTime = accoutInfo.savingTime;
			data.AtSceneID = int.Parse(accoutInfo.atSceneID);
			data.AtSceneX = int.Parse(accoutInfo.atSceneX);
			data.AtSceneY = int.Parse(accoutInfo.atSceneY);
			data.LastAtSceneID = int.Parse(accoutInfo.lastAtSceneID);
			data.AtSceneSymbol = accoutInfo.atSceneSymbol;
			data.LastAtSceneSymbol = accoutInfo.lastAtSceneSymbol;
			data.ChangeSceneState = int.Parse(accoutInfo.changeSceneState);
			data.UserMaxLevel = int.Parse(accoutInfo.userMaxLevel);

			// A null or empty diamond is saved as 0, so this field alone tolerates a missing
			// value.
			if (string.IsNullOrEmpty(accoutInfo.diamond))
				NFrame.Account.Role.SetSaveDataValue("diamond", 0);
			else
				NFrame.Account.Role.SetSaveDataValue("diamond", int.Parse(accoutInfo.diamond));
		}

		public static void SetDiamond(int value){
			accoutInfo.diamond = value.ToString ();
		}
		/// <summary>
		/// Unlike SetAccountInfo, this does not guard against an empty diamond, so SetDiamond or
		/// GetAccountInfoAtFirst must have set it first.
		/// </summary>
		public static int GetDiamond()
		{
			return int.Parse(accoutInfo.diamond);
		}
    }
}
