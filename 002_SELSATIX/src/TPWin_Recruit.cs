/*
 * Builds the recruit list. On each enable and on Start it hides every existing card, then shows
 * one card per recruitable formula. It reuses pooled cards by index and instantiates new ones only
 * when there are more formulas than cards. The formulas come from HeroMag.FindNextLevel and are
 * kept only for five fixed formula names whose conditions NFormulaFactory reports as met.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using ObteTia;


[ExecuteInEditMode]
public class TPWin_Recruit : TPUIWindow
{
    /// <summary>
    /// Inspector-assigned parent for newly created cards.
    /// </summary>
    public Transform m_GridGroup;

    GameObject m_TokenMode;

    /// <summary>
    /// Card pool that only grows; entries beyond the current formula count stay hidden.
    /// </summary>
    List<RecruitGridItem> m_CardList = new List<RecruitGridItem>();


    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        return base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data);
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }

    private void OnEnable()
    {
        CreateHero();
    }

    protected override void Start()
    {
        base.Start();
        CreateHero();
    }

    void CreateHero()
    {
        if (m_TokenMode == null)
        {
            // Loaded once and cached; later calls reuse the same prefab.
            m_TokenMode = Resources.Load("Prefabs/UI_EX/Win_ItemTokenModule") as GameObject;
        }
        if (m_CardList != null)
        {
            foreach (RecruitGridItem item in m_CardList)
            {
                if (item != null)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        List<NFormula> formulaList = GetTmpFormula();
        // With 3 pooled cards and 5 formulas, indices 0 to 2 reuse cards and 3 and 4 get new ones;
        // with 2 formulas, card 2 stays hidden.
        int oldCount = m_CardList.Count;
        for (int i = 0; i < formulaList.Count; i++)
        {
            RecruitGridItem gridItem = null;
            if (i >= oldCount)
            {
                GameObject go = GameObject.Instantiate(m_TokenMode) as GameObject;
                gridItem = go.AddComponent<RecruitGridItem>();
                m_CardList.Add(gridItem);
                gridItem.transform.SetParent(m_GridGroup);
                gridItem.transform.localPosition = Vector3.zero;
                gridItem.transform.localScale = Vector3.one;
            }
            else
            {
                gridItem = m_CardList[i];
            }
            gridItem.gameObject.SetActive(true);
            gridItem.InitData(formulaList[i]);
            gridItem.Refresh();
        }
    }

    List<NFormula> GetTmpFormula()
    {
        List<NFormula> list = new List<NFormula>();

        var ff = HeroMag.FindNextLevel(string.Empty);
        foreach (var formula in ff)
        {
            if (formula.name.Equals("h_warrior1a") ||
                formula.name.Equals("h_mage1a") ||
                formula.name.Equals("h_priest1a") ||
                formula.name.Equals("h_rogue1a") ||
                formula.name.Equals("h_archer1a"))
            {
                if (NFormulaFactory.CheckFormulaCond(formula))
                {
                    list.Add(formula);
                }
            }
        }

        return list;
    }
    public void OnBtn_backClick(NIButton Button)
    {
        UIManager.OpenWindow("UI_Garrison_Window");
        // Delayed training-tab selection, as in the detail and upgrade windows, because the
        // garrison window must be active before GetComponentInChildren can find it.
        Invoke("ShowTraingWindow", 0.02f);
    }
    void ShowTraingWindow()
    {
        TPWin_Garrision mGer = this.UIManager.GetComponentInChildren<TPWin_Garrision>();
        mGer.SendMessage("Toggle", "Btn_Training", SendMessageOptions.DontRequireReceiver);
    }
}
