/*
 * Shows one reward as a card. Set_Item stores a JW_RewardItem, looks up icon and background
 * sprites in the shared atlas by its symble_Id and shapeType, and writes its count. JW_RewardItem
 * only holds four strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class JW_RewardItem_Card : MonoBehaviour {

    public Image image_Icon;

    public Image image_Bg;

    public Text text_Number;

    public JW_RewardItem reward_Item;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Set_Item(JW_RewardItem State_Item) {
        reward_Item = State_Item;

        Set_Sprite(ref image_Icon, reward_Item.symble_Id);
        Set_Sprite(ref image_Bg, reward_Item.shapeType);

        // Only the exact string "0" gives blank text; any other value, including empty, is shown
        // as is.
        if (reward_Item.number == "0") {
            text_Number.text = string.Empty;
        } else {
            text_Number.text = reward_Item.number;
        }
    }


    public Sprite Get_Sprite(string State) {

        // Returns null when no atlas is loaded, and Set_Sprite then keeps the image's current
        // sprite.
        if (NAtlasManager.Atlas != null) {
            return NAtlasManager.Atlas[State];
        }
        return null;

    }

    public void Set_Sprite(ref Image State_Image,string State_Name) {
        Sprite n_Sprite = Get_Sprite(State_Name);
        if (n_Sprite != null) {
            State_Image.sprite = n_Sprite;
        }

    }

}

public class JW_RewardItem {

    public string symble_Id;
    public string type;
    public string number;
    public string shapeType;

    public JW_RewardItem(string Symble_Id, string Type, string Number,string ShapeType) {
        symble_Id = Symble_Id;
        type = Type;
        number = Number;
        shapeType = ShapeType;
    }

}
