/*
 * Builds a hero list once in Awake. It sets the title and adds one token per hero in the
 * expedition team packet's TakeHero collection, using each hero's count. The back button destroys
 * the window.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using System.Collections.Generic;
using DG.Tweening;

public class TPIWin_MapTakeHeroWindow : NIWindow {

    public UnityEngine.UI.Text Title;
    public TPI_HeroToken TokenPrefab;
    public NIGridLayoutManager LayoutManager;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    protected void Init() {

        if (Title != null)
        {
            Title.text = "英雄";
        }

        if (NFrame.Account != null && NFrame.Account.Role != null)
        {
            foreach (NHeroBaseData item in NFrame.Account.Role.RoleExpeditionTeamPacket.TakeHero.Values)
            {

                TPI_HeroToken clone = GameObject.Instantiate(TokenPrefab) as TPI_HeroToken;
                UnityEngine.UI.LayoutElement layout = clone.GetComponent<UnityEngine.UI.LayoutElement>();
                LayoutManager.AddLayoutElement(layout);
                // A null owner and false are passed, unlike the inn, which passes itself and true.
                clone.InitHero(item.m_DataSource.hero_symbol, null, item.m_Count,false);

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

        GameObject.Destroy(this.gameObject);
    }
}
