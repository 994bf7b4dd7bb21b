/*
 * Fetches a URL with WWW, checking every half second until it finishes or State_Time seconds pass.
 * It then hands the finished request to connect_Done, or logs a connection error. Request_URL must
 * run as a coroutine for the waits to happen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JW_NetWork : MonoBehaviour {

    public delegate void Connect_Done_Delegate(WWW www);

    public Connect_Done_Delegate connect_Done;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }


    IEnumerator Request_URL(string Url,float State_Time, Dictionary<string, string> State_Dic) {

        float start_Time = Time.time;

        WWW n_W = new WWW(Url);

        Connect_Work(n_W,State_Dic);
        
        while (!n_W.isDone) {
            yield return new WaitForSeconds(0.5f);
            // The timeout is tested only after each wait, so it can overrun by up to 0.5 s: with
            // State_Time 2 the loop stops at about 2.5 s.
            if (Time.time - start_Time > State_Time) {
                break;
            }
        }

        if (n_W.isDone) {
            if (connect_Done != null) {
                connect_Done(n_W);
            }
        } else {
            print("Connect Error");
        }
    }

    /// <summary>
    /// 按照Node进行连接服务器收取数据
    /// </summary>
    IEnumerator Connect_Work(WWW State_WWW,Dictionary<string, string> State_List) {

        WWWForm n_Form = new WWWForm();

        foreach (string n_Key in State_List.Keys) {
            n_Form.AddField(n_Key, State_List[n_Key]);
        }

        yield return State_WWW;
    }
}
