/*
 * At start, requests ServerURLHeader + "/game/login" and logs the response body when there is no
 * error. Update does nothing.
 */
using System;
using UnityEngine;
using System.Collections;

public class JsonNetTest:MonoBehaviour
{
    void Start()
    {
        StartCoroutine(GetServerLeaveTime());
    }
    void Update()
    {
    }

    private IEnumerator GetServerLeaveTime()
    {
        string url = GlobalClass.ServerURLHeader + "/game/login";

        WWW www = new WWW(url);
        // Yielding the WWW object waits for the download, so the isDone loop that follows normally
        // exits at once.
        yield return www;

        while (!www.isDone)
        {
            yield return 0;
        }
        if (www.isDone)
        {
            if (String.IsNullOrEmpty(www.error))
            {
                string data = www.text;   
                Debug.LogError(data);
                 
                yield break;
            }
        }
        else
        {
            Debug.LogError("NetWork Error!!!!!");
            yield break;
        }
    }
}
