/*
 * Fills one achievement card from an achievement. SetAchieve stores it and runs InitCard and then
 * UpdateCard. UpdateCard hides the card when there is no achievement. Otherwise it writes the
 * localized title and description, the icon, the completion marks, the progress text and the
 * quality color, then hands off to the base card update.
 */
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Utilities;

/// <summary>
/// 成就信息卡
/// </summary>
public class TPUI_AchievementInfoCard : TPUI_BaseInfoCard
{
    /// <summary>
    /// 成就
    /// </summary>
    public TP_AchievementSystem.Achieve m_Achieve;
    #region 控件引用
    /// <summary>
    /// 完成标志
    /// </summary>
    public GameObject [] m_FullSigns;
    /// <summary>
    /// 进度条
    /// </summary>
    public Text m_Progress;

    public Text m_Desc;
    #endregion
    
    /// <summary>
    /// 完成标志
    /// </summary>
    public bool FullSign
    {
        set
        {
            // Each mark is toggled separately; a null array or null entries are skipped.
            if (m_FullSigns != null )
            {
                foreach( GameObject _Sign in m_FullSigns)
                {
                    if(_Sign != null)
                    {
                        _Sign.SetActive(value);
                    }
                }
            }
        }
    }

    public void SetAchieve(TP_AchievementSystem.Achieve _Achieve)
    {
        m_Achieve = _Achieve;
        InitCard();
        UpdateCard();
    }

    protected override void UpdateCard()
    {
        if (m_Achieve == null)
        {
            gameObject.SetActive(false);
            return;
        }
        else if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
         
        m_Title = NLocalize.Text(m_Achieve.m_Achieve_name);
        m_Icon = NAtlasManager.Atlas[m_Achieve.m_Icon];
        m_Desc.text = NLocalize.Text(m_Achieve.m_Achieve_desc);
        
        FullSign = m_Achieve.CheckGainCond();

        // 有进度条才刷新进度条
        if(m_Progress != null)
        {
            int _Max = m_Achieve.m_Gain_cond.m_Value;
            int _Cur = Mathf.Max(0,m_Achieve.GetCurrentGainCount());
            // Progress is clamped into 0 to max: with a target of 10, a count of 12 shows "10/10"
            // and -1 shows "0/10".
            m_Progress.text = Mathf.Min( _Max,  _Cur).ToString() + "/" + _Max.ToString();
        }

        m_CurrentBackColor = TPMainCityModural_Root.Instance.m_Achievement.GetQulityColor(m_Achieve.m_Quality);
        m_BackPanle.color = m_CurrentBackColor;

        base.UpdateCard();
    }
	
}
