/*
 * Queues HTTP requests to the game server and runs them one at a time from FixedUpdate, handing
 * each reply to the callback given when it was queued. The Send and Get calls build a URL from the
 * server header, a path and the payload, joined by the marker "?str====". They store that URL with
 * its success callback in m_SendDic, and store an optional error callback in m_CallBackDic, keyed
 * by the success callback. When no request is running, FixedUpdate starts one queued request, plus
 * the server-time fetch if GetServiceTime has set the flag. All queues and flags are static, so
 * every instance shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D;


/// <summary>
/// 通讯类（2013-5-14广州工作后增加）
/// 通讯将分为三种：
/// 1.使用GET的方式发送至PHP，且不需要返回数据
/// 2.使用POST的方式发送至PHP，且不需要返回数据
/// 3.使用POST的方式上传数据并要求返回数据
/// 通讯可以根据发送类型向服务器发送不同的数据包；包中含义为String
/// </summary>

public class NetWorkManager : MonoBehaviour {

    public static bool ServiceTimeCallBackFlag = false;
    private string ServerTimeUrl = "/GetServiceTime?str=";
    static private CallBackFunc CallBackServiceTime;

    public static string m_NetWorkReady = string.Empty;
    public static bool m_CheckNetWorkReady = false;

    public static string ReturnCommand = string.Empty;
    public static string ReturnData = string.Empty;

    private CallBackFunc m_CallBackFunc = null;
    public delegate void CallBack(NetResponseData args);
    public delegate void CallBackFunc(string s);

    /// <summary>
    /// Set while _NetRunner waits on a request. FixedUpdate starts nothing new until completion or
    /// a timeout clears it.
    /// </summary>
    public static bool m_UseNetWork = false;					//网络访问时互斥使用					同时只能开启一个访问
    public static int m_NetWorkIndex = 0;						//网络访问请求序号，用于判断唯一访问		
    /// <summary>
    /// Keyed by full URL, so an identical request queued again before it runs is dropped, and the
    /// first callback is kept.
    /// </summary>
    public static Dictionary<string, CallBackFunc> m_SendDic = new Dictionary<string, CallBackFunc>(); 	//请求Url为Key的回调					
    public static Dictionary<int, string> m_ReturnDic = new Dictionary<int, string>();// 对应序号的访问返回
    /// <summary>
    /// Keyed by the success delegate, so requests that share one success callback also share one
    /// error callback, the first one registered.
    /// </summary>
    public static Dictionary<CallBackFunc, CallBackFunc> m_CallBackDic = new Dictionary<CallBackFunc, CallBackFunc>(); // 回调a->c	 a异步回调时返回的是请求值，如果访问发生错误c获取错误信息b

    public string m_Data = string.Empty;
    public string m_ClassName = string.Empty;

    public static string m_SendReqUrl = GlobalClass.ServerURLHeader;
    private CallBack mFunction = null;
    private IEnumerator mNetRunner = null;

    public float WWWOvertime = 5f;
    public static int m_CurIndex = 0;

    public static NetWorkManager Instance;

    /// <summary>
    /// 获取通讯单实例
    /// </summary>
    /// <returns></returns>
    public static NetWorkManager getInstance() {
        if (Instance == null) {
            Instance = new NetWorkManager();
        }
        return Instance;
    }

    /// <summary>
    /// Returns and removes the stored reply for a request number, or returns an empty string when
    /// none is stored.
    /// </summary>
    public static string PopupRequireMsg(int index) {
        if (m_ReturnDic.ContainsKey(index)) {
            string tData = m_ReturnDic[index];
            m_ReturnDic.Remove(index);
            return tData;
        }

        return string.Empty;
    }

    /// <summary>
    /// [
    /// 创建访问PHP网站的链接，并注册回调
    /// </summary>
    /// <param name="ClassName">传送类名</param>
    /// <param name="JsonText">传送的JSON格式字符串</param>
    /// <param name="myCallBack">回调</param>

    public static int MakeSendRequireUrl(string ClassName, string JsonText, CallBackFunc myCallBack) {
        // Example: ClassName "Hero" and text "{}" give ServerURLHeader + "/Hero?str===={}". The
        // counter rises on every call, even when the URL was already queued and nothing new was
        // added.
        string tSendRequireUrl = GlobalClass.ServerURLHeader + "/" + ClassName + "?str====" + JsonText;
        Debug.LogError(tSendRequireUrl);
        m_NetWorkIndex++;
        if (!m_SendDic.ContainsKey(tSendRequireUrl)) {
            m_SendDic.Add(tSendRequireUrl, myCallBack);
        }
        return m_NetWorkIndex;
    }

    public int SendRequestData(string ClassName, string JsonText, CallBackFunc myCallBack) {
        int tAppID = MakeSendRequireUrl(ClassName, JsonText, myCallBack);
        return tAppID;
    }
    public int SendRequestData(string ClassName, string JsonText, CallBackFunc myCallBack, CallBackFunc myCallBackError) {
        int tAppID = MakeSendRequireUrl(ClassName, JsonText, myCallBack);
        if (!m_CallBackDic.ContainsKey(myCallBack)) {
            m_CallBackDic.Add(myCallBack, myCallBackError);
        }
        return tAppID;
    }


    /// <summary>
    /// 创建访问PHP网站的链接，并注册回调
    /// </summary>
    /// <param name="ClassName">传送类名</param>
    /// <param name="id_json">传送ID号字符串</param>
    /// <param name="myCallBack">回调</param>

    public static int MakeGetRequireUrl(string ClassName, string id_json, CallBackFunc myCallBack) {
        // Builds the URL the same way as MakeSendRequireUrl, except that "Get" is put before the
        // class name in the path.
        string tSendRequireUrl = GlobalClass.ServerURLHeader + "/Get" + ClassName + "?str====" + id_json;
        Debug.LogError(tSendRequireUrl);
        m_NetWorkIndex++;
        if (!m_SendDic.ContainsKey(tSendRequireUrl)) {
            m_SendDic.Add(tSendRequireUrl, myCallBack);
        }
        return m_NetWorkIndex;
    }

    public int GetRequestData(string ClassName, string id_json, CallBackFunc myCallBack, CallBackFunc myCallBackError) {
        int tAppID = MakeGetRequireUrl(ClassName, id_json, myCallBack);
        if (!m_CallBackDic.ContainsKey(myCallBack)) {
            m_CallBackDic.Add(myCallBack, myCallBackError);
        }
        return tAppID;
    }

    public int GetRequestData(string ClassName, string id_json, CallBackFunc myCallBack) {
        int tAppID = MakeGetRequireUrl(ClassName, id_json, myCallBack);
        return tAppID;
    }
    /// ]
    private void SendRequest() {

        if (m_SendDic.Count > 0 && !m_UseNetWork) {
            // Starts only the first key the enumeration yields and removes it before breaking out,
            // so the dictionary is not enumerated again after the change.
            foreach (string tKeyuri in m_SendDic.Keys) {
                StartCoroutine(_NetRunner(tKeyuri, m_SendDic[tKeyuri]));
                m_SendDic.Remove(tKeyuri);
                break;
            }
        }
    }



    void FixedUpdate() {
        if (m_UseNetWork) {
            return;
        }
        // The server-time fetch does not set m_UseNetWork, so it can run alongside the request
        // started in the same step.
        if (ServiceTimeCallBackFlag) {
            ServiceTimeCallBackFlag = false;
            StartCoroutine(TakeServerTime());
        }
        SendRequest();
    }

    /// <summary>
    /// [
    /// 创建访问PHP网站的链接，并注册回调[
    /// </summary>
    /// <param name="url"></param>
    /// <param name="myCallBack"></param>
    /// <returns></returns>
    IEnumerator _NetRunner(string url, CallBackFunc myCallBack) {
        string tSendRequireUrl = url;
        // Example: header + "/Hero?str===={}" splits into header + "/Hero?" as the address and
        // "{}" as the payload posted in field "str". The marker is matched ignoring case.
        string[] sArray = Regex.Split(tSendRequireUrl, "str====", RegexOptions.IgnoreCase);

        m_UseNetWork = true;

        // Each request waits at most 5 seconds, measured with Time.time, before the timeout branch
        // runs.
        WWWOvertime = 5f;
        Debug.LogError(url);
        WWWForm wF = new WWWForm();
        wF.AddField("str", sArray[1]);
        WWW tWww = new WWW(sArray[0], wF);

        float startTime = Time.time;
        while (!tWww.isDone) {
            if (Time.time - startTime >= WWWOvertime) {
                // On timeout, the error callback, if one is registered, gets the text
                // "NetworkOvertime" and is then unregistered. The success callback is not called,
                // and message 71001 is posted.
                if (myCallBack != null && m_CallBackDic.ContainsKey(myCallBack)) {
                    CallBackFunc tOvertimeCallBack = m_CallBackDic[myCallBack];
                    m_CallBackDic[myCallBack]("NetworkOvertime");
                    m_CallBackDic.Remove(myCallBack);
                }

                TipBox.AddInfo("网络连接异常，上传失败");
                NFrame.AddMessage(71001, "NetWork", "NO_ALL", 1, 0, null);
                m_UseNetWork = false;
                break;
            }
            yield return 1;
        }
        string tReturnData = string.Empty;
        if (tWww.isDone) {
            m_UseNetWork = false;
            // A transport error goes to the error callback, if there is one. The success callback
            // runs with the reply text only when there is no error, and the error mapping is
            // dropped afterwards.
            if (tWww.error != null) {
                if (myCallBack != null && m_CallBackDic.ContainsKey(myCallBack)) {
                    CallBackFunc tErroeCallBack = m_CallBackDic[myCallBack];
                    m_CallBackDic[myCallBack](tWww.error);
                    m_CallBackDic.Remove(myCallBack);
                }
                Debug.LogError(" network error :  " + tWww.error);

                TipBox.AddInfo("网络连接异常");
                NFrame.AddMessage(71001, "NetWork", "NO_ALL", 1, 0, null);
            } else {
                tReturnData = tWww.text;
                if (myCallBack != null) {
                    myCallBack(tReturnData);
                }
                if (myCallBack != null && m_CallBackDic.ContainsKey(myCallBack)) {
                    m_CallBackDic.Remove(myCallBack);
                }
            }
        }
    }

    #region  对访问网络前检测 暂时作废
    public void NetWorkReady() {
        m_CheckNetWorkReady = true;
        m_NetWorkReady = string.Empty;
        StartCoroutine(_NetWorkReady());
    }

    /// <summary>
    /// Checks whether the server is ready. A reply of -1 sets m_NetWorkReady to "NetWorkReady", and
    /// any other number empties it.
    /// </summary>
    private IEnumerator _NetWorkReady() {

        WWWOvertime = 5f;
        WWW tWww = new WWW(GlobalClass.ServerURLHeader + "/NetWorkReady/");
        float startTime = Time.time;
        while (!tWww.isDone) {
            if (Time.time - startTime >= WWWOvertime) {
                TipBox.AddInfo("网络连接异常，上传失败");
                NFrame.AddMessage(71001, "NetWork", "NO_ALL", 1, 0, null);
                break;
            }
            m_CheckNetWorkReady = false;
            yield return 1;
        }
        if (tWww.isDone) {
            if (tWww.error != null) {
                Debug.Log(" = error");

                TipBox.AddInfo("网络连接异常");
                NFrame.AddMessage(71001, "NetWork", "NO_ALL", 1, 0, null);

            } else {
                string retstr = tWww.text;
                Debug.Log("tWww.text is " + tWww.text);
                int retno = int.Parse(retstr);
                if (retno == -1) {
                    m_NetWorkReady = "NetWorkReady";
                } else {
                    m_NetWorkReady = string.Empty;
                }
            }
        }
        m_CheckNetWorkReady = false;
    }
    #endregion

    #region 获取服务器时间
    private IEnumerator TakeServerTime() {
        Debug.LogError("WWWServiceTime====================================================");
        // Sends the player's GlobalUID in the query string of the time request.
        WWW www = new WWW(GlobalClass.ServerURLHeader + ServerTimeUrl + "{\"id\"=\"" + GlobalClass.GlobalUID + "\"}");
        float startTime = Time.time;
        while (!www.isDone) {
            if (Time.time - startTime >= WWWOvertime) {
                break;
            }
            yield return 1;
        }

        if (www.isDone) {
            // A fetch error, a reply that cannot be parsed as a date, or a timeout answers with
            // local UTC time instead.
            if (string.IsNullOrEmpty(www.error)) {
                string data = www.text;
                DateTime time;
                // Only a reply that DateTime.TryParse accepts is passed on unchanged.
                if (DateTime.TryParse(data, out time)) {
                    CallBackServiceTime(data);
                    yield break;
                }
            } else {
                CallBackServiceTime(DateTime.UtcNow.ToString());
                yield break;
            }
        }
        CallBackServiceTime(DateTime.UtcNow.ToString());
    }

    /// <summary>
    /// 获取服务器时间
    /// </summary>
    /// <param name="_CallBack">访问成功时的回调</param>
    public void GetServiceTime(CallBackFunc _CallBack) {
        Debug.LogError("-------------------------------------------------------------------------------------");
        // Stores only one callback, so a second call made before FixedUpdate launches the fetch
        // replaces the first.
        ServiceTimeCallBackFlag = true;
        CallBackServiceTime = _CallBack;

    }
    #endregion

}
