/*
 * Keeps game time in step with a web server. It fetches a server clock, counts real play seconds
 * in FixedUpdate, and writes login time, leave time and total play seconds to PlayerPrefs when the
 * app pauses or quits. MakeHeartbeatUrl must run first: it sets the URLs and starts the heartbeat
 * request. FixedUpdate starts the leave-time request once GlobalClass.GlobalUID is non-empty. The
 * coroutines and the save handlers share the static ServerTime, ServerLeaveTime and
 * _GameRun_TotalRealTime. Both save paths compute leave time as the server time plus the seconds
 * counted since then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Heartbeat : MonoBehaviour
{
    // PlayerPrefs keys
    private const string ServerTimeKey = "ServerTime";
    private const string ServerLeaveTimeKey = "ServerLeaveTime";
    /// <summary>
    /// Number of FixedUpdate calls that count as one second of play. 50 matches a fixed step of
    /// 0.02 s.
    /// </summary>
    private const int FixedTimeStep = 50;

    private bool isPause;
    public static bool getServerTime = false;
    public static DateTime ServerTime;

    public static DateTime ServerLeaveTime;
    public static bool HaveGetServerLeaveTime = false;

    public static float _GameOnceRunTime = 0;
    public static float _GameRealRunTime = 0;
    public static DateTime _GameStartUtcTime = new DateTime();

    public static DateTime tmpHeartbeat;
   
        /// <summary>
        /// 累计真实运行时间;
        /// </summary>
    public static float _GameRun_TotalRealTime = 0;

    // 1-触发计数
    public static int FixedUpdateCounter = 0;

    // 服务器时间URL
    private string GameCentIDUrl = "/GetOffLineTime?";
    public string ServerTimeUrlOrg = string.Empty;
    private string ServerTimeUrl = "/GetServiceTime?";
    private string ServerLeaveTimeUrl = string.Empty;
    bool pauseFirst = false;
    float pauseStartTime;

    bool pauseFinished = true;
    /// <summary>
    /// Part of _GameRun_TotalRealTime already added to the stored total, so a later save adds only
    /// the seconds counted since.
    /// </summary>
    float savedRunTime = 0f;
    public static float _pauseTotalTime = 0f;



    public static string _LeaveTimeKey = "New_LeaveTime";
    public static string _LoginTimeKey = "New_LoginTime";
    public static string _GameTotalRealTimeKey = "New_GameTotalRealTime";
    public static float _GameHearbeatTime = 5.0f;
    #region Coroutine

    //发送心跳信息给WebServer
    public void MakeHeartbeatUrl(string _hearbeaturl)
    {
        ServerTime = Convert.ToDateTime("1900-1-1");
        ServerLeaveTime = Convert.ToDateTime("1900-1-1");

        // 赋值服务器url
        if (_hearbeaturl != String.Empty)
        {
            // An empty argument keeps the base URL already held in ServerTimeUrlOrg, which is
            // public and so can also be set in the Inspector.
            ServerTimeUrlOrg = _hearbeaturl;
        }

        if (ServerTimeUrl == string.Empty)
        {
            ServerTimeUrl = ServerTimeUrlOrg + GameCentIDUrl;
        }

        if (ServerLeaveTimeUrl == string.Empty)
        {
            ServerLeaveTimeUrl = ServerTimeUrlOrg + "/ServerLeaveTime";
        }
        /*初始化Hearbeat时间*/
        ServerTime = System.DateTime.UtcNow;
        // Until the request answers, ServerTime holds local UTC, so a pause or quit in the
        // meantime still has a base time to save.
        StartCoroutine(GetServerHeartbeat());
    }
    private IEnumerator GetServerHeartbeat()
    {

        string url = GlobalClass.ServerURLHeader + ServerTimeUrl;
        // The user id is wrapped in this literal text and posted as form field "str".
        // GetServerLeaveTime sends the same shape.
        string temp002 = "{\"id\"=\"" + GlobalClass.GlobalUID + "\"}";
        WWWForm wf = new WWWForm();
        wf.AddField("str", temp002);

        WWW www = new WWW(url, wf);
      
        // Polls once per frame until the download ends, so the isDone check below is already true
        // when reached.
        while (!www.isDone)
        {
            yield return 1;
        }
        if (www.isDone)
        {
            if (String.IsNullOrEmpty(www.error))
            {
                string data = www.text;
                DateTime time;
                // If the reply does not parse, neither ServerTime nor getServerTime changes, and
                // the local UTC set in MakeHeartbeatUrl stays.
                if (DateTime.TryParse(data, out time))
                {
                    ServerTime = time;
                    getServerTime = true;
                    yield break;
                }
            }
            else
            {
                //网络问题，返回本地 UTC 时间
                ServerTime = System.DateTime.UtcNow;
                yield break;
            }
        }
    }

    //拿到上次离开的时间
    private IEnumerator GetServerLeaveTime()
    {
        string url = GlobalClass.ServerURLHeader + GameCentIDUrl;
        string temp002 = "{\"id\"=\"" + GlobalClass.GlobalUID + "\"}";
        Debug.LogError(url + temp002);
        WWWForm wf = new WWWForm();
        wf.AddField("str", temp002);



        WWW www = new WWW(url, wf);

        while (!www.isDone)
        {
            yield return 0;
        }
        if (www.isDone)
        {
            if (String.IsNullOrEmpty(www.error))
            {
                string data = www.text;
                // The reply must have at least three comma-separated fields. For "a,b,c", b
                // becomes ServerTime and c becomes ServerLeaveTime; field 0 is not read.
                string[] ts = data.Split(new char[] { ',' });
                DateTime time;
                if (DateTime.TryParse(ts[1], out time))
                {
                    ServerTime = time;
                }
                DateTime time1;
                if (DateTime.TryParse(ts[2], out time1))
                {
                    ServerLeaveTime = time1;
                    Debug.LogError("ServerTime: " + ServerTime.ToString() + " ServerLeaveTime: " + ServerLeaveTime.ToString() + "==================================================================================");
                    yield break;
                }
            }
            else
            {
                //本地 UTC 时间
              
                ServerTime = System.DateTime.UtcNow;
                yield break;
            }
        }
    }
    #endregion

    // 计算游戏在Awake后运行的真实时间
    private void CalcLocalGameRunTotalRealTime(int counter)
    {
        // Example: after 50 calls the total goes up by one second and the counter restarts at 0.
        // At 0.02 s per step that is one real second.
        FixedUpdateCounter++;
        if (FixedUpdateCounter >= FixedTimeStep)
        {
            _GameRun_TotalRealTime++;
            FixedUpdateCounter = 0;
        }
    }

    // Use this for initialization
    void Start () {
		
	}	

    void FixedUpdate()
    {
        #region Server Leave time

        #region 计算本次游戏重启到关闭（或者杀死进程）这次的真实运行时间
        // The flag is set before the coroutine starts so the next tick does not start a second
        // request. Being static, it is shared by every Heartbeat instance.
        if (GlobalClass.GlobalUID != string.Empty && !HaveGetServerLeaveTime)
        {
            HaveGetServerLeaveTime = true;
            StartCoroutine(GetServerLeaveTime());
        }
        #endregion

        #endregion 

        #region 一秒钟执行50次
        // Each FixedUpdate tick counts one step toward the next whole second.
        CalcLocalGameRunTotalRealTime(FixedUpdateCounter);
        #endregion


    }
    
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // pauseFirst is never reset, so only the first pause of a session writes these keys.
            // Quit writes them again.
            if (!pauseFirst)
            {
                pauseFirst = true;
                pauseFinished = false;

                // Example: server time 10:00:00 plus 90 counted seconds gives a leave time of
                // 10:01:30.
                DateTime b = ServerTime + TimeSpan.FromSeconds(_GameRun_TotalRealTime);
                string abc = b.ToString();
                PlayerPrefs.SetString(_LeaveTimeKey, abc);
                // The same leave time is also written under the plain "LeaveTime" key.
                PlayerPrefs.SetString("LeaveTime", abc);
                PlayerPrefs.SetString(_LoginTimeKey, ServerTime.ToString());

                // Example: stored total 100, 30 seconds counted, nothing saved yet, so 130 is
                // written and savedRunTime becomes 30.
                float storedTotalTime = ReadGameTotalRealTime();
				// This key is stored as an int here and at quit; only seconds not yet stored are added.
				PlayerPrefs.SetInt(_GameTotalRealTimeKey, (int)(storedTotalTime + _GameRun_TotalRealTime - savedRunTime));
				// This mark stops the same seconds from being added again at quit.
				savedRunTime = _GameRun_TotalRealTime;
          
				PlayerPrefs.SetString(ServerLeaveTimeKey, ServerLeaveTime.ToString());
                #region
				Debug.LogError("######LoginTime : " + ServerTime.ToString());
				Debug.LogError("######LeaveTime : " + abc);
				Debug.LogError("######GameTime : " + _GameRun_TotalRealTime.ToString());
                #endregion
            }
        }
        else
        {
            if (!pauseFinished)
            {
                // pauseFinished ensures the pause length is added only once, after the pause that
                // did the saving.
                _pauseTotalTime += (Time.realtimeSinceStartup - pauseStartTime);
                pauseFinished = true;
            }
         
        }
    }

    private float ReadGameTotalRealTime()
    {
        // A zero int falls back to a float stored under the same key; if neither exists, the
        // result is 0.
        int stored = PlayerPrefs.GetInt(_GameTotalRealTimeKey, 0);
        return stored != 0 ? stored : PlayerPrefs.GetFloat(_GameTotalRealTimeKey, 0);
    }

    void OnApplicationQuit()
    {
        /*关闭游戏消息*/
        SELSATIX.U3D.Frame.NFrame.AddMessage(80005, "Account", "NO_ALL",0, 0);
      /*LeaveTime = Server time + Total Real Time this.*/
        DateTime b = ServerTime + TimeSpan.FromSeconds(_GameRun_TotalRealTime);
        // Quit repeats the pause save with the current counters.
        string abc = b.ToString();  
        PlayerPrefs.SetString(_LeaveTimeKey,abc);
        PlayerPrefs.SetString("LeaveTime",abc);
        PlayerPrefs.SetString(_LoginTimeKey, ServerTime.ToString());
        float storedTotalTime = ReadGameTotalRealTime();
        // Continuing the example: a quit with 45 counted writes 130 + 45 − 30 = 145.
        PlayerPrefs.SetInt(_GameTotalRealTimeKey, (int)(storedTotalTime + _GameRun_TotalRealTime - savedRunTime));
        savedRunTime = _GameRun_TotalRealTime;
        PlayerPrefs.SetString(ServerLeaveTimeKey, ServerLeaveTime.ToString());

    }

   }
