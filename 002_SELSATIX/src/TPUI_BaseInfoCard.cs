/*
 * Base for clickable cards that have a front and a back face. The write-only m_Title,
 * m_TitleColor, m_Icon and m_IconColor properties copy one value to every non-null entry of
 * m_Titles or m_Icons, so subclasses can fill several labels at once. InitCard resets the rotation
 * and shows the front face, while UpdateCard is left for subclasses to fill. FlipCard plays the
 * card animation forwards or backwards, depending on whether the front is active. A click sets
 * OnCardClick, briefly darkens the background and sends OnClickCard to the parent window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// 卡片信息基类
/// </summary>
public class TPUI_BaseInfoCard : GridItem, IPointerClickHandler
{
    #region 用于设置信息显示
    public Text[] m_Titles;
    public Image[] m_Icons;
    #endregion

    [HideInInspector]
    public GameObject m_ParentWindow; //父窗口、回调对象
    public GameObject m_FrountNode; //显示信息的节点
    public GameObject m_BackNode;   //等待初始化（可加载额外信息)的节点
    public Animation m_Anim;

    public string m_Title
    {
        set
        {
            if (m_Titles != null)
            {
                foreach(Text _item in m_Titles)
                {
                    if(_item != null)
                    {
                        _item.text = value;
                    }
                }
            }
        }
    }

    public Color m_TitleColor
    {
        set
        {
            if (m_Titles != null)
            {
                foreach(Text _item in m_Titles)
                {
                    if(_item != null)
                    {
                        _item.color = value;
                    }
                }
            }
        }
    }

    public Sprite m_Icon
    {
        set
        {
            if (m_Icons != null)
            {
                foreach (Image _Item in m_Icons)
                {
                    if (_Item != null)
                    {
                        _Item.sprite = value;
                    }
                }
            }
        }
    }

    public Color m_IconColor
    {
        set
        {
            if (m_Icons != null)
            {
                foreach (Image _Item in m_Icons)
                {
                    if (_Item != null)
                    {
                        _Item.color = value;
                    }
                }
            }
        }
    }

    protected Image m_BackImage;
    public Image m_BackPanle
    {
        get
        {
            if (m_BackImage == null)
            {
                // Falls back to the Image on this object the first time the background is
                // requested.
                m_BackImage = GetComponent<Image>();
            }
            return m_BackImage;
        }
    }

    /// <summary>
    /// Colour the click flash returns to; subclasses set it when they colour the background.
    /// </summary>
    protected Color m_CurrentBackColor;

    /// <summary>
    /// Set on every click; subclasses read and clear it.
    /// </summary>
    protected bool OnCardClick = false;

    protected void InitCard()
    {
        // Resets the rotation so the card faces forward again.
        transform.localRotation = Quaternion.identity;
        if (m_FrountNode != null)
        {
            m_FrountNode.SetActive(true);
        }

        if (m_BackNode != null)
        {
            m_BackNode.SetActive(false);
        }
    }

    protected virtual void UpdateCard()
    {

    }

    protected virtual void FlipCard()
    {
        if (m_Anim == null) return;

        if (m_Anim.isPlaying)
        {
            m_Anim.Stop();
        }

        AnimationClip _Clip = m_Anim.clip;
        if (_Clip == null) return;

        m_Anim.Play();
        AnimationState _State = m_Anim[_Clip.name];
        // With the front showing, the clip plays from its start at normal speed; otherwise it
        // plays backwards from its end.
        if (m_FrountNode.activeInHierarchy)
        {
            _State.speed = 1;
            _State.normalizedTime = 0f;
        }
        else
        {
            _State.speed = -1;
            _State.normalizedTime = 1f;
        }
    }

    #region 点击事件
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        OnCardClick = true;
        OnClickCardEff();

        if (m_ParentWindow != null)
        {
            // With DontRequireReceiver, a parent window that has no OnClickCard method ignores the
            // message instead of raising an error.
            m_ParentWindow.SendMessage("OnClickCard", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// 点击卡片产生立体效果
    /// </summary>
    protected virtual void OnClickCardEff()
    {
        if (m_BackPanle != null)
        {
            // Multiplying the whole Color halves alpha as well as RGB for 0.1 s; the colour then
            // fades back over 0.2 s.
            m_BackPanle.DOColor(m_CurrentBackColor * 0.5f, 0.1f).OnComplete(delegate ()
            {
                m_BackPanle.DOColor(m_CurrentBackColor, 0.2f);
            });
        }
    }
    #endregion
}
