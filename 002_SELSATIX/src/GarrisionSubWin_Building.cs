/*
 * Lists the buildable formulas as cards under m_CardsRoot, using m_FirstCard as the template to
 * clone and reusing clones between refreshes. Clicking a card builds that formula and redraws the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GarrisionSubWin_Building : GarrisionSubWin
{
    public TPUI_BuildingFormulaInfoCard m_FirstCard;

    public TP_BuildingSystem m_BuildingSystem;

    public NIGridLayoutManager m_CardsRoot;

    private List<TPUI_BuildingFormulaInfoCard> m_Cards = new List<TPUI_BuildingFormulaInfoCard>();

    protected override void Init(object _Data)
    {
        if (m_BuildingSystem == null)
            m_BuildingSystem = TPMainCityModural_Root.Instance.m_Building;

        UpdateCards();
    }

    private void UpdateCards()
    {
        if (m_BuildingSystem != null)
            m_BuildingSystem.Init();

        var nCurCardCnt = 0;
        var nCardCnt = m_Cards.Count;
        foreach (var c in m_Cards)
        {
            if (c != null)
                c.gameObject.SetActive(false);
        }


        // Every pooled card is hidden first, then one is shown per non-null building. With 3 cards
        // pooled and 5 buildings available, 3 are reused and 2 are cloned; with only 2 available,
        // one card stays hidden.
        foreach (var item in m_BuildingSystem.GetAvaliableBuildingList())
        {
            if (item != null)
            {
                TPUI_BuildingFormulaInfoCard _Card = null;
                if (nCurCardCnt >= nCardCnt)
                {
                    _Card = Instantiate(m_FirstCard) as TPUI_BuildingFormulaInfoCard;
                    m_CardsRoot.AddLayoutElement(_Card.transform);
                    // The card sends OnClickCard to this object through SendMessage, which reaches
                    // OnClickCard below.
                    _Card.m_ParentWindow = gameObject;

                    m_Cards.Add(_Card);
                }
                else
                {
                    _Card = m_Cards[nCurCardCnt];
                }

                _Card.gameObject.SetActive(true);
                nCurCardCnt++;

                _Card.SetFormualInfo(item);
            }
        }

    }

    public void OnClickCard(TPUI_BuildingFormulaInfoCard _Card)
    {
        if (_Card == null || _Card.m_Formula == null)
            return;

        m_BuildingSystem.BuildingFormula(_Card.m_Formula);

        UpdateCards();
    }

    public void CheckNewSign()
    {
        UpdateCards();
    }
}
