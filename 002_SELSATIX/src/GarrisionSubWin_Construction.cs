/*
 * Lists the workshop's available formulas as cards in a grid. Card objects are reused across
 * refreshes, and m_FirstCard is cloned only when more cards are needed. Clicking a card asks the
 * workshop to produce that formula's item. Success rebuilds the list, and failure opens the
 * lack-of-materials window for that formula.
 */
using UnityEngine;
using System.Collections.Generic;

public class GarrisionSubWin_Construction : GarrisionSubWin {

    public TPUI_ConstructionFormulaInfoCard m_FirstCard;
    public TP_WorkShop m_WorkShop;
    public NIGridLayoutManager m_CardsRoot;

    /// <summary>
    /// Pool of cards created so far. It never shrinks, so its count is the number of cards that can
    /// be reused before a clone is needed.
    /// </summary>
    private List<TPUI_ConstructionFormulaInfoCard> m_Cards = new List<TPUI_ConstructionFormulaInfoCard>();

    protected override void Init(object _Data)
    {
        // A workshop assigned in the inspector is kept; otherwise the main city's workshop is
        // used.
        if (m_WorkShop == null)
        {
            m_WorkShop = TPMainCityModural_Root.Instance.m_WordShop;
        }

        UpdateCards();
    }

    private void UpdateCards()
    {
        if (m_WorkShop != null)
        {
            m_WorkShop.Init();
        }

        // Cards are handed out in order: TokenCountUsed indexes the pool, and once it reaches the
        // pool size new clones are appended. Example: with 3 pooled cards and 5 formulas, cards
        // 0–2 are reused and 2 clones are added. With 5 pooled cards and 2 formulas, three cards
        // stay hidden.
        int TokenCountUsed = 0;
        int TokenCountTotal = m_Cards.Count;
        foreach (TPUI_ConstructionFormulaInfoCard _Card in m_Cards)
        {
            if (_Card != null)
            {
                _Card.gameObject.SetActive(false);
            }
        }
        foreach (NFormula _Formula in m_WorkShop.GetAvaliableItems())
        {
            if (_Formula != null)
            {
                TPUI_ConstructionFormulaInfoCard Card = null;
                if (TokenCountUsed >= TokenCountTotal)
                {
                    Card = Instantiate(m_FirstCard) as TPUI_ConstructionFormulaInfoCard;

                    m_CardsRoot.AddLayoutElement(Card.transform);
                    Card.m_ParentWindow = gameObject;
                    m_Cards.Add(Card);
                }
                else
                {
                    Card = m_Cards[TokenCountUsed];
                }
                Card.gameObject.SetActive(true);
                TokenCountUsed++;
                Card.SetFormualInfo(_Formula);
            }
        }
    }

    public void OnClickCard(TPUI_ConstructionFormulaInfoCard _Card)
    {
        if (_Card == null || _Card.m_Formula == null)
        {
            return;
        }

        if (m_WorkShop.ProduceItem(_Card.m_Formula))
        {
            UpdateCards();
        }
        else
        {
            Owner.UIManager.m_LackMatWin.Show(_Card.m_Formula, 1);
        }
    }

    public void CheckNewSign()
    {
        UpdateCards();
    }
}
