/*
 * A card that shows one formula. SetFormualInfo stores the formula, resets the card to its front
 * face and calls UpdateCard, which writes the cost list, title, icon, quality-coloured background,
 * description and new-mark. When the player can't pay and m_IgnoreCost is off, the card is dimmed
 * to half alpha and the missing cost items are shown in red. A click sets the inherited
 * OnCardClick flag, so the next UpdateCard posts a message listing the lacking items. Flipping or
 * clicking the card clears the item's new status under m_BelongWindow.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

///<summary>
///使用配方信息的卡片类
///</summary>
public class TPUI_BaseFormulaInfoCard : TPUI_BaseInfoCard
{
    public Text m_CostItemsInfo;
    public Text m_Desc;
    public GameObject m_CostCompont;
    [HideInInspector]
    public NFormula m_Formula;
    public GameObject m_NewSign;
    /// <summary>
    /// When set, the card always draws as affordable and no cost item turns red.
    /// </summary>
    public bool m_IgnoreCost;
    /// <summary>
    /// Key under which the formula's new status is read and cleared.
    /// </summary>
    public string m_BelongWindow = string.Empty;

    /// <summary>
    /// 设置配方信息
    /// </summary>
    /// <param name="_Formula"></param>
    public void SetFormualInfo(NFormula _Formula)
    {
        // A null formula hides the card; UpdateCard then hides it again and returns early.
        if(_Formula == null)
        {
            gameObject.SetActive(false);
        }

        m_Formula = _Formula;
        InitCard();
        UpdateCard();

        Transform _CountText = m_FrountNode.transform.Find("Text_Count");
        if(_CountText != null)
        {
            _CountText.gameObject.SetActive(false);
        }
    }

    protected override void UpdateCard()
    {
        if(m_Formula == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // Re-enables a card that an earlier null formula hid.
        if(!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        bool _AEnough = true;
        if (!m_IgnoreCost)
        {
            _AEnough = NFormulaFactory.CheckFormulasCost(m_Formula);
        }

        if(m_CostItemsInfo != null)
        {
            string _InfoStr = string.Empty;
            if(m_Formula.m_Cost != null && m_Formula.m_Cost.Count > 0)
            {
                // The list is created only for an update triggered by a click, to be sent with the
                // message below.
                List<string> _NoEnoughList = null;

                if (OnCardClick)
                {
                    _NoEnoughList = new List<string>();
                }

                foreach (FmlItem _Item in m_Formula.m_Cost)
                {
                    if (_Item != null)
                    {
                        // Each cost goes on its own line as the name, two spaces, "x" and the
                        // count.
                        string _Content = NItemDataBase.GetItemName(_Item.m_Symbol) + "  x" + _Item.m_Number.ToString();
                        if (!_AEnough && !NFormulaFactory.CheckSingleCost(_Item))
                        {
                            if(_NoEnoughList != null)
                            {
                                _NoEnoughList.Add(NItemDataBase.GetItemName(_Item.m_Symbol));
                            }
                            _Content = "<color=#F03232>" + _Content + "</color>";
                        }

                        _InfoStr = _InfoStr + _Content + "\n";
                    }
                }

                if (OnCardClick)
                {
                    // Sent for every click-triggered update that has costs, even when all items
                    // are affordable and the list is empty. The flag is cleared only here, so it
                    // stays set through updates of formulas with no costs.
                    NFrame.AddMessage(21760, "needItems", "NO_ALL", 0, 0, _NoEnoughList);
                    OnCardClick = false;
                }

                m_CostCompont.SetActive(true);
            }
            else
            {
                m_CostCompont.SetActive(false);
            }
            m_CostItemsInfo.text = _InfoStr;
        }

        m_Title = NLocalize.Text(m_Formula.m_FormulaName);
        if (_AEnough)
        {
            m_TitleColor = Color.white;
        }
        else
        {
            m_TitleColor = new Color(1, 1, 1, 0.5f);
        }

        m_Icon = NAtlasManager.Atlas[m_Formula.m_Icon];
        if (_AEnough)
        {
            m_IconColor = Color.white;
        }
        else
        {
            m_IconColor = new Color(1, 1, 1, 0.5f);
        }


        if (m_BackPanle != null)
        {
            // The quality colour keeps its hue; only the alpha drops to 0.5 when unaffordable. The
            // colour is stored so the click flash returns to it.
            m_CurrentBackColor = NItemDataBase.GetQulityColor(m_Formula.m_Quality);
            if (_AEnough)
            {
                m_CurrentBackColor.a = 1;
            }
            else
            {
                m_CurrentBackColor.a = 0.5f;
            }

            m_BackPanle.color = m_CurrentBackColor;
        }

        if (m_Desc != null)
        {
            m_Desc.text = NLocalize.Text(m_Formula.m_FormulaDesc);
        }

        if (m_NewSign != null)
        {
            bool _IsNew = NewTipSystemSaver.Instance.CheckSymbolIsNew(m_BelongWindow, m_Formula.m_Symbol.Original);
            m_NewSign.SetActive(_IsNew);
        }
    }

    protected override void FlipCard()
    {
        base.FlipCard();
        if (m_NewSign != null)
        {
            m_NewSign.SetActive(false);
            // Clears the new status as well as hiding the mark, so the card shows as not new on
            // later updates.
            NewTipSystemSaver.Instance.ClearNewSave(m_BelongWindow, m_Formula.m_Symbol.Original);
        }
    }

    protected override void OnClickCardEff()
    {
        base.OnClickCardEff();
        if (m_NewSign != null)
        {
            m_NewSign.SetActive(false);
            NewTipSystemSaver.Instance.ClearNewSave(m_BelongWindow, m_Formula.m_Symbol.Original);
        }
    }
}
