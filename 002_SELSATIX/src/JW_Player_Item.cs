using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds rank fields and a shared rank choice; filling the player info does nothing yet.
/// </summary>
public class JW_Player_Item : MonoBehaviour {

    public static string rankNowChoose;

    public string rankDataNum;

    public Text text_Rank;

    public Text text_Score;

    public Text text_Name;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}


    /// <summary>
    /// 设定当前用户的信息
    /// </summary>
    public void Set_Player_Info() {

    }

}
