/*
 * Lists the chapters the player can transfer to. In Awake it asks NHexagonMapManager for those
 * chapters and adds one chapter token per entry, handing each token this window. Cancel posts
 * 61012 to IDALL and destroys the window.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using System.Collections.Generic;
using DG.Tweening;
using SELSATIX.U3D.Utilities;

public class TPIWin_PortalWindow : NIWindow {

    public List<NHexagonMapData.ChapterInfo> ChapterList;
    public TPI_ChapterToken ChapterPrefab;
    public NIGridLayoutManager LayoutManager;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    void Init() {

        if (NHexagonMapManager.Instance != null)
        {
            // Without a manager the serialized ChapterList is kept as is, so tokens come from
            // whatever the inspector held.
            ChapterList = NHexagonMapManager.Instance.CanTransChapter();
        }

        if (ChapterList != null) {

            foreach (NHexagonMapData.ChapterInfo item in ChapterList) {

                // A missing prefab skips every entry, leaving the grid empty; a missing
                // LayoutManager still creates tokens but doesn't add them to the grid.
                if (ChapterPrefab != null)
                {
                    TPI_ChapterToken clone = GameObject.Instantiate(ChapterPrefab) as TPI_ChapterToken;
                    UnityEngine.UI.LayoutElement layout = clone.gameObject.GetComponent<UnityEngine.UI.LayoutElement>();
                    if (LayoutManager != null) {
                        LayoutManager.AddLayoutElement(layout);
                    }
                   
                    clone.Init(item, this);
                }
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

    public void OnBtn_cancelClick() {

        NFrame.MessagePool.Add(61012, string.Empty, IDALL, 0, 0, null);

        GameObject.Destroy(this.gameObject);
    }
}
