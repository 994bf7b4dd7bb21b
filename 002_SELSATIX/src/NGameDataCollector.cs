/*
 * Counts in-game log events per log name and info key, saves the counts per role, and fires
 * one-shot callbacks when a watched log/info pair is first reported. Static entry points forward
 * to the single instance set in Awake. AddLog calls are queued until __Initlize has loaded the
 * settings and both saves, and are then replayed in order. Each accepted log updates m_DataDict,
 * runs the event checks, feeds m_Viewer, and rewrites both saves. An empty info string is always
 * stored under the key "NULL", and the event table also treats "*" as a match for any info.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using SELSATIX.U3D.Frame;

public class NGameDataCollector : MonoBehaviour
{
    /// <summary>
    /// Message ID posted through NFrame.AddMessage whenever a log name or an info key is recorded
    /// for the first time.
    /// </summary>
    private const int LOG_MESSAGE = 11740;

    public delegate void LogEventCallback(string _Log, string _Info, int _Param);

    /// <summary>
    /// One-shot event slot. m_State counts how often it has fired, so once it is above zero the
    /// slot is spent and its callbacks are never invoked again.
    /// </summary>
    public class LogEventData
    {
        public LogEventCallback m_OnEventCallback;
        public int m_State;
        public LogEventData()
        {
            m_State = 0;
            m_OnEventCallback = null;
        }

        /// <summary>
        /// m_State is incremented even when no callback is attached, so a log that arrives before
        /// anyone registers still uses up the slot, and later registrations are then refused.
        /// </summary>
        public void OnEventTriger(string _log , string _info , int _param)
        {
            if (m_State > 0)
            {
                return;
            }

            if (m_OnEventCallback != null)
            {
                m_OnEventCallback(_log,_info,_param);
            }
            m_State++;
        }
    }

    /// <summary>
    /// Inspector entry that chooses how a log name is counted: Add sums the reported values, Global
    /// only records that an info key has occurred.
    /// </summary>
    [System.Serializable]
    public  class LogSettingToken
    {
        public string m_ID;
        public ProcessType m_Type;

        public enum ProcessType
        {
            Add ,
            Global
        }
    }

    /// <summary>
    /// Set in Awake. Every static method checks it and returns a default value while it is null.
    /// </summary>
    private static NGameDataCollector m_Instance;
    //情報設定
    public List<LogSettingToken> m_LogSetting;
    //Log参照変数
    private LogEventCallback m_OnLogEvent;

    public  NGameDataLogViewer m_Viewer;

    //Log情報設定リスト<log名、<設定>>
    private Dictionary<string, LogSettingToken> m_LogSettingDict = new Dictionary<string, LogSettingToken>();
    //Logとして集計される情報 <Log名、<Log詳細、回数>>
    private Dictionary<string, Dictionary<string, int>> m_DataDict = new Dictionary<string, Dictionary<string, int>>();

    //Logのイベント <Log名、<Log詳細、LogEventData＞＞
    private Dictionary<string, Dictionary<string, LogEventData>> m_LogEventDict = new Dictionary<string, Dictionary<string, LogEventData>>();

    //初期化完了前に追加されたLog
    private bool m_IsReady = false;
    /// <summary>
    /// Closures for AddLog calls made before m_IsReady is set. __Initlize replays them after both
    /// saves are loaded.
    /// </summary>
    private List<Action> m_PendingLogs = new List<Action>();
   

    /// <summary>
    /// The instance is published in Awake so that static registrations made in other Start methods
    /// can already reach it.
    /// </summary>
    public void Awake()
    {
        m_Instance = this;

    }

    public void Start()
    {
        Initlize();

    }

    /// <summary>
    /// Loading runs as a coroutine because it has to wait for the frame and the account over
    /// several frames.
    /// </summary>
    public void Initlize()
    {
        StartCoroutine(__Initlize());
    }

    /// <summary>
    /// Static, so __Initlize appends the role name to the shared value. OnDestroy restores the base
    /// string so that a later instance does not append a second time.
    /// </summary>
    public static string m_SavePath = "AchieveSavePath";
    public IEnumerator __Initlize()
    {
        // Polls once per frame until NFrame reports done and the account is ready, because the
        // role name is needed for the save key.
        while (!NFrame.IsDone() || !NFrame.Account.AccountReady) 
        {
            yield return null;
        }
        // Per-role keys. For example, role "Ann" reads and writes "AchieveSavePathAnn" and
        // "AchieveSavePathAnn_LogEvent".
        m_SavePath += NFrame.Account.m_CurData.RoleName;
        // Dictionary.Add throws on a repeated m_ID, so each configured ID must be unique.
        foreach (LogSettingToken item in m_LogSetting)
        {
            if (item != null)
            {
                m_LogSettingDict.Add(item.m_ID,item);
            }
        }

        yield return null;

        //ロード処理
        
        ReadSave();

        yield return null;

        // Restores each event slot's m_State. Slots that fired in an earlier session therefore
        // stay spent and will refuse new callbacks.
        ReadLogEventsSave();

        // The flag is set before the replay, so replayed __AddLog calls run normally instead of
        // being queued again.
        m_IsReady = true;
        // The queue is copied and cleared before the replay, so the loop walks a fixed snapshot.
        List<Action> tmpPending = new List<Action>(m_PendingLogs);
        m_PendingLogs.Clear();
        foreach (Action tmpLog in tmpPending)
        {
            tmpLog();
        }
    }
    /// <summary>
    /// Parses the format written by WriteSave: records separated by '#', then log and info
    /// separated by '\t', then info and count separated by '$'. The first value wins for a repeated
    /// info key. Counts that fail int parsing are skipped, but the log entry is still created.
    /// </summary>
    private void ReadSave()
    {
        string tmpSave = PlayerPrefs.GetString(m_SavePath);
        if (string.IsNullOrEmpty(tmpSave))
        {
            return;
        }

        string[] tmpSplit = tmpSave.Split('#');
        foreach (string item in tmpSplit)
        {
            if (string.IsNullOrEmpty(item))
            {
                continue;
            }

            string[] tmpItem = item.Split('\t');
            if (tmpItem.Length >= 2)
            {
                if (!m_DataDict.ContainsKey(tmpItem[0]))
                {
                    m_DataDict.Add(tmpItem[0], new Dictionary<string,int>());
                }

                // Example: the record "kill\tslime$3" gives m_DataDict["kill"]["slime"] = 3.
                string[]  tmpData = tmpItem[1].Split('$');
                if (tmpData.Length >= 2 && !m_DataDict[tmpItem[0]].ContainsKey(tmpData[0]))
                {
                    int tmpNum = 0;
                    if (int.TryParse(tmpData[1], out tmpNum))
                    {
                        m_DataDict[tmpItem[0]].Add(tmpData[0], tmpNum);
                    }
                    
                }
            }

        }


    }
    /// <summary>
    /// Rebuilds the whole save string from m_DataDict on every call and then saves the event states
    /// too. Each pair becomes "log\tinfo$count#".
    /// </summary>
    private void WriteSave()
    {
        if (m_DataDict == null)
        {
            return;
        }

        string tmpSave = string.Empty;
        foreach (KeyValuePair<string,Dictionary<string,int>> item in m_DataDict)
        {
            foreach (KeyValuePair<string,int> item2 in item.Value)
            {
                tmpSave += item.Key + "\t" + item2.Key + "$" + item2.Value + "#";
            }
        }

        NSavingManager.SaveString(m_SavePath, tmpSave);
        SaveLogEvents();
    }


    /// <summary>
    /// Central path for a log: queue it if not ready, otherwise count it, check events, add it to
    /// the viewer, and save. A log name without a settings entry is counted as Global.
    /// </summary>
    private void __AddLog(string _Log , string _Info , int _Param)
    {
        if (!m_IsReady)
        {
            // Captures the arguments so the call can be repeated unchanged once initialisation is
            // finished.
            m_PendingLogs.Add(() => __AddLog(_Log, _Info, _Param));
            return;
        }

        LogSettingToken tmpSetting = null;
        int tmpNum = 0;
        if (!m_LogSettingDict.TryGetValue(_Log, out tmpSetting))
        {
            // tmpNum is the value passed on to the event checks and the viewer. Global logs always
            // pass 1.
            tmpNum = OnAddGlobalLog(_Log,_Info);
        }
        else
        {
            switch (tmpSetting.m_Type)
            {
                case LogSettingToken.ProcessType.Add:
                    tmpNum = OnAddAddedLog(_Log, _Info, _Param);
                    break;

                case LogSettingToken.ProcessType.Global:
                    tmpNum = OnAddGlobalLog(_Log, _Info);
                    break;
            }

        }

        //イベントのチェック
        CheckLogEvent(_Log, _Info, tmpNum);

        //ViewerにLog追加
        if (m_Viewer != null)
        {
            // The viewer receives both the value just reported and the stored running value, and
            // it uses the running value to pick a text line.
            m_Viewer.AddToLogPool(_Log, _Info,_Param, tmpNum);
        }

        // Saves after every log, so both saves are rewritten once per AddLog call.
        WriteSave();


    }

    /// <summary>
    /// Records only whether an info key exists. A key is added with the value 1 and never
    /// increased, and the method returns 1 whether or not the key was new.
    /// </summary>
    private int OnAddGlobalLog(string _Log, string _Info)
    {
        Dictionary<string, int> tmpLog = null;
        if (!m_DataDict.TryGetValue(_Log, out tmpLog))
        {
            tmpLog = new Dictionary<string, int>();
            m_DataDict.Add(_Log, tmpLog);

            // Posted once for the first info of a new log name, and the branches below post again
            // for the new key, so a brand-new pair posts two messages.
            NFrame.AddMessage(LOG_MESSAGE, "Log","NO_ALL",0,0,_Info);
        }

        if (string.IsNullOrEmpty(_Info))
        {

            if (!tmpLog.ContainsKey("NULL"))
            {
                tmpLog.Add("NULL", 1);
                NFrame.AddMessage(LOG_MESSAGE, "Log","NO_ALL",0,0,_Info);
            }
        }

        else if (!tmpLog.ContainsKey(_Info))
        {
            tmpLog.Add(_Info, 1);
            NFrame.AddMessage(LOG_MESSAGE, "Log","NO_ALL",0,0,_Info);
        }


        return 1;

    }

    /// <summary>
    /// Sums _Param per info key. It returns the new total when the key already existed, and returns
    /// 0 when this call created the key. For example, the calls (kill, slime, 2) then (kill, slime,
    /// 3) return 0 and then 5.
    /// </summary>
    private int OnAddAddedLog(string _Log, string _Info , int _Param)
    {
        Dictionary<string, int> tmpLog = null;
        if (!m_DataDict.TryGetValue(_Log, out tmpLog))
        {
            tmpLog = new Dictionary<string, int>();
            m_DataDict.Add(_Log, tmpLog);

            NFrame.AddMessage(LOG_MESSAGE, "Log","NO_ALL",0,0,_Info);
        }
        
        int tmpNum = 0;
        if (string.IsNullOrEmpty(_Info))
        {

            if (!tmpLog.ContainsKey("NULL"))
            {
                tmpLog.Add("NULL", _Param);
                NFrame.AddMessage(LOG_MESSAGE, "Log", "NO_ALL",0,0,_Info);
            }
            else
            {
                tmpLog["NULL"] += _Param;
                tmpNum = tmpLog["NULL"];
            }
        }

        else if (!tmpLog.ContainsKey(_Info))
        {
            tmpLog.Add(_Info, _Param);
            NFrame.AddMessage(LOG_MESSAGE, "Log", "NO_ALL",0,0,_Info);
        }
        else
        {
            tmpLog[_Info] += _Param;
            tmpNum = tmpLog[_Info];
        }


        return tmpNum;
    }

    //返り値-100で情報無し
    private int __GetLogData(string _Log, string _Info)
    {
        // Returns the stored count for the pair, with empty info looked up under "NULL", or -100
        // when the log name or the key is unknown.
        Dictionary<string, int> tmpLog = null;
        if (m_DataDict.TryGetValue(_Log, out tmpLog))
        {
            int tmpNum = -100;
            if (string.IsNullOrEmpty(_Info))
            {
                if (tmpLog.TryGetValue("NULL", out tmpNum))
                {
                    return tmpNum;
                }
            }
            
            else if (tmpLog.TryGetValue(_Info, out tmpNum))
            {
                return tmpNum;
            }
            
        }
        return -100;
    }

    /// <summary>
    /// Compares the stored count with _Param using the operator named in _Sign. "have" and
    /// "not_have" ignore _Param, and an unknown sign yields false.
    /// </summary>
    private bool __CheckCond(string _LogID ,string _Info ,string _Sign , int _Param)
    {
        int tmpNum = GetLogData(_LogID, _Info);
        bool tmpOverall = false;

        // An unrecorded pair reads as -100. For example, "not_have" is true for it, and "less"
        // with _Param 0 is also true.
        switch (_Sign)
        {
            case "have":
                if (tmpNum > 0)
                {
                    tmpOverall = true;
                }
                break;

            case "not_have":
                if (tmpNum < 1)
                {
                    tmpOverall = true;
                }
                break;

            case "equal":
                tmpOverall = tmpNum == _Param;
                break;

            case "not_equal":
                tmpOverall = tmpNum != _Param;
                break;

            case "greater":
                tmpOverall = tmpNum > _Param;
                break;

            case "not_greater":
                tmpOverall = tmpNum <= _Param;
                break;

            case "less":
                tmpOverall = tmpNum < _Param;
                break;



            case "not_less":
                tmpOverall = tmpNum >= _Param;
                break;
        }


        return tmpOverall;
    }

    #region 公開メソッド
    /// <summary>
    /// Does nothing when no collector exists, so calls made before Awake are lost rather than
    /// queued.
    /// </summary>
    public static void AddLog(string _Log , string _Info , int _Param)
    {
        if (m_Instance == null)
        {
            return;
        }

        m_Instance.__AddLog(_Log,_Info,_Param);
    }

    public static int GetLogData(string _Log, string _Info)
    {
        if (m_Instance == null)
        {
            return -100;
        }

        return m_Instance.__GetLogData(_Log, _Info);
    }

    /// <summary>
    /// Returns true when no collector exists, so the condition passes by default.
    /// </summary>
    public static bool CheckCond(string _LogID ,string _Info ,string _Sign , int _Param)
    {
        if (m_Instance == null)
        {
            return true;
        }

        return m_Instance.__CheckCond(_LogID, _Info, _Sign,_Param);
    }
    #endregion

    /// <summary>
    /// Stores only m_State for each slot as "log\tinfo$state#", under the role's save key with
    /// "_LogEvent" appended.
    /// </summary>
    private void SaveLogEvents()
    {
        if (m_LogEventDict == null)
        {
            return;
        }

        string tmpSave = string.Empty;
        foreach (KeyValuePair<string, Dictionary<string, LogEventData>> item in m_LogEventDict)
        {
            foreach (KeyValuePair<string, LogEventData> item2 in item.Value)
            {
                if (item2.Value != null)
                {
                    tmpSave += item.Key + "\t" + item2.Key + "$" + item2.Value.m_State + "#";
                }
                
            }
        }

        NSavingManager.SaveString(m_SavePath + "_LogEvent", tmpSave);
    }

    /// <summary>
    /// Rebuilds slots with no callback and with the saved m_State. Slots saved at 0 can still fire
    /// and accept registrations.
    /// </summary>
    private void ReadLogEventsSave()
    {
        string tmpSave = PlayerPrefs.GetString(m_SavePath + "_LogEvent");
        if (string.IsNullOrEmpty(tmpSave))
        {
            return;
        }

        string[] tmpSplit = tmpSave.Split('#');
        foreach (string item in tmpSplit)
        {
            if (string.IsNullOrEmpty(item))
            {
                continue;
            }

            string[] tmpItem = item.Split('\t');
            if (tmpItem.Length >= 2)
            {
                if (!m_LogEventDict.ContainsKey(tmpItem[0]))
                {
                    m_LogEventDict.Add(tmpItem[0], new Dictionary<string, LogEventData>());
                }

                string[] tmpData = tmpItem[1].Split('$');
                if (tmpData.Length >= 2 && !m_LogEventDict[tmpItem[0]].ContainsKey(tmpData[0]))
                {
                    int tmpNum = 0;
                    if (int.TryParse(tmpData[1], out tmpNum))
                    {
                        // The slot is built from the saved state alone. Callbacks are attached
                        // later through RegisterLogEvent.
                        LogEventData tmpEvent = new LogEventData();
                        tmpEvent.m_State += tmpNum;
                        m_LogEventDict[tmpItem[0]].Add(tmpData[0], tmpEvent);
                    }

                }
            }

        }
    }



    //ログの戻しイベントの関数
    private void CheckLogEvent(string _Log , string _Info , int _Param)
    {
        // Global listeners run on every log, every time. Only the per-pair slots below are
        // one-shot.
        if (m_OnLogEvent != null)
        {
            m_OnLogEvent(_Log,_Info,_Param);
        }

        Dictionary<string, LogEventData> tmpEventDict = null;
        if (!m_LogEventDict.TryGetValue(_Log, out tmpEventDict))
        {
            return;
        }

        if (string.IsNullOrEmpty(_Info))
        {
            if (tmpEventDict.ContainsKey("NULL"))
            {
                tmpEventDict["NULL"].OnEventTriger(_Log,_Info,_Param);

            }
        }
        else if(tmpEventDict.ContainsKey(_Info))
        {
            tmpEventDict[_Info].OnEventTriger(_Log,_Info,_Param);
        }

        // The "*" slot fires on the first log of this name with any info, in addition to any
        // exact-match slot.
        if (tmpEventDict.ContainsKey("*"))
        {
            tmpEventDict["*"].OnEventTriger(_Log,_Info,_Param);
        }

    }

    //ログイベントの追加
    private bool __RegisterLogEvent(string _Log , string _Info ,LogEventCallback _EventCallback )
    {
        // Attaches the callback to the slot for the pair, creating the slot if needed. It returns
        // false for a null callback or a slot that has already fired, and several callbacks on one
        // slot combine into one delegate.
        if (_EventCallback == null)
        {
            return false;
        }

        bool tmpRegistered = false;

        Dictionary<string, LogEventData> tmpEventDict = null;
        if (!m_LogEventDict.TryGetValue(_Log, out tmpEventDict))
        {
            tmpEventDict = new Dictionary<string, LogEventData>();
            m_LogEventDict.Add(_Log,tmpEventDict);
        }
        if (string.IsNullOrEmpty(_Info))
        {
            if (!tmpEventDict.ContainsKey("NULL"))
            {
                LogEventData tmpEvent = new LogEventData();
                tmpEvent.m_OnEventCallback += _EventCallback;
                tmpEventDict.Add("NULL", tmpEvent);
                tmpRegistered = true;
            }
            else if (tmpEventDict["NULL"].m_State <= 0)
            {
                // A slot that has not fired yet collects additional callbacks, and all of them run
                // when it fires.
                tmpEventDict["NULL"].m_OnEventCallback += _EventCallback;
                tmpRegistered = true;
            }
        }
        else if (!tmpEventDict.ContainsKey(_Info))
        {
            LogEventData tmpEvent = new LogEventData();
            tmpEvent.m_OnEventCallback += _EventCallback;
            tmpEventDict.Add(_Info, tmpEvent);

            tmpRegistered = true;
        }
        else if(tmpEventDict[_Info].m_State <= 0)
        {
            tmpEventDict[_Info].m_OnEventCallback += _EventCallback;
            tmpRegistered = true;
        }


        return tmpRegistered;
    }

    //ログイベントの追加
    public static bool RegisterLogEvent(string _Log , string _Info ,LogEventCallback _EventCallback )
    {
        // Returns false when no collector exists. Callers use that result to decide whether to
        // prepare for the event.
        if (m_Instance != null)
        {
            return m_Instance.__RegisterLogEvent(_Log ,_Info, _EventCallback);
        }
        return false;
    }

    //ログイベントの追加
    public static bool RegisterLogEvent(LogEventCallback _EventCallback )
    {
        // Subscribes to every log with no one-shot limit. It works before initialisation because
        // m_Instance is set in Awake.
        if (m_Instance != null)
        {
            if (_EventCallback != null)
            {
                m_Instance.m_OnLogEvent += _EventCallback;
                return true;
            }
           
        }
        return false;
    }

    /// <summary>
    /// Register replaces the viewer's single callback, so this drops any earlier listener.
    /// </summary>
    public static void RegisterUIToViewer(NGameDataLogViewer.DataLogMSG _OnLog)
    {
        if (m_Instance == null || m_Instance.m_Viewer == null || _OnLog == null)
        {
            return;
        }
        else
        {
            m_Instance.m_Viewer.Register(_OnLog);
        }
    }

    public static NGameDataLogViewer GetViewer()
    {
        if (m_Instance == null)
        {
            return null;
        }
        else
        {
            return m_Instance.m_Viewer;
        }
    }

    /// <summary>
    /// Restores the base save path so the next instance can append its own role name.
    /// </summary>
    public void OnDestroy()
    {
        m_SavePath = "AchieveSavePath";
    }
}
