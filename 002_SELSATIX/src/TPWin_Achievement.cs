/*
 * Shows every achievement as a card in a grid and reuses a growing pool of card copies each time
 * the window is enabled. OnEnable takes the achievement system from the main city root when none
 * is assigned, then refreshes the achievement points and the cards. It then shows the level
 * returned for the next passive skill in a text sized to fit.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TPWin_Achievement : TPUIWindow
{
    public TPUI_AchievementInfoCard m_FirstCard;
    public TP_AchievementSystem m_Achievement;
    public NIGridLayoutManager m_CardsRoot;
    /// <summary>
    /// Pool of cards copied from m_FirstCard; it only grows, and cards beyond the current
    /// achievement count stay hidden.
    /// </summary>
    private List<TPUI_AchievementInfoCard> m_Cards = new List<TPUI_AchievementInfoCard>();

    // 成就点
    public Text m_AchievementPoints;
    // 下一次开启被动技能的条件
    public Text m_NextPassiveSkillInfo;

    TP_AchievementEventManager m_AchieveEnevt;
    void OnEnable()
    {
        if(m_Achievement == null)
        {
            m_Achievement = TPMainCityModural_Root.Instance.m_Achievement;
        }

        UpdateCards();

        UpdateNextPassiveSkillInfo();
    }

    void UpdateCards()
    {
        if(m_Achievement == null)
        {
            return;
        }

        m_Achievement.UpdateAchievePoints();

        // 成就总数
        if(m_AchievementPoints != null)
        {
            m_AchievementPoints.text = m_Achievement.AchievePoints.ToString();
        }

        int _Cur = 0;
        int _CardCount = m_Cards.Count;
        // All pooled cards are hidden first, so only those refilled below become visible again.
        foreach (TPUI_AchievementInfoCard _Card in m_Cards)
        {
            if (_Card != null)
            {
                _Card.gameObject.SetActive(false);
            }
        }
        foreach (KeyValuePair<string, TP_AchievementSystem.Achieve> _AchieveSource in m_Achievement.GetAllAchieve())
        {
            if (!string.IsNullOrEmpty(_AchieveSource.Key))
            {
                TPUI_AchievementInfoCard _Card = null;

                // Cards are reused in pool order, and new copies are made only past the pool's
                // end; a pool of 3 with 5 achievements reuses 3 and creates 2, while 2
                // achievements leave the third card hidden.
                if (_Cur >= _CardCount)
                {
                    _Card = Instantiate(m_FirstCard) as TPUI_AchievementInfoCard;
                    m_CardsRoot.AddLayoutElement(_Card.transform);
                    _Card.m_ParentWindow = gameObject;
                    m_Cards.Add(_Card);
                }
                else
                {
                    _Card = m_Cards[_Cur];
                }

                _Card.gameObject.SetActive(true);
                _Cur++;

                _Card.SetAchieve(_AchieveSource.Value);
            }
        }
    }
    public void OnBtn_BackClick(NIButton Button)
    {
        UIManager.OpenWindow(string.Empty);
    }

    void UpdateNextPassiveSkillInfo()
    {
        if(m_NextPassiveSkillInfo != null)
        {
            // The text is disabled up front so it stays hidden when no event manager can be found.
            m_NextPassiveSkillInfo.enabled = false;
        }
        else
        {
            return;
        }
        
        if (m_AchieveEnevt == null)
        {
            if(m_Achievement != null)
            {
                m_AchieveEnevt = m_Achievement.gameObject.GetComponent<TP_AchievementEventManager>();
            }
            if (m_AchieveEnevt == null)
            {
                return;
            }
        }

        string _Symbol;
        int _Level;

        m_AchieveEnevt.GetNextpasiveSymbol(out _Level, out _Symbol);
        string _Info = _Level.ToString();

        if(!m_NextPassiveSkillInfo.gameObject.activeInHierarchy)
        {
            m_NextPassiveSkillInfo.gameObject.SetActive(true);
        }
        m_NextPassiveSkillInfo.enabled = true;
        m_NextPassiveSkillInfo.text = _Info;

        // Setting sizeDelta.x to preferredWidth makes the rect exactly as wide as the text needs.
        float _W = m_NextPassiveSkillInfo.preferredWidth;

        Vector2 _SD = m_NextPassiveSkillInfo.rectTransform.sizeDelta;
        _SD.x = _W;
        m_NextPassiveSkillInfo.rectTransform.sizeDelta = _SD;
    }
}
