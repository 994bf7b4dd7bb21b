/*
 * Turns collected logs into display lines and keeps a bounded history for the UI. A text table,
 * loaded from a downloaded asset bundle or from Resources, maps each "log[info]" key and the
 * stored running value to a format string. Each formatted line gets a rising UID. Lines are pushed
 * to one registered callback, and GetNewLogs hands over whatever that callback has not seen yet.
 * m_UICursor records the last UID delivered, so the push path and the pull path share it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SELSATIX.U3D.Frame;

public class NGameDataLogViewer : MonoBehaviour
{
    /// <summary>
    /// Only one callback is held at a time, and Register overwrites it.
    /// </summary>
    public delegate void DataLogMSG(DataLog _Log);

    public class DataLog
    {
        public int m_UID;
        public string m_Log;
        public int m_Param;
    }

    /// <summary>
    /// One table row: the log key to match, the format text, and an operator with a value that is
    /// tested against the running value.
    /// </summary>
    private class LanguageSetting
    {
        public string log = string.Empty;
        public string info = string.Empty;
        public string operater = string.Empty;
        public int value;
    }

    //log列に保存できる量
    public int m_MaxCount = 30;

    //log列
    private List<DataLog> m_DataLogs;

    //通知関数
    private DataLogMSG m_OnGetLog;

    //UI側に送った最後のLogのID
    private int m_UICursor = -1;

    //ログ
    private List<LanguageSetting> m_LgSetting;

    public string m_filePath;
    /// <summary>
    /// Static counter read through LogID, which returns the current value and then increments it.
    /// Start resets it to 0.
    /// </summary>
    static int m_ID = 0;
    int LogID
    {
        get
        {
            return m_ID++;
        }
    }

    public void Start()
    {
        m_ID = 0;
        StartCoroutine(LoadLogSetting());
    }

    public void Register(DataLogMSG _OnLog)
    {
        m_OnGetLog = _OnLog;
    }

    public void UnRegister()
    {
        m_OnGetLog = null;
    }

    /// <summary>
    /// Nothing is added until the table is loaded, or when no row matches the key and the running
    /// value.
    /// </summary>
    public void AddToLogPool(string _Log , string _Info , int _Param,int _AllParam)
    {
        if (string.IsNullOrEmpty(_Log))
        {
            return;
        }

        //Log生成
        string tmpLog = string.Empty;

        // Builds the lookup key, for example log "kill" with info "slime" gives "kill[slime]", and
        // empty info gives just "kill".
        if (string.IsNullOrEmpty(_Info))
        {
            tmpLog = _Log;
        }
        else
        {
            tmpLog = _Log + "[" + _Info + "]";
        }

        LanguageSetting tmpSetting = null;

        if (m_LgSetting != null && m_LgSetting.Count > 0)
        {
            tmpSetting = GetSetting(tmpLog, _AllParam);
        }

        if (tmpSetting == null)
        {
            return;
        }

        StringBuilder tmpInfo = new StringBuilder();
        // {0} in the row's text is replaced by the value just reported, not by the running value.
        tmpInfo.AppendFormat(tmpSetting.info, _Param);

        // One entry is made per line of the formatted text. Lines are processed from last to
        // first, so the last line receives the lowest UID, and empty lines are skipped.
        string[] tmpItems = tmpInfo.ToString().Split('\n');
        for(int i = tmpItems.Length -1; i >= 0 ; i --)
        {
            string tmpOutItem = tmpItems[i];

            if (string.IsNullOrEmpty(tmpOutItem))
            {
                continue;
            }

            DataLog tmpData = new DataLog();
            tmpData.m_Log = tmpOutItem.ToString();
            tmpData.m_Param = _Param;
            tmpData.m_UID = LogID;

            if (m_DataLogs == null)
            {
                m_DataLogs = new List<DataLog>();
            }

            m_DataLogs.Add(tmpData);

            // Keeps at most m_MaxCount entries by dropping the oldest one.
            if (m_DataLogs.Count > m_MaxCount)
            {
                m_DataLogs.RemoveAt(0);
            }

            // The cursor only moves when a callback received the entry. Without a listener,
            // entries wait for GetNewLogs.
            if (m_OnGetLog != null)
            {
                m_OnGetLog(tmpData);

                m_UICursor = tmpData.m_UID;
            }
        }
    }

    /// <summary>
    /// Returns the entries newer than m_UICursor, or null when there are none, and then moves the
    /// cursor to the newest entry. Example: UIDs 5 to 9 with cursor 7 gives a break at index 2, so
    /// UIDs 8 and 9 are returned.
    /// </summary>
    public DataLog[] GetNewLogs()
    {
        if (m_DataLogs == null || m_DataLogs.Count < 1)
        {
            return null;
        }

        DataLog[] tmpOut = null;
        // Entries up to the cursor have already been trimmed away, so the whole list is new.
        if (m_UICursor < m_DataLogs[0].m_UID)
        {
            tmpOut = m_DataLogs.ToArray();
        }
        else if (m_UICursor >= m_DataLogs[m_DataLogs.Count - 1].m_UID)
        {
            tmpOut = null;
        }
        else
        {
            int tmpNum = 0;
            for (int i = m_DataLogs.Count - 1 ; i >= 0 ; i --)
            {
                if (m_DataLogs[i].m_UID <= m_UICursor)
                {
                    tmpNum = i + 1;
                    break;
                }
            }

            tmpOut = m_DataLogs.GetRange(tmpNum,m_DataLogs.Count - tmpNum).ToArray();
        }
        m_UICursor = m_DataLogs[m_DataLogs.Count - 1].m_UID;
        return tmpOut;
    }




    /// <summary>
    /// Waits for the resource manager. It then tries the versioned asset bundle named in
    /// WebDownloadDic and falls back to Resources at GetRootPath plus m_filePath when the download
    /// reports an error or the path is not listed.
    /// </summary>
    public IEnumerator LoadLogSetting()
    {
        while(NFrame.ResourceManager == null)
        {
            yield return 0;
            
        }
        while(!NFrame.ResourceManager.IsReady)
        {
            yield return 0;
        }
        if(NFrame.ResourceManager.WebDownloadDic != null && NFrame.ResourceManager.WebDownloadDic.ContainsKey(m_filePath)) 
        {
            Dictionary<string,NWebSetingData> tmpD = NFrame.ResourceManager.WebDownloadDic;

            // The resource manager's version is passed as the cache version, so the cached bundle
            // is reused until that value changes.
            WWW www=WWW.LoadFromCacheOrDownload(tmpD[m_filePath].URL,NFrame.ResourceManager.GetVersion);
            yield return www;

            while(!www.isDone)
            {
                yield return 0;
            }

            if(www.isDone && string.IsNullOrEmpty(www.error))
            {
                TextAsset Text=www.assetBundle.mainAsset as TextAsset;
                ReadLogdata(Text);
                www.assetBundle.Unload(false);
            }
            else
            {
                // LocalRead is stepped once per frame, and its last yielded value is the finished
                // request, which is read through Current.
                IEnumerator<ResourceRequest> IENR=LocalRead(NFrame.ResourceManager.GetRootPath+m_filePath);
                while(IENR.MoveNext())
                {
                    yield return 0;
                }
                {
                    TextAsset Text=IENR.Current.asset as TextAsset;
                    ReadLogdata(Text);
                }
                
            }
        }
        else
        {
            IEnumerator<ResourceRequest> IENR=LocalRead(NFrame.ResourceManager.GetRootPath+m_filePath);
            while(IENR.MoveNext())
            {
                yield return 0;
            }
            {
                TextAsset Text=IENR.Current.asset as TextAsset;
                ReadLogdata(Text);
            }
        }
    }

    /// <summary>
    /// Replaces all rows with the parsed table. An empty text keeps the previous rows.
    /// </summary>
    public void ReadLogdata(TextAsset Text)
    {
        string tmpDataString=Text.text;
        if(string.IsNullOrEmpty(tmpDataString))
        {
            return;
        }
        
        if(m_LgSetting==null)
        {
            m_LgSetting =new List<LanguageSetting>();
        }
        
        //既存データを削除
        m_LgSetting.Clear();
        
        // CharSplit is static, so it is set to ',' here before parsing and stays ',' afterwards
        // for other users of the table parser.
        if(!SELSATIX.NLTable.CharSplit.Equals(','))
        {
            SELSATIX.NLTable.CharSplit = ',';
        }
        SELSATIX.NLTable table = new SELSATIX.NLTable(tmpDataString,'\n');
        
        foreach(SELSATIX.NTRow Row in table.Rows)
        {
            
            SELSATIX.NLIni ini=Row.ToIni();
            LanguageSetting tmpLocalize=SELSATIX.NLSerialer.DeSerial<LanguageSetting>(ini);
            if(m_LgSetting != null)
            {   
                // The two-character sequence "^n" in the table becomes a real line break, which
                // AddToLogPool then splits into separate entries.
                if (tmpLocalize.info.Contains ("^n")) 
                {
                    tmpLocalize.info = tmpLocalize.info.Replace ("^n", "\n");
                }

                m_LgSetting.Add(tmpLocalize);

            }
        }
    }
    /// <summary>
    /// Yields null while loading and then yields the request itself as its final value.
    /// </summary>
    public IEnumerator<ResourceRequest> LocalRead(string Path)
    {
        ResourceRequest quset=Resources.LoadAsync(Path);
        while(!quset.isDone)
        {
            yield return null;
        }
        
        yield return quset;
    }


    /// <summary>
    /// Returns the first row in table order whose log equals the key and whose test passes. A row
    /// with no operator matches any value, so rows placed after it for the same key are never
    /// reached.
    /// </summary>
    LanguageSetting GetSetting(string _log , int _Param)
    {
        LanguageSetting tmpSettingOut = null;
        //loop
        foreach (var item in m_LgSetting)
        {
            //match
            if (item!=null && item.log == _log)
            {
                //case no type
                if (string.IsNullOrEmpty(item.operater))
                {
                    tmpSettingOut = item;
                    break;
                }

                bool tmpMatch = false;
                //case match type
                switch (item.operater)
                {
                    // Here _Param is the running value. "have" and "not_have" test it against zero
                    // and ignore the row's value.
                    case "have":
                        if (_Param > 0)
                        {
                            tmpMatch = true;
                        }
                        break;

                    case "not_have":
                        if (_Param < 1)
                        {
                            tmpMatch = true;
                        }
                        break;

                    case "equal":
                        tmpMatch = item.value == _Param;
                        break;

                    case "not_equal":
                        tmpMatch = item.value != _Param;
                        break;

                    // The running value is on the right. For example, row value 10 with "greater"
                    // matches a running value of 12, because 10 < 12.
                    case "greater":
                        tmpMatch = item.value < _Param;
                        break;

                    case "not_greater":
                        tmpMatch = item.value >= _Param;
                        break;

                    case "less":
                        tmpMatch = item.value > _Param;
                        break;

                    case "not_less":
                        tmpMatch = item.value <= _Param;
                        break;
                }
                if (tmpMatch)
                {
                    tmpSettingOut = item;
                    break;
                }
            }
        }
        return tmpSettingOut;
    }

}
