/*
 * Bottom banner of the diamond shop. Set_Data_List fills pooled JW_Bander_Item entries in
 * grid_Layout, hides the unused ones and resizes the grid. Item clicks pass to
 * diamondShop.But_Bander.
 */
using UnityEngine;
using System.Collections.Generic;

public class JW_Win_Diamonds_Bander : MonoBehaviour {

    public JW_Bander_Item item_Pre;

    public List<JW_Bander_Item> item_List = new List<JW_Bander_Item>();

    public JW_Grid_Layout grid_Layout;

    public JW_Win_Diamonds diamondShop;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Set_Data_List(List<JW_Class.ShopDataRMB> State_List) {

        // Each end gets a wrap-around copy: for A, B, C the five entries show C, A, B, C, A. An
        // empty list shows nothing.
        int n_ShowCount = State_List.Count > 0 ? State_List.Count + 2 : 0;

        for (int n_Index = 0; n_Index < n_ShowCount; n_Index++) {

            // Entries are reused by position. Get_Item appends when the pool is short, and this
            // lines up because n_Index rises by one.
            JW_Bander_Item n_Item = n_Index < item_List.Count ? item_List[n_Index] : Get_Item();
            n_Item.gameObject.SetActive(true);

            n_Item.Set_Win(this);

            if (n_Index == 0) {
                n_Item.Set_Data(State_List[State_List.Count - 1]);
            } else if (n_Index == State_List.Count + 1) {
                n_Item.Set_Data(State_List[0]);
            } else {
                n_Item.Set_Data(State_List[n_Index - 1]);
            }


        }


        for (int n_Index = n_ShowCount; n_Index < item_List.Count; n_Index++) {
            item_List[n_Index].gameObject.SetActive(false);
        }

        grid_Layout.Update_Size();


    }

    public JW_Bander_Item Get_Item() {
        JW_Bander_Item n_Item = Instantiate(item_Pre) as JW_Bander_Item;
        n_Item.transform.parent = grid_Layout.transform;

        RectTransform n_Rect = n_Item.GetComponent<RectTransform>();

        n_Rect.anchoredPosition3D = new Vector3(0, 0, 0);
        n_Rect.localScale = new Vector3(1, 1, 1);

        item_List.Add(n_Item);

        return n_Item;

    }

    /// <summary>
    /// 由子Item调用
    /// </summary>
    public void But_Click(JW_Class.ShopDataRMB State_Data) {
        diamondShop.But_Bander(State_Data);
    }

}
