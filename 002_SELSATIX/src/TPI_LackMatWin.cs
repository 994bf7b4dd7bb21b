/*
 * Window for the materials a formula is short of, which hides itself on Awake when no formula is
 * set. Show checks whether the role can afford one unit of the formula and, when a short item is
 * named, posts a tip naming it. CreateSubMaterial fills pooled TPI_LackMatToken rows from the
 * formula's cost list, cloning the first row for extra entries.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SELSATIX.U3D.Utilities;
using SELSATIX.U3D.Frame;

public class TPI_LackMatWin : MonoBehaviour {
    public Transform m_SubTokenRoot;
    public List<TPI_LackMatToken> m_SubTokens;
    public Text m_WindowTitle;
    public string[] m_TitleSetting;
    /// <summary>
    /// Batch-count dialog that rows reach through m_ParentWindow when buying batch formulas.
    /// </summary>
    public BuyMulitItemsWindow m_BuyMulitWin;

    NFormula m_CurFormula;


    public void Awake()
    {
        if (m_CurFormula == null)
        {
            Hide();
        }
    }

    public void Show(NFormula _Formula, int _TitleID)
    {
        string _LackType;
        if (NFormulaFactory.CheckFormulaShort(_Formula, NFrame.Account.Role, 1, out _LackType) == false)
        {
            if (string.IsNullOrEmpty(_LackType) == false)
                TipBox.AddInfo("你缺少足够的" + NItemDataBase.GetItemName(_LackType));
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void CreateSubMaterial(NFormula _Formula)
    {
        if (m_SubTokens == null || m_SubTokens.Count < 1)
        {
            return;
        }

        foreach (TPI_LackMatToken _Token in m_SubTokens)
        {
            if (_Token != null)
            {
                _Token.gameObject.SetActive(false);
            }
        }

        int SubTokenCount = m_SubTokens.Count;

        // Cost entry i fills row i. Extra rows are cloned from row 0 under m_SubTokenRoot, and
        // each row's parent is set so its buy button can reach m_BuyMulitWin. Cost numbers are
        // cast to int for the row's needed count.
        for (int i = 0, imax = _Formula.m_Cost.Count; i < imax; i++)
        {
            if (_Formula.m_Cost[i] != null)
            {
                TPI_LackMatToken _Token = null;
                if (i < SubTokenCount)
                {
                    _Token = m_SubTokens[i];
                }
                else
                {
                    _Token = GameObject.Instantiate(m_SubTokens[0]) as TPI_LackMatToken;
                    _Token.transform.SetParent(m_SubTokenRoot);
                    _Token.transform.localScale = Vector3.one;
                    _Token.transform.localPosition = Vector3.zero;
                    m_SubTokens.Add(_Token);
                }

                _Token.m_ParentWindow = this;
                
                if (!_Token.gameObject.activeInHierarchy)
                {
                    _Token.gameObject.SetActive(true);
                }
                _Token.SetInfo(_Formula.m_Cost[i].m_Symbol, (int)_Formula.m_Cost[i].m_Number);
            }
        }
    }
}
