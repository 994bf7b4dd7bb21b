/*
 * A resource cell in the expedition window that shows an item's name, icon and remaining count,
 * and moves items into the expedition bag when pressed. A tap shorter than 0.5 s adds one item on
 * release. Holding starts a coroutine that adds one item per 0.1 s tick until 2 s, then ten per
 * tick. OnCardPress, OnCardRelease and OnCardDeselect share the press start time and the running
 * flag, and losing focus ends a hold as a release would. RefreshCnt destroys the cell once nothing
 * remains.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

public class ResGridItem : GridItem, IPointerClickHandler
{
    /// <summary>
    /// A hold shorter than this counts as a tap; a longer hold starts repeated adds in the
    /// coroutine.
    /// </summary>
    private const float m_MinPressTime = 0.5f;
    /// <summary>
    /// After this many seconds of holding, each tick adds ten instead of one.
    /// </summary>
    private const float m_SlowAddTime = 2f;
    
    ExpeditionBagList m_Bag;

    Text Text_Count;
    Text Text_Name;
    Image img;
    public Image BackImag;

    protected override void Awake()
    {
        base.Awake();
        transform.Find("NewMark").gameObject.SetActive(false);
        transform.Find("DoneMark").gameObject.SetActive(false);
        transform.Find("Cost").gameObject.SetActive(false);
        Text_Count = transform.Find("Text_Count").GetComponent<Text>();
        Text_Name = transform.Find("Text_Name").GetComponent<Text>();
        img = transform.Find("Icon_Item").GetComponent<Image>();   
    }

    /// <summary>
    /// 初始化物品数据
    /// </summary>
    /// <param name="gridType">格子类型</param>
    /// <param name="win">远征窗口</param>
    /// <param name="itemInfo">物品存档信息</param>
    public void InitData(GridType gridType, TPWin_Expedition win, NSaveInfoData itemInfo)
    {
        m_GridType = gridType;
        

        m_Symbol = itemInfo.SaveID;
        if (NResourceManager.Instance.ItemStaticDic.ContainsKey(m_Symbol))
        {
            string _name = NResourceManager.Instance.ItemStaticDic[m_Symbol].item_name;
            Text_Name.text = NLocalize.Text(_name);
        }
        else
        {
            Debug.LogWarning("item_symbol: " + m_Symbol + " not exists in table ItemInfo.");
        }

        // If the item has no item icon, the cell falls back to the hero table's icon, so hero
        // cards can also appear here.
        string _Icon = NItemDataBase.GetItemIcon(m_Symbol);
        if (string.IsNullOrEmpty(_Icon))
        {
            //英雄卡！
            if (NResourceManager.Instance.HeroStaticDic.ContainsKey(m_Symbol))
            {
                _Icon = NResourceManager.Instance.HeroStaticDic[m_Symbol].icon;
            }
        }
        img.sprite = NAtlasManager.Atlas[_Icon];

        // Kept for DoAddItem, which hands each added amount to this bag.
        m_Bag = win.m_BagList as ExpeditionBagList;
    }

    public void RefreshCnt()
    {
        int _Count = NFrame.Account.Role.GetSurplusData(m_Symbol);
        // A remaining count of zero or less removes the cell itself instead of showing 0.
        if (_Count <= 0)
            Destroy(gameObject); //删除
        else
            Text_Count.text = _Count.ToString();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    #region 物资添加
    /// <summary> 物资开始被按下 </summary>
    public void OnCardPress()
    {
        m_PressStartTime = Time.time;
        m_PressRunning = true;
        // Selecting this object lets a later focus change end the press through OnCardDeselect.
        EventSystem.current.SetSelectedGameObject(gameObject);
        StartCoroutine(CardPressRunner());

        if (BackImag != null)
        {
            m_OldColor = BackImag.color;
            // Darkens the background to 80% while it is held; OnCardRelease restores the saved
            // colour.
            BackImag.color = m_OldColor * 0.8f;
        }
    }

    /// <summary> 物资被抬起 </summary>
    public void OnCardRelease()
    {
        // Released at 0.3 s, this adds one item. Released at 0.7 s, it adds nothing, because the
        // coroutine has already been adding.
        if ((Time.time - m_PressStartTime) < m_MinPressTime)
        {
            DoAddItem(1);
        }

        m_PressRunning = false;

        if (BackImag != null)
        {
            BackImag.color = m_OldColor;
        }
    }
    /// <summary> 物资失去焦点 </summary>
    public void OnCardDeselect()
    {
        // Acts only while a press is running, so a deselect after a normal release does nothing.
        if (m_PressRunning)
            OnCardRelease();
    }

    float m_PressStartTime = 0f;
    bool m_PressRunning = false;
    Color m_OldColor = Color.white;

    IEnumerator CardPressRunner()
    {
        // LastTick starts at zero, so the first tick after 0.5 s fires at once.
        float LastTick = 0f;
        float PressTime = 0f;
        while (m_PressRunning)
        {
            PressTime = Time.time - m_PressStartTime;
            // Trace: holding for 1.5 s adds one item about every 0.1 s starting at 0.5 s; by 2.5 s
            // each tick adds ten.
            if ((PressTime > m_MinPressTime) && (PressTime <= m_SlowAddTime))
            {
                if ((Time.time - LastTick) > 0.1f)
                {
                    LastTick = Time.time;
                    DoAddItem(1);
                }
            }
            else if (PressTime > m_SlowAddTime)
            {
                if ((Time.time - LastTick) > 0.1f)
                {
                    LastTick = Time.time;
                    DoAddItem(10);
                }
            }

            // Waits one frame per loop, so ticks never come faster than the frame rate.
            yield return null;
        }
    }

    private void DoAddItem(int _Count)
    {
        // Caps the amount at what remains; for example, a ten-item tick with 4 left moves 4.
        // Nothing moves when none remain.
        int _ALLRes = NFrame.Account.Role.GetSurplusData(m_Symbol);
        if (_ALLRes > 0)
            m_Bag.FromResToBag(m_Symbol, Mathf.Min(_Count, _ALLRes));
    }
    #endregion
}
