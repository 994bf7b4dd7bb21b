/*
 * One banner entry: Set_Data stores a shop item and shows its atlas icon, and Button_Click hands
 * that item to the banner strip set by Set_Win. Clicks before Set_Win are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class JW_Bander_Item : MonoBehaviour {

    public JW_Class.ShopDataRMB pay_Data;

    public Image image_Icon;

    public JW_Win_Diamonds_Bander win_Bander;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void Set_Data(JW_Class.ShopDataRMB State_Data) {
        pay_Data = State_Data;
        image_Icon.sprite = NAtlasManager.Atlas[State_Data.icon];
    }


    public void Button_Click() {
        if (win_Bander != null) {
            win_Bander.But_Click(pay_Data);
        }
    }

    public void Set_Win(JW_Win_Diamonds_Bander State) {
        win_Bander = State;
    }

}
