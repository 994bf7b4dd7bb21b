/*
 * Shows one recruit formula as a clickable card. InitData stores the formula and its symbol, and
 * Refresh then writes the cost list, hero name, icon and new-mark from it, dimming the card when
 * the player can't pay. Awake must run before Refresh, because Refresh writes to the child Text
 * and Image components that Awake caches. Clicking opens the hero detail window with the same
 * formula. It also briefly flashes the card background gray, then fades back to the colour Refresh
 * last chose.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Text;
using DG.Tweening;
using SELSATIX.U3D.Utilities;

/// <summary>
/// 招募栏-可点击的物品格子
/// </summary>
public class RecruitGridItem : GridItem, IPointerClickHandler
{
    public NFormula m_Formula;
    Text Text_Cost;
    Text Text_Name;
    Image img;
    Image m_CardBack;
    GameObject m_NewSign;
    /// <summary>
    /// Colour Refresh last set on the background. The click flash fades back to it, so an
    /// unaffordable card returns to half alpha rather than to white.
    /// </summary>
    Color m_CurrentBackColor = Color.white;

    protected override void Awake()
    {
        base.Awake();
        // Hides the count, new and done marks. NewMark is shown again by Refresh only while the
        // symbol is still new under the "training" key.
        transform.Find("Text_Count").gameObject.SetActive(false);
        transform.Find("NewMark").gameObject.SetActive(false);
        transform.Find("DoneMark").gameObject.SetActive(false);
        Text_Cost = transform.Find("Cost/Text_Cost").GetComponent<Text>();
        Text_Name = transform.Find("Text_Name").GetComponent<Text>();
        img = transform.Find("Icon_Item").GetComponent<Image>();
        m_NewSign = transform.Find("NewMark").gameObject;

        m_CardBack = GetComponent<Image>();
    }

    /// <summary>
    /// 初始化配方数据
    /// </summary>
    /// <param name="item">配方</param>
    public void InitData(NFormula item)
    {
        m_Formula = item;
        m_Symbol = item.m_Symbol.Symbol;
    }

    /// <summary>
    /// 刷新格子数据
    /// </summary>
    public void Refresh()
    {
        NFormula _Item = m_Formula;
        if (_Item != null)
        {
            // Overall affordability decides the dimming. The per-item checks below run only when
            // this is false, so an affordable formula does no extra lookups.
            bool _AEnough = NFormulaFactory.CheckFormulasCost(m_Formula);
            StringBuilder _NeedBuilder = new StringBuilder();

            foreach (FmlItem item in _Item.m_Cost)
            {
                // Each entry is the item name, " x" and the count; for example, a cost of 3 gives
                // "Name x3". Entries are appended with no separator between them.
                string _Name = NItemDataBase.GetItemName(item.m_Symbol) + " x" + item.m_Number.ToString();
                // Only the individual items the player lacks are wrapped in red rich-text colour
                // tags.
                if (!_AEnough && !NFormulaFactory.CheckSingleCost(item))
                {
                    _Name = "<color=#F03232>" + _Name + "</color>";
                }
                _NeedBuilder.Append(_Name);
            }

            Text_Cost.text = _NeedBuilder.ToString();

            // If several rewards are found in the hero table, the last one found sets the name
            // label.
            foreach (FmlItem item in _Item.m_Reward)
            {
                if (NResourceManager.Instance.HeroStaticDic.ContainsKey(item.m_Symbol))
                {
                    string _name = NResourceManager.Instance.HeroStaticDic[item.m_Symbol].hero_name;
                    Text_Name.text = NLocalize.Text(_name);
                    if (_AEnough)
                    {
                        Text_Name.color = Color.white;
                    }
                    else
                    {
                        Text_Name.color = new Color(1, 1, 1, 0.5f);
                    }
                }
                else
                {
                    Debug.LogWarning("hero_symbol: " + item.m_Symbol + " not exists in table HeroInfo.");
                }
            }

            if (m_CardBack != null)
            {
                if (_AEnough)
                {
                    m_CurrentBackColor = Color.white;
                }
                else
                {
                    m_CurrentBackColor = new Color(1, 1, 1, 0.5f);
                }
                m_CardBack.color = m_CurrentBackColor;
            }

            img.sprite = NAtlasManager.Atlas[m_Formula.m_Icon];

            if (m_NewSign != null)
            {
                bool _Active = NewTipSystemSaver.Instance.CheckSymbolIsNew("training", m_Formula.m_Symbol.Original);
                m_NewSign.SetActive(_Active);
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Opens the window first, so the detail component exists under the UI manager before it is
        // looked up and given the formula.
        UIManager.OpenWindow("UI_HeroDetail_Window");
        TPWin_HeroDetail _Win = UIManager.GetComponentInChildren<TPWin_HeroDetail>();
        _Win.InitRecruitData(m_Formula);
        if (m_CardBack != null)
        {
            m_CardBack.DOColor(Color.gray, 0.1f).OnComplete(delegate ()
            {
                m_CardBack.DOColor(m_CurrentBackColor, 0.2f);
            });
        }
    }
}
