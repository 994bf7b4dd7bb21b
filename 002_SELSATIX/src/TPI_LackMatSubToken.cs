/*
 * One row in a lack-of-materials entry, showing a single material's name, its owned/needed count
 * and a ready mark. The buy button is enabled only if the material has a shop-list formula whose
 * conditions hold. Buying goes through the parent window's batch-count dialog for batch formulas,
 * or buys one unit directly otherwise. After a purchase the row redraws itself.
 */
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

public class TPI_LackMatSubToken : MonoBehaviour {
    public Text m_MatName;
    public Text m_MatCount;
    public Button m_BuyButton;
    public Image m_ReadyMark;    
    [HideInInspector]
    public TPI_LackMatToken m_ParentToken;

    /// <summary>
    /// Cached item data, reloaded only when the symbol changes.
    /// </summary>
    NItemData m_Data;
    int m_NeedCount;
    NFormula m_ItemFormula;

    public void SetInfo(string _Symol, int _NeedCount)
    {
        if (string.IsNullOrEmpty(_Symol))
            return;
        
        if (m_Data == null)
        {
            m_Data = NItemDataBase.GetItemData(_Symol);
        }else if (m_Data.item_symbol != _Symol)
        {
            m_Data = NItemDataBase.GetItemData(_Symol);
        }

        // An unknown symbol leaves the row untouched.
        if (m_Data == null)
            return;

        m_ItemFormula = NFormulaSystem.Instance.FindFormula(m_Data.item_symbol);

        m_NeedCount = _NeedCount;

        UpdateToken();
    }

    void UpdateToken()
    {
        // Negative saved counts are clamped to 0. Example: owning 3 with 5 needed shows 3/5 and
        // hides the ready mark; owning 5 shows 5/5 and shows the mark.
        int CuttentCount = Mathf.Max(0, NFrame.Account.Role.CheckDataInSave(m_Data.item_symbol));

        if (m_MatName != null)
        {
            m_MatName.text = NLocalize.Text(m_Data.item_name);
        }

        if (m_MatCount != null)
        {
            m_MatCount.text = CuttentCount.ToString() + "/" + m_NeedCount.ToString();
        }

        if (m_ReadyMark != null)
        {
            m_ReadyMark.enabled = (CuttentCount >= m_NeedCount) ? true : false;
        }

        bool IsCanBuy = false;

        if (m_ItemFormula != null && m_ItemFormula.m_FormulaType == "shoplist" && NFormulaFactory.CheckFormulaCond(m_ItemFormula))
        {
            IsCanBuy = true;
        }

        if (m_BuyButton != null)
        {
            m_BuyButton.interactable = IsCanBuy;
        }
    }

    public void OnBuyItem()
    {
        if (m_ItemFormula == null)
        {
            return;
        }

        // Batch formulas let the player pick a count in the buy-multiple window, which calls back
        // into OnBuyMulitItem; otherwise one unit is bought.
        if (m_ItemFormula.m_IsBatch)
        {
            m_ParentToken.m_ParentWindow.m_BuyMulitWin.Show(m_ItemFormula, OnBuyMulitItem);
        }
        else
        {
            OnBuyMulitItem(m_ItemFormula, 1);
        }
    }

    void OnBuyMulitItem(NFormula _Formula, int _Count)
    {
        // A zero or negative count buys nothing.
        if (_Count < 1)
        {
            return;
        }

        NRole Role = NFrame.Account.Role;

        // The cost is paid for all _Count units at once. On failure, the first short item, if one
        // is reported, is named in a tip and nothing is granted.
        if (NFormulaFactory.DoFormulasCost(m_ItemFormula, NFrame.Account.Role, _Count) == false)
        {
            string _LackType = string.Empty;
            NFormulaFactory.CheckFormulaShort(m_ItemFormula, Role, _Count, out _LackType);
            if (string.IsNullOrEmpty(_LackType) == false)
            {
                string msg = NItemDataBase.GetItemName(_LackType);
                msg = "你没有足够的" + msg;
                TipBox.AddInfo(msg);
            }
            return;
        }
        else
        {
            // When the formula's reward list is missing or shorter than _Count, the formula's own
            // symbol is granted _Count times. Otherwise each created item is scaled by _Count.
            // Example: a created item with count 2 bought 3 times adds 6.
            if (m_ItemFormula.m_Reward == null || m_ItemFormula.m_Reward.Count < _Count)
            {
                Role.AddSaveData(m_ItemFormula.m_Symbol.Original, _Count);
                NGameDataCollector.AddLog("BUY_ITEM", m_ItemFormula.m_Symbol.Original, _Count);
                TipBox.ShowGetItemMSG(m_ItemFormula.m_Symbol.Symbol, _Count);
            }
            else
            {
                NBaseItem[] _Items = NFormulaFactory.UseFormulaToCreateItems(m_ItemFormula);
                if (_Items != null && _Items.Length > 0)
                {
                    foreach (NBaseItem _Item in _Items)
                    {
                        if (_Item != null && _Item.Count > 0)
                        {
                            Role.AddSaveData(_Item.Symbol, _Item.Count * _Count);
                            NGameDataCollector.AddLog("BUY_ITEM", _Item.Symbol, _Item.Count * _Count);
                            TipBox.ShowGetItemMSG(_Item.Symbol, _Item.Count * _Count);
                        }
                    }
                }
            }
        }
        UpdateToken();
    }
}
