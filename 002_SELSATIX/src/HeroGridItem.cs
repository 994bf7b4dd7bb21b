/*
 * Drives one hero or item card shared by several windows; the GridType set at initialisation
 * decides what the count shows and what a click does. Awake caches the child text, icon and
 * background, and hides the marker children. One of three InitData overloads then fills the card
 * from hero data, from a formula, or from a formula cost entry. RefreshCnt reads the count from
 * the save and hides the card when nothing is left. OnPointerClick moves a hero into the
 * expedition bag or opens the detail or upgrade window, with a short colour flash as feedback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

public class HeroGridItem : GridItem, IPointerClickHandler
{
    private ExpeditionBagList m_Bag;

    private Text Text_Count;
    private Text Text_Name;
    private Image img;
    private Image m_CardBack;
    private Color m_CardBackColor;

    private NFormula m_Formula;

    protected override void Awake()
    {
        base.Awake();
        // The prefab must contain children with these exact names; Transform.Find returns null
        // otherwise, and the access that follows throws.
        this.transform.Find("NewMark").gameObject.SetActive(false);
        this.transform.Find("DoneMark").gameObject.SetActive(false);
        this.transform.Find("Cost").gameObject.SetActive(false);
        Text_Count = this.transform.Find("Text_Count").GetComponent<Text>();
        Text_Name = this.transform.Find("Text_Name").GetComponent<Text>();
        img = this.transform.Find("Icon_Item").GetComponent<Image>();
        // The card's own Image is the background that the quality colour and the click flash tint.
        m_CardBack = this.GetComponent<Image>();
    }

    public void InitData(GridType gridType, TPWin_Expedition win, string _Symbol)
    {
        this.m_GridType = gridType;
        m_Symbol = _Symbol;

        // Symbols found in the hero table get the hero's name, icon and quality; any other symbol
        // falls back to the item database.
        if (NResourceManager.Instance.HeroStaticDic.ContainsKey(m_Symbol))
        {
            NHeroData data = NResourceManager.Instance.HeroStaticDic[m_Symbol];

            string Name = data.hero_name;
            Text_Name.text = NLocalize.Text(Name);

            string icon = data.icon;
            img.sprite = NAtlasManager.Atlas[icon];

            System.Collections.Generic.Dictionary<TP_IPropType, TPAttributeData.IAttributeDataEx> dic = TPAttributeData.GetIPropDict(data.i_props);
            // Quality defaults to 0 when the hero has no IPT_COLOR property, and a value of 2.7 is
            // floored to 2.
            int heroQuilty = 0;
            if (dic.ContainsKey(TP_IPropType.IPT_COLOR))
            {
                heroQuilty = Mathf.FloorToInt(dic[TP_IPropType.IPT_COLOR].value);
            }
            m_CardBackColor = NItemDataBase.GetQulityColor(heroQuilty);
            m_CardBack.color = m_CardBackColor;
        }
        else
        {
            Text_Name.text = NItemDataBase.GetItemName(m_Symbol);
            img.sprite = NAtlasManager.Atlas[NItemDataBase.GetItemIcon(m_Symbol)];
            m_CardBackColor = NItemDataBase.GetQulityColor(m_Symbol);
            m_CardBack.color = m_CardBackColor;
        }
        // Only the expedition type reads win, so callers of other types may pass null, as the
        // training tab does.
        switch (m_GridType)
        {
            case GridType.ExpeditionSubWin_Hero:
                {
                    m_Bag = win.m_BagList;
                }
                break;
            default:
                break;
        }
    }
    public void InitData(GridType gridType, NFormula formula)
    {
        // For formula cards the count and name objects are hidden, although the name text is still
        // set below.
        this.transform.Find("Text_Count").gameObject.SetActive(false);
        this.transform.Find("Text_Name").gameObject.SetActive(false);

        this.m_GridType = gridType;

        m_Formula = formula;
        // The card's symbol comes from the formula, so RefreshCnt looks up that symbol.
        m_Symbol = formula.m_Symbol.Symbol;

        Text_Name.text = NLocalize.Text(formula.m_FormulaName);
        img.sprite = NAtlasManager.Atlas[formula.m_Icon];
        m_CardBackColor = NItemDataBase.GetQulityColor(formula.m_Quality);
        m_CardBack.color = m_CardBackColor;
    }


    public void InitData(FmlItem fmlItem)
    {
        // GridType.None makes RefreshCnt read the total held, and makes clicks do nothing.
        this.m_GridType = GridType.None;

        // Shows the required number, in red with a half-transparent icon and background when the
        // role does not hold enough.
        bool HasEnough = NFormulaFactory.CheckSingleCost(fmlItem);
        Text_Name.text = NItemDataBase.GetItemName(fmlItem.m_Symbol);

        string count = fmlItem.m_Number.ToString();
        if (!HasEnough)
        {
            count = "<color=#F03232>" + count + "</color>";
        }
        Text_Count.text = count;

        img.sprite = NAtlasManager.Atlas[NItemDataBase.GetItemIcon(fmlItem.m_Symbol)];

        img.color = HasEnough ? Color.white : new Color(1f, 1f, 1f, 0.5f);
        m_CardBackColor = NItemDataBase.GetQulityColor(fmlItem.m_Symbol);
        if (HasEnough)
        {
            m_CardBackColor.a = 1f;
        }
        else
        {
            m_CardBackColor.a = 0.5f;
        }

        m_CardBack.color = m_CardBackColor;
    }

    /// <summary>
    /// 刷新数量
    /// </summary>
    public void RefreshCnt()
    {
        int cnt = 0;
        // None reads the total held; every other type reads the surplus from GetSurplusData.
        switch (m_GridType)
        {
            case GridType.None:
                {
                    cnt= NFrame.Account.Role.CheckDataInSave(m_Symbol);
                }
                break;
            default:
                {
                    //剩余个数
                    cnt = NFrame.Account.Role.GetSurplusData(m_Symbol);
                }
                break;
        }
        // At zero or less the card is deactivated and its text is left as it was. Nothing here
        // shows the card again, so a caller must activate it before it can be seen.
        if(cnt<=0)
        {
            this.gameObject.SetActive(false);
            return;
        }
        Text_Count.text = cnt.ToString();
    }
   
    public void OnPointerClick(PointerEventData eventData)
    {
        switch (m_GridType)
        {
            case GridType.ExpeditionSubWin_Hero:
                {
                    //剩余个数
                    if (NFrame.Account.Role.GetSurplusData(m_Symbol) > 0)
                    {
                        // This only runs while the hero has surplus; after one hero moves into the
                        // bag, the count refresh can hide the card.
                        m_Bag.FromHeroToBag(m_Symbol);
                        OnClickCardEff();
                        RefreshCnt();
                    }
                }
                break;
            case GridType.GarrisionSubWin_Train:
                {
                    // Opens the detail window, finds it under the UI manager and hands it this
                    // card.
                    UIManager.OpenWindow("UI_HeroDetail_Window");
                    TPWin_HeroDetail win = UIManager.GetComponentInChildren<TPWin_HeroDetail>();
                    win.InitUpgradeData(this);
                    OnClickCardEff();
                }
                break;
            case GridType.TPWin_HeroDetail:
                {
                    // Opens the upgrade window with the formula set by the formula overload of
                    // InitData.
                    UIManager.OpenWindow("UI_Upgrade_Window");
                    TPWin_Upgrade win = UIManager.GetComponentInChildren<TPWin_Upgrade>();
                    win.InitData(m_Formula);
                    OnClickCardEff();
                }
                break;
           default:
                break;
        }
	}
    protected void OnClickCardEff()
    {
        if (m_CardBack != null)
        {
            // Darkens to half colour over 0.1 s and then returns over 0.2 s; multiplying a Color
            // by 0.5 also halves its alpha during the dip.
            m_CardBack.DOColor(m_CardBackColor * 0.5f, 0.1f).OnComplete(() => m_CardBack.DOColor(m_CardBackColor, 0.2f));
        }
    }
}
