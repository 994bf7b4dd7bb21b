using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class NNNetWork : MonoBehaviour
{

    public enum EntityType
    {
        None,
        id,
        GamecenterId,
        data
    }

    public delegate void CallBack(NetResponseData args);
    public bool m_OpenNetWork = true;
    /// <summary>
    /// Uploads and downloads share this callback, and each SendRequestData or DownloadData call
    /// overwrites it, so a response reaches whichever callback was set last.
    /// </summary>
    CallBack mFunction;
    /// <summary>
    /// 上传存档地址
    /// </summary>
    string m_SendReqUrl=GlobalClass.ServerURLHeader+ "/account/saveAccount";

    /// 消息列表
    Dictionary<string, string> m_NetDic = new Dictionary<string, string>();

    /// <summary>
    /// Upload coroutine that FixedUpdate steps by hand; null means no upload is running, and
    /// SendRequest then creates a new one.
    /// </summary>
    IEnumerator mNetRunner;
    /// <summary>
    /// 网络连接超时时间
    /// </summary>
    public float WWWOvertime = 5;




    /// <summary>
    /// 下载存档地址
    /// </summary>
    string m_DownloadUrl= GlobalClass.ServerURLHeader + "/account/DownloadArchives";
    /// <summary>
    /// 下载任务队列
    /// </summary>
    Queue mDownloadQueue = new Queue();
    /// <summary>
    /// Download coroutine, stepped the same way as mNetRunner; null means no download is running.
    /// </summary>
    IEnumerator mDownloadRunner;


    /// <summary>
    /// 数据填入
    /// </summary>
    public void PushData(string _Key, string _Data)
    {
        // 数据填入
        if (m_NetDic.ContainsKey(_Key))
        {
            // A repeated key replaces the earlier value, so data pushed twice before the runner
            // sends it keeps only the latest value.
            m_NetDic[_Key] = _Data;
        }
        else
        {
            m_NetDic.Add(_Key, _Data);
        }
    }
    /// <summary>
    /// 发送存档上传请求
    /// </summary>
    public void SendRequestData(string _ID, string _GameCenterId, string _Data, CallBack _f)
    {
        mFunction = _f;
        PushData(EntityType.id.ToString(), _ID);
        PushData(EntityType.GamecenterId.ToString(), _GameCenterId);
        PushData(EntityType.data.ToString(), _Data);
        SendRequest();
    }
    /// <summary>
    /// 发送指令
    /// </summary>
    void SendRequest()
    {
        // When an upload is already running, no second runner is made; its while (HasData()) loop
        // sends the new fields in a later post.
        if (mNetRunner == null)
        {
            mNetRunner = _NetRunner();
        }
    }

    void FixedUpdate()
    {
        if (!m_OpenNetWork)
            return;
        // When a runner finishes it is set to null here, so the next request starts a fresh
        // runner.
        if (mNetRunner != null && !mNetRunner.MoveNext())
        {
            mNetRunner = null;
        }
        if (mDownloadRunner != null && !mDownloadRunner.MoveNext())
        {
            mDownloadRunner = null;
        }
    }
    bool HasData()
    {
        if (m_NetDic.Count > 0)
            return true;
        return false;
    }
    #region 协同发送

    IEnumerator _NetRunner()
    {
        SELSATIX.U3D.Frame.NFrame.AddMessage(EM.MESSAGE_ACTION_TYPE.SHOW_LOADING_UI, "NetWork", EM.MESSAGE_MOUDLE_ID.NO_ALL, 0, 0, null);
        // The loading UI is shown once per runner. The loop goes on while fields remain, so data
        // pushed during a request goes out in a later post.
        while (HasData())
        {
            WWWForm tForm = new WWWForm();
            foreach (string _Key in m_NetDic.Keys)
            {
                tForm.AddField(_Key, m_NetDic[_Key]);
            }
            // The dictionary is cleared before the send, so the next HasData check sees only data
            // pushed after this point.
            m_NetDic.Clear();

           
            m_SendReqUrl =GlobalClass.ServerURLHeader+ "/account/saveAccount";

            WWW tWww = new WWW(m_SendReqUrl, tForm);
            yield return tWww;

            // Under manual stepping, yielding the WWW does not wait for it. This loop does the
            // waiting: it checks isDone once per step and gives up after WWWOvertime seconds (5 by
            // default).
            float startTime = Time.time;
            while (!tWww.isDone)
            {
                if (Time.time - startTime >= WWWOvertime)
                {
                    TipBox.AddInfo("网络连接异常，上传失败");
                    SELSATIX.U3D.Frame.NFrame.AddMessage(EM.MESSAGE_ACTION_TYPE.HIDE_LOADING_UI, "NetWork", EM.MESSAGE_MOUDLE_ID.NO_ALL, 1, 0, null);
                    // break leaves only the polling loop; isDone is still false, so no result is
                    // handled for this post and the outer loop goes on.
                    break;
                }
                yield return 1;
            }

            if (tWww.isDone)
            {
                if (tWww.error != null)
                {
                    Debug.Log(" = error");
                    TipBox.AddInfo("网络连接异常");
                    SELSATIX.U3D.Frame.NFrame.AddMessage(EM.MESSAGE_ACTION_TYPE.HIDE_LOADING_UI, "NetWork", EM.MESSAGE_MOUDLE_ID.NO_ALL, 1, 0, null);
                }
                else
                {
                    /// 服务器返回数据处理
                    SetResCallBack(tWww.text);
                    Debug.Log("tWww.text is " + tWww.text);
                }
            }

        }
    }
    #endregion

    #region 存档下载功能
    public void DownloadData(string _GamecenterId, CallBack _f)
    {
        mFunction = _f;
        try
        {
            // Any exception from queueing or creating the runner is swallowed.
            mDownloadQueue.Enqueue(_GamecenterId);
            if (mDownloadRunner == null)
            {
                mDownloadRunner = _DownloadRunner();
            }
        }
        catch { }
    }
    object DownLoadKey()
    {
        try
        {
            // Dequeue on an empty queue throws; the catch turns that into a null return.
            return mDownloadQueue.Dequeue();
        }
        catch { }
        return null;
    }
    bool HasQueueData()
    {
        if (mDownloadQueue.Count > 0)
            return true;
        return false;
    }
    IEnumerator _DownloadRunner()
    {
        SELSATIX.U3D.Frame.NFrame.AddMessage(EM.MESSAGE_ACTION_TYPE.SHOW_LOADING_UI, "NetWork", EM.MESSAGE_MOUDLE_ID.NO_ALL, 0, 0, null);
        while (HasQueueData())
        {
            object tKey = DownLoadKey();
            if (tKey != null)
            {
                WWWForm tForm = new WWWForm();
                // Casting to string holds because DownloadData enqueues only strings.
                tForm.AddField("GamecenterId", (string)tKey);
                m_DownloadUrl = GlobalClass.ServerURLHeader + "/account/DownloadArchives";
                WWW tWww = new WWW(m_DownloadUrl, tForm);
                yield return tWww;

                float startTime = Time.time;
                while (!tWww.isDone)
                {
                    if (Time.time - startTime >= WWWOvertime)
                    {
                        TipBox.AddInfo("网络连接异常，下载失败");
                        SELSATIX.U3D.Frame.NFrame.AddMessage(EM.MESSAGE_ACTION_TYPE.HIDE_LOADING_UI, "NetWork", EM.MESSAGE_MOUDLE_ID.NO_ALL, 1, 0, null);
                        // On a timeout the whole runner ends, so any ids still queued wait until
                        // the next DownloadData call creates a runner.
                        yield break;
                    }
                    yield return 1;
                }
                 
                if (tWww.isDone)
                {
                    if (tWww.error != null)
                    {
                        Debug.Log(" = error");
                        SELSATIX.U3D.Frame.NFrame.AddMessage(EM.MESSAGE_ACTION_TYPE.HIDE_LOADING_UI, "NetWork", EM.MESSAGE_MOUDLE_ID.NO_ALL, 1, 0, null);
                    }
                    else
                    {
                        Debug.Log(tWww.text + " = ok");
                        SetResCallBack(tWww.text);
                    }
                }
            }
        }

    }
    #endregion


    /// <summary>
    /// 返回数据信息整理
    /// </summary>
    void SetResCallBack(string _callbackMsg)
    {
        // A null or empty response is reported as a connection error, and the callback is not
        // called.
        if (string.IsNullOrEmpty(_callbackMsg))
        {
            TipBox.AddInfo("网络连接异常");
            SELSATIX.U3D.Frame.NFrame.AddMessage(EM.MESSAGE_ACTION_TYPE.HIDE_LOADING_UI, "NetWork", EM.MESSAGE_MOUDLE_ID.NO_ALL, 0, 0, null);
            return;
        }
        NetResponseData Baby = NetDataUtil.covertToNetResponseData(_callbackMsg);
        int errorCode = Baby.errorCode;


        // The loading UI is hidden before any error tip is shown.
        SELSATIX.U3D.Frame.NFrame.AddMessage(EM.MESSAGE_ACTION_TYPE.HIDE_LOADING_UI, "NetWork", EM.MESSAGE_MOUDLE_ID.NO_ALL, 0, 0, null);
        // Only codes 10010 through 10016 show a tip; any other code shows nothing here.
        switch (errorCode)
        {
            case 10010:
                TipBox.AddInfo("验证信息不通过");
                break;
            case 10011:
                TipBox.AddInfo("CD未通过");
                break;
            case 10012:
                TipBox.AddInfo("帐号不存在");
                break;
            case 10013:
                TipBox.AddInfo("未知错误");
                break;
            case 10014:
                TipBox.AddInfo("缺少参数");
                break;
            case 10015:
                TipBox.AddInfo("Id和GamecenterId不匹配");
                break;
            case 10016:
                TipBox.AddInfo("数据传输不完整");
                break;
            default:

                break;

        }
        // Any code above 10 stops here, whether or not the switch listed it. For example, 10012
        // shows its tip and skips the callback, while 0 goes on to the callback.
        if (errorCode > 10)
        {
            return;
        }
        // With no callback registered, the parsed response is dropped.
        if (mFunction == null)
            return;
        mFunction(Baby);
    }


}
