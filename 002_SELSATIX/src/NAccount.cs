/*
 * Holds the player's account record in AccountData, saves it through NSavingManager as a one-row
 * table, and then brings up the role and genius skills built on it. Awake registers the component
 * with the saving manager and asks it to read. ReadDataToTable takes the loaded table, or null,
 * and fills m_CurData; when the table is null it writes defaults and saves them at once. It then
 * starts the Init coroutine, which sets AccountReady once the role reports its data ready and the
 * skills are initialized. GameOffLineTime runs a coroutine that asks the server for its time,
 * computes the seconds spent offline (capped by the role's IPT_PROFITOFFTIME property) and reports
 * them through a GetLevelGameTime callback. The GameInto and isGamePuaseBack flags decide whether
 * that report counts as a fresh launch or a resume, and OnApplicationPause sets the second one on
 * resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SELSATIX;
using SELSATIX.U3D.Frame;
using UnityEngine;

/// <summary>
/// 帐号类 
///  继承NSaveInterface接口 实现类方法
///  玩家最本信息  角色数据  武将数据  都交由此帐号管理  加载等进入游戏 直接就进玩家创角场景 初始化经验等级
/// </summary>
public class NAccount : NSaveBaseData
{
    /// <summary>
    /// Outcome reported along with the offline seconds. NetCallErro means the server request
    /// failed, AppQuitLeaveTime is the first calculation after launch, AppPauseLeaveTime follows a
    /// resume, and AnotherErro covers a call outside both cases or a saved leave time that cannot
    /// be parsed. NETError is an alias with the same value 0 as NetCallErro.
    /// </summary>
    public enum GetLevelTimeState
    {
        NetCallErro = 0,
        AppQuitLeaveTime = 1,
        AppPauseLeaveTime = 2,
        AnotherErro = 100,
        NETError = NetCallErro
    }

    /// <summary>
    /// Receives the offline seconds in t; every error state is reported with t equal to 0.
    /// </summary>
    public delegate void GetLevelGameTime(float t, GetLevelTimeState state);

    #region 数据

    /// <summary>
    /// 用户登录游戏默认场景
    /// </summary>
    protected const NFSceneManager.SceneNameMacro DefaultScene = NFSceneManager.SceneNameMacro.Scene_CreateRole;
    /// <summary>
    /// 存储用户上次离开游戏的时间
    /// </summary>
    private const string LocalLeaveTimeKey = "LeaveTime";
    //控制强制储存数据保证下次游戏从激活状态进入而不需要从登录游戏开始
    public bool SavingFlag = false;
    /// <summary>
    /// Field names must match the column names written by SaveDataToTable, because ReadDataToTable
    /// rebuilds this object from each row through NLSerialer.DeSerial. ChangeSceneState has no
    /// column, so SaveDataToTable does not write it.
    /// </summary>
    [Serializable]
    public class AccountData
    {
        public string Account;
        public string RoleName;
        public string SavingTime;
        /// <summary>
        /// 当前场景
        /// </summary>
        public int AtSceneID;
        public int AtSceneX;
        public int AtSceneY;
        /// <summary>
        /// 上次场景
        /// </summary>
        public int LastAtSceneID;
        /// <summary>
        /// 当前所在场景 Symbol
        /// </summary>
        public string AtSceneSymbol;
        /// <summary>
        /// 上次所在场景symbol
        /// </summary>
        public string LastAtSceneSymbol;
          /// <summary>
          /// 换场景状态标志判断
          /// </summary>
        public int ChangeSceneState;

        public int UserMaxLevel;

        /// <summary>
        /// Writes the "chapter1" fallback into the field rather than only returning it, so a later
        /// save persists it.
        /// </summary>
        public string GetLastAtSceneSymbol()
        {
            if (string.IsNullOrEmpty(LastAtSceneSymbol))
            {
                LastAtSceneSymbol = "chapter1";
            }
            return LastAtSceneSymbol;
        }
    }

    public AccountData m_CurData;
    /// <summary>
    /// 角色预制体
    /// </summary>
    public NRole RolePefab = null;
    /// <summary>
    /// 角色实例对象
    /// </summary>
    protected NRole m_Role;
    /// <summary>
    /// 天赋技能管理类
    /// </summary>
    [SerializeField]
    protected NGeniusSkills m_Skill;

    /// <summary>
    /// 设置是否已经初始化准备好
    /// </summary>
    public bool AccountReady = false;
    /// <summary>
    /// 游戏暂停切回
    /// </summary>
    private bool isGamePuaseBack;
    /// <summary>
    /// Set together with ReadRealtime, which holds Time.realtimeSinceStartup at that moment.
    /// LoginTime comes from the server reply, or from UtcNow or the saved leave time when the
    /// request fails.
    /// </summary>
    public DateTime LoginTime;
    public float ReadRealtime;
    /// <summary>
    /// 是否已经取得服务器时间 服务器时间只取一次
    /// </summary>
    private bool serverTimeReady;
    private DateTime ServerTime;
    private DateTime SavedLocalTime;
    private float LeaveTime;
    /// <summary>
    /// Appended to GlobalClass.ServerURLHeader to form the server time request URL.
    /// </summary>
    private string ServerTimeURL = "/GetServiceTime?";
    /// <summary>
    /// Stays true until the first offline calculation after launch reports AppQuitLeaveTime.
    /// </summary>
    private bool GameInto = true;
    public NRole Role
    {
        get
        {
            return m_Role;
        }
    }
    public NGeniusSkills GeniusSkill
    {
        get
        {
            return m_Skill;
        }
    }
    #endregion
    /// <summary>
    /// Registration comes before Read so the manager already holds this object when it loads; both
    /// calls are skipped when no NSavingManager instance exists.
    /// </summary>
    private void Awake()
    {
        if (NSavingManager.Instance != null)
        {
            NSavingManager.Instance.ResgisterSaveInterface(this);
        }
        //保证万无一失警报
        if (NSavingManager.Instance != null)
            NSavingManager.Instance.Read(this);

    }

    protected IEnumerator Init()
    {

        // An active RolePefab is already a scene object and is used as is; an inactive one is
        // cloned and the clone is parented under the account.
        if (RolePefab.gameObject.activeInHierarchy)
        {
            m_Role = RolePefab;
        }
        else
        {
            m_Role = Instantiate(RolePefab) as NRole;
            m_Role.transform.SetParent(this.transform);
        }
        if (m_Role != null)
        {
            m_Role.InitRole(m_CurData.RoleName);
            // Polls once per frame until InitRole has filled the role data, so AccountReady cannot
            // turn true before the role is usable.
            while (!m_Role.RoleDataReady)
            {
                yield return 0;
            }
        }

        if (m_Skill != null)
        {
            // The account name becomes the prefix of the skills' save key.
            m_Skill.Init(m_CurData.Account);
        }
        AccountReady = true;
        yield return 0;
    }

    public override NLTable SaveDataToTable()
    {
        // CharSplit is a shared setting on NLTable, so it is forced to a comma before this table
        // is built.
        if (!NLTable.CharSplit.Equals(','))
        {
            NLTable.CharSplit = ',';
        }
        NLTable itable = new NLTable();
        itable.AddColumn("Account");
        itable.AddColumn("RoleName");
        itable.AddColumn("SavingTime");
        itable.AddColumn("AtSceneID");
        itable.AddColumn("AtSceneX");
        itable.AddColumn("AtSceneY");
        itable.AddColumn("LastAtSceneID");
        itable.AddColumn("AtSceneSymbol");
        itable.AddColumn("LastAtSceneSymbol");
        itable.AddColumn("UserMaxLevel");
        // Refreshed on every save, so SavingTime records the local time of the last save.
        m_CurData.SavingTime = DateTime.Now.ToString();
        // Values must stay in the same order as the columns added above; this single row carries
        // the whole account.
        itable.Rows.Add(new NTRow(itable, new string[] {	m_CurData.Account,
														m_CurData.RoleName,
														m_CurData.SavingTime,
														m_CurData.AtSceneID.ToString(),
														m_CurData.AtSceneX.ToString(),
														m_CurData.AtSceneY.ToString(),
														m_CurData.LastAtSceneID.ToString(),
													m_CurData.AtSceneSymbol,
													m_CurData.LastAtSceneSymbol,
                                                    m_CurData.UserMaxLevel.ToString()}));
        return itable;
    }

    public override string SaveKey()
    {
        // Example: account "acc" and role "hero" give the key "acc_hero".
        string tmpkey = m_CurData.Account + "_" + m_CurData.RoleName;
        return tmpkey;
    }


    public override void ReadDataToTable(NLTable _Data)
    {
        if (_Data != null)
        {
            // Each row replaces m_CurData, so when there are several rows the last one wins.
            foreach (NTRow AtData in _Data.Rows)
            {
                NLIni tmpini = AtData.ToIni();
                this.m_CurData = NLSerialer.DeSerial<AccountData>(tmpini);
                Debug.Log("读取到了数据Accout");
            }
            StartCoroutine(Init());
        }
        else
        {
            if (NSavingManager.Instance != null)
            {
                if (m_CurData != null)
                {
                    // Empty names become "Default_Acc" and "Default_RN". The scene is reset to
                    // Scene_CreateRole, both symbols are cleared and the max level is set to 1,
                    // then everything is saved immediately.
                    if (string.IsNullOrEmpty(m_CurData.Account))
                        m_CurData.Account = "Default_Acc";
                    if (string.IsNullOrEmpty(m_CurData.RoleName))
                        m_CurData.RoleName = "Default_RN";
                    m_CurData.AtSceneID = (int)DefaultScene;
                    Debug.LogError("Unity---CurData.AtSceneID"+m_CurData.AtSceneID);
                    m_CurData.AtSceneSymbol = string.Empty;
                    m_CurData.LastAtSceneSymbol = string.Empty;
                    m_CurData.UserMaxLevel = 1;
                    NSavingManager.Instance.Save(this);
                }
                // On the null-table path Init starts only when a saving manager exists.
                StartCoroutine(Init());
            }
        }
    }

    /// <summary>
    /// 玩家游戏中的数据改变
    /// </summary>
    /// <param name="_AtScene"></param>
    public void UpdataCurData(int _AtScene, int _AtSceneX, int _AtSceneY)
    {
        // Changes only memory; the values reach storage on the next save.
        m_CurData.AtSceneID = _AtScene;
        m_CurData.AtSceneX = _AtSceneX;
        m_CurData.AtSceneY = _AtSceneY;
    }

    public void RoleChangeScene(int _AtScene, int _AtSceneX, int _AtSceneY, int _LastScene)
    {
        // Writes the same three fields as UpdataCurData.
        m_CurData.AtSceneID = _AtScene;
        m_CurData.AtSceneX = _AtSceneX;
        m_CurData.AtSceneY = _AtSceneY;
    }


    public void ReadData(string _Data)
    {

    }

    /// <summary>
    /// Reports the STable save mode, which matches the table-based SaveDataToTable and
    /// ReadDataToTable overrides.
    /// </summary>
    public SaveModle modle
    {
        get { return SaveModle.STable; }
    }

    public string SaveData()
    {
        return string.Empty;
    }

    #region 获取离线时间 宫内外分开处理
    /// <summary>
    /// 获取离线时间 并开启协程 等NET结果 分游戏创建 或者游戏中切回 计算方式有区分
    /// </summary>
    /// <param name="TimeCall"></param>
    /// <returns></returns>
    private IEnumerator getServerTime(GetLevelGameTime TimeCall)
    {
        // Runs only on the first call after launch, or after a resume flagged by
        // OnApplicationPause; otherwise it reports AnotherErro at once.
        if (!GameInto && !isGamePuaseBack)
        {
            if (TimeCall != null)
                TimeCall(0, GetLevelTimeState.AnotherErro);
            yield break;
        }
        if (m_Role != null)
        {
            //取得玩家服务器离开的时间
            NPropSaveData NPdata = m_Role.GetProperty(NRole.RolePropTpye.IPT_PROFITOFFTIME);
            // The leave time stored in PlayerPrefs picks the branch. If none is saved, only the
            // login time is fetched; a parseable value leads to the offline calculation; anything
            // else reports AnotherErro.
            string tmpLeaveLocalTime = PlayerPrefs.GetString(LocalLeaveTimeKey, string.Empty);
            if (string.IsNullOrEmpty(tmpLeaveLocalTime))
            {
                string url = GlobalClass.ServerURLHeader + ServerTimeURL;
                // The request body is a single form field "str" holding the player's UID.
                string tmpstr = "{\"id\"=\"" + GlobalClass.GlobalUID + "\"}";
                WWWForm wf = new WWWForm();
                wf.AddField("str", tmpstr);
                WWW www = new WWW(url, wf);
                // Yields one frame at a time until the request completes.
                while (!www.isDone)
                {
                    yield return 0;
                }
                if (www.isDone)
                {
                    if (string.IsNullOrEmpty(www.error))
                    {
                        string data = www.text;
                        DateTime time;
                        // On success this branch records the server time as LoginTime and ends
                        // without calling TimeCall; an unparsable reply changes nothing.
                        if (DateTime.TryParse(data, out time))
                        {
                            ServerTime = time;
                            LoginTime = ServerTime;
                            NFrame.Log("服务器登录时间 ======== "+LoginTime.ToString());
                        }
                    }
                    else 
                    {
                        if (TimeCall != null)
                        {
                            // On a request error the device clock in UTC stands in for the login
                            // time, and NetCallErro is reported.
                            LoginTime = DateTime.UtcNow;
                            ReadRealtime = Time.realtimeSinceStartup;
                            NFrame.Log("第一次服务器登录成功时间 储存为本地======== " + LoginTime.ToString());
                            TimeCall(0, GetLevelTimeState.NetCallErro);
                        }
                        yield break;
                    }
                }
                else
                {
                    if (TimeCall != null)
                    {
                        LoginTime = DateTime.UtcNow;
                        ReadRealtime = Time.realtimeSinceStartup;
                        yield break;
                    }
                }
            }
            else if (DateTime.TryParse(tmpLeaveLocalTime, out SavedLocalTime))
            {
                //只能用服务器时间
                 string url = GlobalClass.ServerURLHeader + ServerTimeURL;
                 // Sends the same server request as above; on error LoginTime falls back to the
                 // saved leave time and NetCallErro is reported.
                 string tmpstr = "{\"id\"=\"" + GlobalClass.GlobalUID + "\"}";
                WWWForm wf = new WWWForm();
                wf.AddField("str", tmpstr);
                WWW www = new WWW(url, wf);
                while (!www.isDone)
                {
                    yield return 0;
                }
                if (www.isDone)
                {
                    if (string.IsNullOrEmpty(www.error))
                    {

                        string data = www.text;
                        DateTime time;
                        if (DateTime.TryParse(data, out time))
                        {
                            ServerTime = time;
                            LoginTime = ServerTime;
                            ReadRealtime = Time.realtimeSinceStartup;
                        }
                    }
                    else
                    {
                        if (TimeCall != null)
                        {
                            LoginTime = SavedLocalTime;
                            ReadRealtime = Time.realtimeSinceStartup;
                            TimeCall(0, GetLevelTimeState.NetCallErro);
                        }
                        yield break;
                    }
                }
                NFrame.Log("服务器时间 ======== "+ServerTime.ToString());
                NFrame.Log("本地储存时间 ======== "+ SavedLocalTime.ToString());
                TimeSpan span = (ServerTime-SavedLocalTime);
                // The offline span comes from Heartbeat: the seconds between its server time and
                // server leave time, minus the total real time the game ran. Example: 3600 s
                // between them and 600 s of run time give 3000.
                LeaveTime = (float) (Heartbeat.ServerTime - Heartbeat.ServerLeaveTime).TotalSeconds - Heartbeat._GameRun_TotalRealTime;
                Debug.LogError("LeaveTime: " + LeaveTime + "===================================================================================");
              
                // The result is capped at the IPT_PROFITOFFTIME property value; for example, 3000
                // with a cap of 1800 reports 1800.
                NFrame.Log("离线最长时限 ======== "+ NPdata.Value);
                //挂机时长比总时间长
                if(LeaveTime > NPdata.Value)
                    LeaveTime = NPdata.Value;
                NFrame.Log("最终计算完成 ======== "+ LeaveTime);
                //游戏创建
                if (GameInto)
                {
                    // Launch path: after reporting AppQuitLeaveTime it clears both flags and
                    // LeaveTime, so later calls stop at the guard until the next resume.
                    TimeCall(LeaveTime, GetLevelTimeState.AppQuitLeaveTime);
                    GameInto = false;
                    isGamePuaseBack = false;
                    LeaveTime = 0;
                    ReadRealtime = Time.realtimeSinceStartup;
                    yield break;
                }
                //游戏暂停切回
                if (isGamePuaseBack)
                {
                    // Resume path: reports AppPauseLeaveTime, then does the same reset.
                    TimeCall(LeaveTime, GetLevelTimeState.AppPauseLeaveTime);
                    GameInto = false;
                    isGamePuaseBack = false;
                    LeaveTime = 0;
                    ReadRealtime = Time.realtimeSinceStartup;
                    yield break;
                }
            }
            else
            {
                // Reached when the saved leave time cannot be parsed as a DateTime.
                TimeCall(0, GetLevelTimeState.AnotherErro);
                LeaveTime = 0;
                ReadRealtime = Time.realtimeSinceStartup;
            }
        }
        yield return 0;
    }

    public void GameOffLineTime(GetLevelGameTime TimeCall)
    {
        // The callback fires at least one frame later, after the request completes, and only while
        // this component stays active to run the coroutine.
        StartCoroutine(getServerTime(TimeCall));
    } 
    #endregion

    public void OnApplicationQuit()
    {
        NFrame.AddMessage(80005, "Account", "NO_ALL", 0, 0, null);
    }

    public void OnApplicationPause( bool pause)
    {
        //如果是暂停
        if (pause)
        {
        }
        else
        {
            // A pause does nothing; a resume clears SavingFlag.
            SavingFlag = false;
            NFrame.Log("发送游戏回复到主场景调用回复数据 ======== " + LeaveTime);
            if (TPMainCityModural_Root.Instance != null && TPMainCityModural_Root.Instance.m_Production != null)
            {
               
                // Set before GatherOffLineRes, so a getServerTime run started afterwards takes the
                // AppPauseLeaveTime path. Without a main city production the flag stays unset and
                // the guard rejects the next request.
                isGamePuaseBack = true;
                TPMainCityModural_Root.Instance.m_Production.GatherOffLineRes(); 
            }
        }
    }
}
