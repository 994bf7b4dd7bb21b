/*
 * Packs the chosen heroes and formations of three teams into text fields of the static AD record,
 * stamps it with the service time, stores it in PlayerPrefs and sends it to the server. MakeData
 * starts the chain, the GetServiceTime callback MakeTimeStamp fills in the time, and
 * SendAttackerData serializes and sends the record. On Start, the last stored record is read back
 * and its hero field is decoded into ReturnHeroList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UploadFightMatrix : MonoBehaviour
{
	#region  信息通讯

	public static UploadFightMatrix Instance;
	public HeroListControll[] heroListControll;

	private ArrayList[] heroList1;

	private ArrayList[] heroList2;

	private ArrayList[] heroList3;

	public static  AttackerData AD = new AttackerData();
	public static string FightMatrixDataKey = "AttackerFightMatrixData";

	public static string TimeStamp = string.Empty;

	/*-----------------方法----------*/
	public static UploadFightMatrix getInstance()
	{
		// Uses the existing instance first, then any instance in the scene, and only then creates
		// a new object carrying this component.
		if (Instance == null)
		{
			Instance = FindObjectOfType<UploadFightMatrix>();
			if (Instance == null)
			{
				Instance = new GameObject("UploadFightMatrix").AddComponent<UploadFightMatrix>();
			}
		}
		return Instance;
	}

	public void Start ()
	{
		GetNativeAttackerData();
	}


	//发起数据传送
	public void  GetHeroIDFromHeroList()
	{
        // Needs at least three entries in heroListControll, each supplying three queues.
        heroList1 = new ArrayList[]{ heroListControll[0].chosenHeroList_1, heroListControll[0].chosenHeroList_2, heroListControll[0].chosenHeroList_3 };
        heroList2 = new ArrayList[]{ heroListControll[1].chosenHeroList_1, heroListControll[1].chosenHeroList_2, heroListControll[1].chosenHeroList_3 };
        heroList3 = new ArrayList[]{ heroListControll[2].chosenHeroList_1, heroListControll[2].chosenHeroList_2, heroListControll[2].chosenHeroList_3 };
	}

	public void MakeData()
	{
		GetHeroIDFromHeroList ();
		AD.id = GlobalClass.GlobalUID;
		AD.aroD = true;
		AD.attackerGroupID = SkyTowerData.groupID;
		AD.attackerGroupName = SkyTowerData.groupName;
		AD.attackerID = GlobalClass.GlobalUID;
		AD.attackerMark = TeamPVPLogic.AttackerTeamMark;
		AD.attackerMarkChange = TeamPVPLogic.AttackerMarkChanged;
		AD.attackerRanking = SkyTowerData.attackerRanking;
		AD.className = "AttackerData";
		// This TimeStamp is still the previous value; MakeTimeStamp overwrites it before anything
		// is sent.
		AD.timeStamp = TimeStamp;

		string temp = string.Empty;

		//first team
		for(int i = 0 ; i < 3 ; i++)
		{
			int j = 0;
			// Each queue becomes nine ';'-separated slots padded with 0, queues are joined by '|'
			// and teams by '$'. For example, a queue holding 12 and 7 gives "12;7;0;0;0;0;0;0;0".
			for(j = 0 ; j < heroList1[i].Count; j ++){
				temp += heroList1[i][j].ToString();
				if(j != 8){
					temp += ";";
				}
			}
			for(;j <=8 ;j ++){
				temp += "0";
				if(j != 8){
					temp += ";";
				}
			}
			if( i != 2 ){
				temp += "|";
			}
		}

		temp += "$";
		//second team
		for(int i = 0 ; i < 3 ; i++)
		{
			int j = 0;
			for(j = 0 ; j < heroList2[i].Count; j ++){
				temp += heroList2[i][j].ToString();
				if(j != 8){
					temp += ";";
				}
			}
			for(;j <=8 ;j ++){
				temp += "0";
				if(j != 8){
					temp += ";";
				}
			}
			if( i != 2 ){
				temp += "|";
			}
		}

		temp += "$";

		//third team
		for(int i = 0 ; i < 3 ; i++)
		{
			int j = 0;
			for(j = 0 ; j < heroList3[i].Count; j ++){
				temp += heroList3[i][j].ToString();
				if(j != 8){
					temp += ";";
				}
			}
			for(;j <=8 ;j ++){
				temp += "0";
				if(j != 8){
					temp += ";";
				}
			}
			if( i != 2 ){
				temp += "|";
			}
		}

		AD.team_HeroIDs = temp;
		temp = string.Empty;

		// Each field holds three formation ids joined by '|', and the three fields are joined by
		// '$'.
		for(int i = 0 ; i < 3 ; i++ )
		{
			temp += TeamPVPLogic.AttackerTeam.FightMatrixID[i].ToString();
			if(i != 2){
				temp += "|";
			}
		}

		temp += "$";
		
		for(int i = 0 ; i < 3 ; i++ )
		{
			temp += TeamPVPLogic.AttackerTeam.FightMatrixIDD1[i].ToString();
			if(i != 2){
				temp += "|";
			}
		}

		temp += "$";
		
		for(int i = 0 ; i < 3 ; i++ )
		{
			temp += TeamPVPLogic.AttackerTeam.FightMatrixIDD2[i].ToString();
			if(i != 2){
				temp += "|";
			}
		}

		AD.team_FightMatrixIDs = temp;
	
		NetWorkManager.getInstance().GetServiceTime (MakeTimeStamp);
	}

	/// <summary>
	/// Makes the time stamp.
	/// </summary>
	/// <param name="s">The s.</param>
	private void MakeTimeStamp (string s)
	{
		TimeStamp = s;
		AD.timeStamp = TimeStamp;
		// SendAttackerData serializes AD as it stands; MakeTimeStamp updates both the static
		// TimeStamp and AD.timeStamp first.
		SendAttackerData ();
		Debug.LogError ("Battle TimeStamp : "+s);
	}

	/// <summary>
	/// Sends the attacker data.
	/// </summary>
	public void SendAttackerData()
	{
		string jsonstrTemp = LitJson.JsonMapper.ToJson (AD);
		
		// The same JSON is stored locally before sending, so GetNativeAttackerData can restore it
		// on the next Start even if the request fails.
		PlayerPrefs.SetString (FightMatrixDataKey, jsonstrTemp);

        NetWorkManager.getInstance().SendRequestData("AttackerData", jsonstrTemp, _right, _wrong);
	}

	private void _right (string s)
	{
        Debug.LogError("AttackerData 发送成功！！！！");
	}
	
	private void _wrong (string s)
	{
        Debug.LogError("AttackerData 发送失败！！！！");
	}


	/// 解析得到的AttackerDataJson数据
	public List<List<List<int>>> ReturnHeroList;
	public void DecodingAttackerData(string HeroIDjson)
	{
		ReturnHeroList = new List<List<List<int>>> ();
		// Expects three '$' teams, three '|' queues in each and nine ';' slots per queue, as
		// MakeData writes them. Zero and other non-positive slots are dropped, so
		// "12;7;0;0;0;0;0;0;0" yields [12, 7].
		string[] tempStr = HeroIDjson.Split ('$');
		//拆出阵地
		for (int i = 0 ; i < 3 ; i ++) {
			ReturnHeroList.Add(new List<List<int>>());
			//拆出队列
			string[] tempStr2 = tempStr[i].Split('|');
			for (int j = 0 ; j < 3 ; j ++){
				ReturnHeroList[i].Add(new List<int>());
				string[] tempStr3 = tempStr2[j].Split(';');
				for (int k = 0 ; k < 9 ; k ++){
					int num = int.Parse(tempStr3[k]);
					if(num > 0){
						ReturnHeroList[i][j].Add(num);
					}
					
				}
			}
		}
	}

	public void GetNativeAttackerData()
	{
		string temp = PlayerPrefs.GetString (FightMatrixDataKey, string.Empty);
		// When nothing is stored, AD keeps its default and ReturnHeroList stays unset.
		if (temp != string.Empty) {
			AD = LitJson.JsonMapper.ToObject<AttackerData> (temp);

			DecodingAttackerData(AD.team_HeroIDs);
		}
	}

	#endregion

    // 实时战斗推送调试按钮
    public void onClickSaveAttackerData()
    {
        // Runs the whole chain once: building the record, requesting the time and sending.
        MakeData();
    }

    // 实时战斗推送调试信息
    private void OnGUI()
    {
    }
}
