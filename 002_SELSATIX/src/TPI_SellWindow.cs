/*
 * A sell-quantity dialog for one item. Show stores the item symbol and a callback, reads the owned
 * count, and fills in the title, icon, description, quality colour and sell controls. The add
 * buttons change a count that is clamped between zero and the owned amount, and the gold total is
 * redrawn after each change. OK reports the chosen count through the callback and Cancel reports
 * zero. Either one clears the callback and hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

public class TPI_SellWindow : MonoBehaviour
{
    /// <summary>
    /// Callback that receives the item symbol and the chosen count.
    /// </summary>
    public delegate void ResMSG(string _Symbol, int _Count);


    private string m_Symbol;
    private ResMSG m_OnSetNumber;

    public Text m_Title;
    public Image m_Icon;
    public Text m_Desc;
    public Image m_BackPanle;

    public Text m_CurrentNubmer;
    public Text m_CountNumber;
    public Text m_AllCost;
    public Transform m_SellCompontRoot;

    int m_CurrentNum = 0;
    int m_SettingCount = 0;
    bool m_CanSell = false;

    void Start()
    {
        // Stays hidden at start until Show supplies a symbol.
        if (string.IsNullOrEmpty(m_Symbol))
        {
            gameObject.SetActive(false);
        }
    }

    public void Show(string _Symbol, ResMSG _CallBack)
    {
        if (string.IsNullOrEmpty(_Symbol)) return;

        // A pending earlier request is told it was abandoned, with an empty symbol and zero,
        // before it is replaced.
        if (m_OnSetNumber != null) m_OnSetNumber(string.Empty, 0);

        m_OnSetNumber = _CallBack;
        m_Symbol = _Symbol;
        // Starts at one; it is clamped to the owned count only once an add button is used.
        m_SettingCount = 1;
        m_CurrentNum = NFrame.Account.Role.CheckDataInSave(m_Symbol);

        SetInfo();
        gameObject.SetActive(true);
    }



    private void SetInfo()
    {
        NItemData _Item = NItemDataBase.GetItemData(m_Symbol);
        if (_Item == null) return;

        if (m_Title != null) m_Title.text = NLocalize.Text(_Item.item_name);
        if (m_Icon != null) m_Icon.sprite = NAtlasManager.Atlas[_Item.icon];
        if (m_Desc != null) m_Desc.text = NLocalize.Text(_Item.item_desc);
        if (m_BackPanle != null)
        {
            m_BackPanle.color = NItemDataBase.GetQulityColor(_Item.quality);
        }

        if (m_CurrentNubmer != null) m_CurrentNubmer.text = m_CurrentNum.ToString();

        // An item without a positive sell price hides the sell controls, and the add buttons and
        // callback calls then do nothing.
        m_CanSell = _Item.sell_price > 0;
        if (m_SellCompontRoot != null) m_SellCompontRoot.gameObject.SetActive(m_CanSell);

        UpdateSellCompont(_Item);
    }

    /// <summary>
    /// 刷新出售项
    /// </summary>
    /// <param name="data"></param>
    private void UpdateSellCompont(NItemData data)
    {
        if (data == null) data = NItemDataBase.GetItemData(m_Symbol);
        if (data == null) return;

        if (m_CountNumber != null) m_CountNumber.text = m_SettingCount.ToString();
        // The total is the count times the unit price; for example, 3 at 25 shows the gold item's
        // name followed by 75.
        if (m_AllCost != null) m_AllCost.text = NItemDataBase.GetItemName("gold") + (m_SettingCount * data.sell_price).ToString();
    }

    #region 按钮相关
    public void OnAddCount(int _Count)
    {
        if (!m_CanSell) return;

        m_SettingCount += _Count;

        // With 10 owned and a count of 8, adding 5 gives 13, which is cut to 10. Subtracting below
        // zero stops at 0.
        if (m_SettingCount < 0)
        {
            m_SettingCount = 0;
        }
        else if (m_SettingCount > m_CurrentNum)
        {
            m_SettingCount = m_CurrentNum;
        }

        UpdateSellCompont(null);
    }

    public void OnAddPercent(float _Percent)
    {
        // Adds a share of the owned count, rounded up: 25% of 10 is 2.5, which becomes 3.
        OnAddCount(Mathf.CeilToInt(m_CurrentNum * _Percent));
    }

    /// <summary>
    /// 接受设置
    /// </summary>
    public void OnOK()
    {
        // The callback fires once. Clearing it stops a later Show from sending an abandon notice
        // for a request that already finished.
        if (m_CanSell && m_OnSetNumber != null)
        {
            m_OnSetNumber(m_Symbol, m_SettingCount);
            m_OnSetNumber = null;
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// 取消设置
    /// </summary>
    public void OnCancle()
    {
        m_SettingCount = 0;

        if (m_CanSell && m_OnSetNumber != null)
        {
            m_OnSetNumber(m_Symbol, m_SettingCount);
            m_OnSetNumber = null;
        }

        gameObject.SetActive(false);
    }
    #endregion
}
