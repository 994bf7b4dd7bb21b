/*
 * Row in the lack-of-materials window for one needed item, showing owned/needed counts and a
 * buy-or-make button. Shop-list formulas are bought the same way as a sub row. Other formulas are
 * crafted, and their cost list is expanded into pooled TPI_LackMatSubToken rows under
 * m_SubTokenRoot. After each redraw, the row's layout height is recomputed a moment later, once
 * the sub rows' layout has settled. Making an item pays the cost, grants the created items,
 * applies the formula's property changes and redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

public class TPI_LackMatToken : MonoBehaviour {
    public Text m_MatName;
    public Text m_MatCount;
    public Button m_BuyButton;
    public Text m_BuyButtonText;
    /// <summary>
    /// Button captions for buy mode and make mode, chosen in UpdateToken by formula type.
    /// </summary>
    public string m_BuyButton_Buy;
    public string m_BuyButton_Make;
    public Image m_ReadyMark;
    /// <summary>
    /// Height of the row without sub rows; the sub layout's preferred height is added when the sub
    /// rows are shown.
    /// </summary>
    public float m_BaseHeight = 56;
    public Transform m_SubTokenRoot;
    /// <summary>
    /// Pool of sub rows. The first entry is the template that is cloned when a formula has more
    /// costs than pooled rows.
    /// </summary>
    public List<TPI_LackMatSubToken> m_SubTokens;

    [HideInInspector]
    public TPI_LackMatWin m_ParentWindow;

    NItemData m_Data;
    int m_NeedCount;
    NFormula m_ItemFormula;

    LayoutElement m_Element;
    LayoutGroup m_SubLayoutGroup;


    /// <summary>
    /// Same lookup as the sub row: cached item data is reloaded only on a new symbol, and an empty
    /// or unknown symbol leaves the row unchanged.
    /// </summary>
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

        if (m_Data == null)
            return;

        m_ItemFormula = NFormulaSystem.Instance.FindFormula(m_Data.item_symbol);

        m_NeedCount = _NeedCount;

        UpdateToken();
    }

    void UpdateToken()
    {
        // The owned count is clamped to 0 and shown as owned/needed; the ready mark shows once
        // owned reaches needed.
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

        if (m_ItemFormula != null)
        {
            // For shop-list formulas, the row is buyable when the formula's conditions hold, and
            // sub rows are hidden. For any other type, it is makeable when the cost can be paid,
            // and its cost rows are shown and rebuilt.
            if (m_ItemFormula.m_FormulaType == "shoplist")
            {
                if (NFormulaFactory.CheckFormulaCond(m_ItemFormula))
                {
                    IsCanBuy = true;
                }
                if (m_SubTokenRoot != null)
                {
                    m_SubTokenRoot.gameObject.SetActive(false);
                }

                if (m_BuyButtonText != null)
                {
                    m_BuyButtonText.text = m_BuyButton_Buy;
                }
            }
            else
            {
                if (NFormulaFactory.CheckFormulasCost(m_ItemFormula))
                {
                    IsCanBuy = true;
                }

                if (m_SubTokenRoot != null)
                {
                    m_SubTokenRoot.gameObject.SetActive(true);
                }

                CreateSubMaterial();

                if (m_BuyButtonText != null)
                {
                    m_BuyButtonText.text = m_BuyButton_Make;
                }
            }
        }        

        if (m_BuyButton != null)
        {
            m_BuyButton.interactable = IsCanBuy;
        }

        // Delayed by 0.02 seconds so the sub layout group has rebuilt its preferred height before
        // it is read.
        Invoke("UpdateElementHeight", 0.02f);
    }

    void UpdateElementHeight()
    {
        if (m_Element == null)
        {
            m_Element = GetComponent<LayoutElement>();
        }
        if (m_Element != null)
        {
            float height = m_BaseHeight;
            // Example: a base of 56 with visible sub rows whose layout prefers 90 gives 146. With
            // sub rows hidden, the height stays 56.
            if (m_SubTokenRoot.gameObject.activeInHierarchy)
            {
                if (m_SubLayoutGroup == null)
                {
                    m_SubLayoutGroup = m_SubTokenRoot.GetComponent<LayoutGroup>();
                }
                if (m_SubLayoutGroup != null)
                {
                    height += m_SubLayoutGroup.preferredHeight;
                }
            }
            m_Element.preferredHeight = height;
        }
    }

    void CreateSubMaterial()
    {
        // At least one pooled sub row is needed to act as the template.
        if (m_ItemFormula == null || m_SubTokens == null || m_SubTokens.Count < 1)
        {
            return;
        }

        foreach (TPI_LackMatSubToken _Token in m_SubTokens)
        {
            if (_Token != null)
            {
                _Token.gameObject.SetActive(false);
            }
        }

        int SubTokenCount = m_SubTokens.Count;
        // Cost entry i maps to pooled row i, and a null cost entry skips its index, leaving that
        // row hidden. Rows beyond the pool are cloned, parented under m_SubTokenRoot with unit
        // scale and zero position, and kept for later redraws.
        for (int i = 0, imax = m_ItemFormula.m_Cost.Count; i < imax; i++)
        {
            if (m_ItemFormula.m_Cost[i] != null)
            {
                TPI_LackMatSubToken _Token = null;
                if (i < SubTokenCount)
                {
                    _Token = m_SubTokens[i];
                }
                else
                {
                    _Token = GameObject.Instantiate(m_SubTokens[0]) as TPI_LackMatSubToken;
                    _Token.transform.SetParent(m_SubTokenRoot);
                    _Token.transform.localScale = Vector3.one;
                    _Token.transform.localPosition = Vector3.zero;
                    m_SubTokens.Add(_Token);
                }

                // Each row points back here so its batch purchase can reach the parent window's
                // dialog.
                _Token.m_ParentToken = this;

                if (!_Token.gameObject.activeInHierarchy)
                {
                    _Token.gameObject.SetActive(true);
                }
                _Token.SetInfo(m_ItemFormula.m_Cost[i].m_Symbol, m_ItemFormula.m_Cost[i].m_Number);
            }            
        }
    }

    public void OnBuyButtonClick()
    {
        if (m_ItemFormula == null)
        {
            return;
        }

        if (m_ItemFormula.m_FormulaType == "shoplist")
        {
            BuyItem();
        }
        else
        {
            MakeItem();
        }
    }

    void BuyItem()
    {
        if (m_ItemFormula.m_IsBatch)
        {
            m_ParentWindow.m_BuyMulitWin.Show(m_ItemFormula, OnBuyMulitItem);
        }
        else
        {
            OnBuyMulitItem(m_ItemFormula, 1);
        }
    }

    /// <summary>
    /// Same purchase flow as the sub row: pay for _Count units and tip the first shortage on
    /// failure. On success, grant either the formula's symbol or the created items scaled by
    /// _Count.
    /// </summary>
    void OnBuyMulitItem(NFormula _Formula, int _Count)
    {
        if (_Count < 1)
        {
            return;
        }

        NRole Role = NFrame.Account.Role;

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
    
    void MakeItem()
    {
        NRole Role = NFrame.Account.Role;

        // Making is always one unit. If the cost fails, the first short item is reported and
        // nothing changes.
        if (NFormulaFactory.DoFormulasCost(m_ItemFormula, Role) == false)
        {
            string _LackType = string.Empty;
            NFormulaFactory.CheckFormulaShort(m_ItemFormula, Role, 1, out _LackType);
            if (string.IsNullOrEmpty(_LackType) == false)
            {
                string msg = NItemDataBase.GetItemName(_LackType);
                msg = "你没有足够的" + msg;
                TipBox.AddInfo(msg);
            }
            return;
        }

        // Each created item with a positive count is granted, then the formula's property changes
        // are applied to the role before the row redraws.
        NGameDataCollector.AddLog("PRODUCE_ITEM", m_ItemFormula.m_Symbol.Original, 1);

        NBaseItem[] _Items = NFormulaFactory.UseFormulaToCreateItems(m_ItemFormula);
        if (_Items != null)
        {
            foreach (NBaseItem _Item in _Items)
            {
                if (_Item != null && _Item.Count > 0)
                {
                    Role.AddSaveData(_Item.Symbol, _Item.Count);
                    TipBox.ShowGetItemMSG(_Item.Symbol, _Item.Count);
                }
            }
        }

        NFormulaFactory.UseFormulaToChangeProp(m_ItemFormula, Role);
        UpdateToken();
    }
}
