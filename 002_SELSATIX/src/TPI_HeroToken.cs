/*
 * One hero entry in the inn window. InitHero looks up the hero's static data by symbol and fills
 * in the icon and name. In the inn, it also fills a cost list from the hero's formula. Unknown
 * symbols destroy the token. A click asks the window to Buy this hero; on success the remaining
 * count drops and the cost list is redrawn. checkCostIsFull marks every ingredient the player
 * holds too few of.
 */
using UnityEngine;
using UnityEngine.UI;

using SELSATIX.U3D.Utilities;
using SELSATIX.U3D.Frame;

public class TPI_HeroToken : MonoBehaviour
{
    public Button Control;
    public Text Name;
    public Text Cost;
    public Text ItemNum;
    public Image ItemIcon;
    TPIWin_INNWindow Window;
    public string m_CurItemSymbol;
    public NHeroData m_Hero;

    int Num;
    bool InINN;

    void Awake()
    {
        if (Control == null)
        {
            Control = GetComponentInChildren<Button>();
        }

        // The listener is added in Awake, so each instance registers only once, no matter how
        // often InitHero runs.
        Control.onClick.AddListener(OnItemClick);
    }

    public void InitHero(string _Symbol, TPIWin_INNWindow _Window, int _Num,bool _InINN)
    {
        Window = _Window;
        m_CurItemSymbol = _Symbol;
        Num = _Num;

        // A count of zero or less shows an empty label rather than "0".
        if (Num <= 0)
        {
            if (ItemNum != null)
            {
                ItemNum.text = string.Empty;
            }
        }
        else
        {
            // ItemNum is not null-checked on this path, unlike the empty case.
            ItemNum.text = Num.ToString();
        }

        if (NResourceManager.Instance != null && NResourceManager.Instance.HeroStaticDic != null)
        {
            if (NResourceManager.Instance.HeroStaticDic.ContainsKey(_Symbol))
            {
                NHeroData _data = NResourceManager.Instance.HeroStaticDic[_Symbol];

                if (NFormulaSystem.Instance != null)
                {
                    NFormula Cost_Formula = NFormulaSystem.Instance.FindFormula(_data.hero_symbol, -1);

                    //消耗信息显示
                    if (_InINN)
                    {
                        // In the inn, this plain list is rebuilt right away by the checkCostIsFull
                        // call below, which adds the shortage colouring.
                        Cost.text = string.Empty;
                        foreach (FmlItem item in Cost_Formula.m_Cost)
                        {
                            if (Cost != null)
                            {
                                // Indexing ItemStaticDic throws if a cost item's symbol is missing
                                // from the item table.
                                string tempname = NResourceManager.Instance.ItemStaticDic[item.m_Symbol].item_name;
                                Cost.text += tempname.Text() + " X " + item.m_Number + "\n";
                            }
                        }
                    }
                    else
                    {
                        // Outside the inn, the cost label is hidden instead of filled.
                        Cost.gameObject.SetActive(false);
                    }

                    if (ItemIcon != null)
                    {
                        ItemIcon.sprite = NAtlasManager.Atlas[_data.icon];
                    }

                    if (Name != null)
                    {
                        Name.text = _data.hero_name.Text();
                    }
                }

                // InINN and m_Hero are set only when the symbol is found, and checkCostIsFull
                // relies on both.
                InINN = _InINN;

                m_Hero = _data;
            }
            else
            {
                // Destroy takes effect at the end of the frame. On a fresh token, m_Hero is still
                // null here, so the checkCostIsFull call below returns at once.
                Destroy(this.gameObject);
            }

            checkCostIsFull();
        }
    }

    public void OnItemClick()
    {
        if (Window != null)
        {
            // The window's Buy decides success. Only then is the count lowered, so a count of 1
            // becomes 0 and the label goes blank.
            if (Window.Buy(this))
            {
                Num--;
                if (Num <= 0)
                {
                    if (ItemNum != null)
                    {
                        ItemNum.text = string.Empty;
                    }
                }
                else
                {
                    ItemNum.text = Num.ToString();
                }

                checkCostIsFull();
            }
        }
    }

    //检查材料是否满足
    public void checkCostIsFull()
    {
        if (m_Hero == null)
        {           
            return;
        }

        NFormula Cost_Formula = NFormulaSystem.Instance.FindFormula(m_Hero.hero_symbol, -1);
        if (InINN)
        {
            Cost.text = string.Empty;
            foreach (FmlItem item in Cost_Formula.m_Cost)
            {
                if (Cost != null)
                {
                    string _name = NResourceManager.Instance.ItemStaticDic[item.m_Symbol].item_name;

                    // Compares the saved amount with the amount required. For example, if 3 are
                    // needed and 2 are held, that line is wrapped in the rich-text color tag. If 3
                    // or more are held, it is written plainly.
                    if (NFrame.Account.Role.CheckDataInSave(item.m_Symbol) >= item.m_Number)
                    {
                        Cost.text += _name.Text() + " X " + item.m_Number + "\n";
                    }
                    else
                    {
                        Cost.text += "<color=#F03232>" + _name.Text() + " X " + item.m_Number + "</color>" + "\n";
                    }
                }
            }
        }
    }
}
