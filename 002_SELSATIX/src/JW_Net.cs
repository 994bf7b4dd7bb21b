/*
 * On start, posts to_URL as the form field "str" to the server's LoginInfo endpoint and logs the
 * reply text and error. It also requests device info from the analytics SDK. Jason_StringList is a
 * flat parser that turns brace-wrapped key:value text into a string dictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JW_Net : MonoBehaviour {
	public string to_URL;
	void Start () {
		StartCoroutine (wait_Net ());
		Umeng.Analytics.GetDeviceInfo ();
	}
	private IEnumerator wait_Net(){
		print ("wait_Net");
		string url = GlobalClass.ServerURLHeader + "/LoginInfo?";
		WWWForm wF = new WWWForm ();
		//表单已经被封装进www对象中
		wF.AddField ("str",to_URL);
		//发送请求
		WWW n_W = new WWW (url,wF);
		//等待下载
		yield return n_W;
		print ("wait_Net : "+n_W.text);
		print ("wait_Net Error : "+n_W.error);
	}
	void Update () {
	
	}
	public static Dictionary<string,string> Jason_StringList(string State_Data){
		State_Data.Replace ("\"","");
		Dictionary<string,string> n_SaveData = new Dictionary<string,string>();
		List<string> strInfos = new List<string>();
		int pos = 0;
		while (pos < State_Data.Length)
		{
			int start = State_Data.IndexOf("{", pos);
			int endIndex = State_Data.IndexOf("}", pos);
			if (endIndex > start)
			{
				strInfos.Add(State_Data.Substring(start + 1, endIndex - start - 1));
			}
			pos = endIndex + 1;
			if (start < 0 || endIndex < 0)
				break;
		}
		foreach (string strs in strInfos) {
			// Each chunk is split on commas and then colons, with quotes stripped:
			// {"a":"1","b":"2"} yields a→1 and b→2. A repeated key makes Add throw.
			string[] _Node = strs.Split(new char[]{','});
			for(int i= 0;i<_Node.Length;i++){
				string[] _Str = _Node[i].Split(new char[]{':'});
				n_SaveData.Add(_Str[0].Replace("\"",""),_Str[1].Replace("\"",""));
			}
			
		}
		return n_SaveData;
	}
}
