using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player ID on a Text and keeps the last awakened instance for static updates.
/// </summary>
public class JW_ShowID : MonoBehaviour {

    public string user_ID;

    public Text show_User_ID;

    public static JW_ShowID show_ID;

    // Use this for initialization
    void Awake() {

        show_ID = this;

    }


	// Use this for initialization
	void Start () {

        user_ID = NGameCenterSaving.GetSavingServerID();

        Show_User_ID();
    }

    // Update is called once per frame
    void Update () {
	    
	}

    /// <summary>
    /// 显示用户ID
    /// </summary>
    public void Show_User_ID() {

        if (show_User_ID != null) {
            show_User_ID.text = "ID:" + user_ID;
        }
    }

    public void Set_Uer_ID(string Sate_ID) {
        user_ID = Sate_ID;
        Show_User_ID();
    }

    /// <summary>
    /// Does nothing until some instance has run Awake.
    /// </summary>
    public static void Update_User_ID(string State_ID) {
        if (show_ID != null) {
            show_ID.Set_Uer_ID(State_ID);
        }
    }
}
