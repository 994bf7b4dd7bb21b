/*
 * Diamond shop window that rebuilds its contents from JW_Data's ShopVO each time it is enabled.
 * Items passing both the show and hide tests go to pooled cards in card_Layout when their isroll
 * equals isRoll, and to the win_Bander strip otherwise. Surplus cards are hidden. Card clicks
 * reach Pay_Item, which asks for purchase confirmation. Banner clicks reach But_Bander, which
 * opens the recommend window.
 */
using UnityEngine;
using System.Collections.Generic;

public class JW_Win_Diamonds : JW_Windows {

    public TestUIManager testManager;

    public JW_Card_Diamond card_Pre;

    public JW_Grid_Layout card_Layout;

    public bool isStart;

    public int isRoll;

    public JW_Class.ShopDataRMB pay_Data;

    public JW_Win_Diamonds_Bander win_Bander;

    public List<JW_Card_Diamond> show_List = new List<JW_Card_Diamond>();

    // Use this for initialization
    void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void But_Back_Click() {
        testManager.OpenWindow("MainCity");
    }

    void OnEnable() {
        if (!isStart) {
            isStart = true;
        }
        Update_Show_Card();

    }

    
    /// <summary>
    /// 获取展示的数据
    /// </summary>
    public void Update_Show_Card() {

        print("Update_Show_Card");

        List<JW_Class.ShopDataRMB> n_DataList = new List<JW_Class.ShopDataRMB>();

        JW_Class.ShopVO n_ShopVO = JW_Data.Get_ShopVO();

        if (n_ShopVO != null) {
            // Without a ShopVO the list stays empty, so every card is hidden and the banner gets
            // an empty list.
            n_DataList = n_ShopVO.srlist;
        }


        List<JW_Class.ShopDataRMB> n_BanderList = new List<JW_Class.ShopDataRMB>();


        int n_ShowIndext = 0;

        foreach (JW_Class.ShopDataRMB n_Data in n_DataList) {

            // An item is listed when all its show clauses pass and its hide clauses do not all
            // pass; an empty condition string passes both tests.
            bool n_ISShowCond = JW_ShowHideCond.CheckShowHideCond(new JW_ShowHideCond(n_Data.showCond), true);

            bool n_ISHideCond = JW_ShowHideCond.CheckShowHideCond(new JW_ShowHideCond(n_Data.hideCond), false);

            if (n_ISShowCond && n_ISHideCond) {

                // Cards fill in order, so n_ShowIndext counts the cards used and marks where
                // Update_Card_Item starts hiding. With 3 matching items and 5 pooled cards, cards
                // 0 to 2 are filled and cards 3 and 4 are hidden.
                if (n_Data.isroll == isRoll) {
                    JW_Card_Diamond n_Card = Get_Diamond_Card(n_ShowIndext);

                    if (n_Card.gameObject.activeInHierarchy == false) {
                        n_Card.gameObject.SetActive(true);
                    }

                    n_Card.Set_Diamond_Data(n_Data);
                    n_Card.Set_Win_Diamond(this);

                    n_ShowIndext++;
                }
                else {
                    n_BanderList.Add(n_Data);
                }

            }


            
        }


        win_Bander.Set_Data_List(n_BanderList);

        Update_Card_Item(n_ShowIndext);

        
    }



    /// <summary>
    /// 获取钻石卡
    /// </summary>
    public JW_Card_Diamond Get_Diamond_Card() {
        JW_Card_Diamond n_Card = Instantiate(card_Pre) as JW_Card_Diamond;
        n_Card.transform.parent = card_Layout.transform;

        RectTransform n_Rect = n_Card.GetComponent<RectTransform>();

        n_Rect.anchoredPosition3D = new Vector3(0, 0, 0);
        n_Rect.localScale = new Vector3(1, 1, 1);

        show_List.Add(n_Card);

        return n_Card;
    }

    /// <summary>
    /// 获取指定位置的卡，如果没有，新生成一个
    /// </summary>
    public JW_Card_Diamond Get_Diamond_Card(int State_Indext) {

        // An index past the pool appends a new card, so callers must ask for indices in rising
        // order, as Update_Show_Card does.
        if (State_Indext < show_List.Count) {
            return show_List[State_Indext];
        } else {
            JW_Card_Diamond n_Card = Get_Diamond_Card();
            return n_Card;
        }        
    }

    /// <summary>
    /// 隐藏多余的卡
    /// </summary>
    void Update_Card_Item(int _Indext) {
        for (int n_Index = _Indext; n_Index < show_List.Count; n_Index++) {
            show_List[n_Index].gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 按下商品展台的方法
    /// </summary>
    public void Pay_Item(JW_Class.ShopDataRMB State_Data) {

        pay_Data = State_Data;

        TPUI_NormalNotice_TypeB.ShowWindow("购买物品", "你是否要购买" + SELSATIX.U3D.Utilities.NLocalize.Text(State_Data.typename), TPUI_NormalNotice_TypeB.ButtonType.bt_YSENO, Buy_Resoult);
    
    }

    public void Buy_Resoult(bool State) {
        if (State) {
            // Any confirmation shows the not-enough-money tip; declining does nothing.
            TipBox.AddInfo("金钱不足,无法购买");
        }
    }

    public void Start_Bander() {
    }

    /// <summary>
    /// 由底部的横幅调用，开启购买窗口
    /// </summary>
    public void But_Bander(JW_Class.ShopDataRMB State_Data) {
        JW_Win_Recomend.Set_Show_Data(State_Data);
        testManager.OpenWindow("UI_Recomend_Window");
    }


}
