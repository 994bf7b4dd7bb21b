/*
 * Requests SkyTowerData on Start and lets a caller pick one defender from the result. _CallBack
 * deserializes the reply into the static STD and sets HavingSkyTowerData. TakeDefenserData then
 * searches STD.skyTowerDataList for a matching attackerID. On a match it hands that record to
 * TeamPVPLogic, which builds the defender team from it.
 */
using UnityEngine;
using LitJson;

public class SkyTowerLogic : MonoBehaviour {

    private int netindex;
    public static SkyTowerData STD=new SkyTowerData ();
    private string retstr=string.Empty;

    public bool HavingSkyTowerData;

    public void _CallBack(string s)
    {
        retstr = s;

        // Success is reported through Debug.LogError with a fixed message.
        Debug.LogError("接收天梯数据     成功！！！");

        STD = JsonMapper.ToObject<SkyTowerData>(retstr);

        HavingSkyTowerData = true;
    }

    public void _CallBackError(string s)
    {
        Debug.LogError(s);
    }

    public void GetSkyTowerData()
    {
        netindex = NetWorkManager.getInstance().GetRequestData("SkyTowerData", "{\"id\":\"" + GlobalClass.GlobalUID + "\"}", _CallBack, _CallBackError);  
    }
    // Use this for initialization
    void Start()
    {
        HavingSkyTowerData = false;
        GetSkyTowerData();
    }

    // Update is called once per frame
    void Update ()
    {
        	
	}

    public void TakeDefenserData(string DefenserID)
    {

        // The attacker's ranking comes from the static SkyTowerData.attackerRanking, not from STD.
        TeamPVPLogic.AttackerTeam.PlayerRanking = SkyTowerData.attackerRanking;

        AttackerData TempAD = new AttackerData();
        // The first entry whose attackerID equals the argument is taken. With no match TempAD
        // stays a fresh AttackerData, and the check below skips the team build when its attackerID
        // is null or empty.
        foreach (AttackerData item in STD.skyTowerDataList)
        {
            if (item.attackerID == DefenserID)
            {
                TempAD = item;
                break;
            }
        }

        if (!string.IsNullOrEmpty(TempAD.attackerID))
        { 
           TeamPVPLogic.TheDefenserData = TempAD;

           TeamPVPLogic._MakeDefenserTeamData();
        }
    }
}
