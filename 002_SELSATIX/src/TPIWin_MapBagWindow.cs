/*
 * Fills a grid with item tokens once, in Awake. It first adds one token per item in the expedition
 * team packet's m_Items, then one per saved item carrying IFT_AUTOSHOW. Counts come from m_Count
 * and Num. The grid is not rebuilt afterwards, and the back button only destroys the window.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using System.Collections.Generic;
using DG.Tweening;

public class TPIWin_MapBagWindow : NIWindow {

    List<NItemData> ItemShowList;
    public TPI_ItemRToken ItemPrefab;
    public NIGridLayoutManager LayoutManager;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    public void Init() {

        if (NFrame.Account != null && NFrame.Account.Role != null) {

            foreach (NBaseItem item in NFrame.Account.Role.RoleExpeditionTeamPacket.m_Items.Values) {

                TPI_ItemRToken clone = (TPI_ItemRToken)GameObject.Instantiate(ItemPrefab);
                UnityEngine.UI.LayoutElement layout = clone.gameObject.GetComponent < UnityEngine.UI.LayoutElement > ();
                // A token is still created when LayoutManager is null; it just isn't added to the
                // grid.
                if (LayoutManager != null)
                {
                    LayoutManager.AddLayoutElement(layout);
                }
                // Both kinds of token use ItemTpye.None and a null owner, so they differ only in
                // symbol and count.
                clone.InitItem(TPI_ItemRToken.ItemTpye.None,null, item.m_DataSource.item_symbol, item.m_Count);
            }

            List<NSaveInfoData> ItemWithShowFlag = NFrame.Account.Role.GetItems(ItemFlag.IFT_AUTOSHOW);

            foreach (NSaveInfoData data in ItemWithShowFlag) {

                TPI_ItemRToken clone = (TPI_ItemRToken)GameObject.Instantiate(ItemPrefab);
                UnityEngine.UI.LayoutElement layout = clone.gameObject.GetComponent<UnityEngine.UI.LayoutElement>();
                if (LayoutManager != null)
                {
                    LayoutManager.AddLayoutElement(layout);
                }
                clone.InitItem(TPI_ItemRToken.ItemTpye.None, null, data.SaveID, data.Num);
            
            }
        }

    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        return base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data);
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }
    public void OnBtn_BackClick() {

        Debug.Log("ddddd");
        GameObject.Destroy(this.gameObject);
    }
}
