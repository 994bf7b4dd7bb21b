/*
 * Represents one dead-hero entry in the revive window: a card showing the hero's icon, localized
 * name, dead count and a background tinted by quality. InitCardInfo looks the hero up by its
 * symbol in the static hero table and stores the owning window. That window later hands this card
 * to the dialog and removes it. ReLife and Bury each ask the account role to revive or remove one
 * dead hero. Each then re-reads the remaining count from the role rather than decrementing
 * locally, and unregisters the card once the count falls below one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;
using ObteTia;

public class TP_DeadHeroCardInfo : MonoBehaviour {
    public Image HeroIcon;

    public Text HeroName;

    public Text Num;

    public NHeroData HeroData;

    /// <summary>
    /// CurSymbol is the save ID, used as the hero table key, the window's dictionary key and the
    /// role lookup key.
    /// </summary>
    public int CurNum;
    public string CurSymbol;

    /// <summary>
    /// Quality value from the IPT_COLOR property; it tints the card and is sent with the bury log.
    /// </summary>
    public int HeroColor;

    public TPIWin_ReLife RelifeWin;
    Image CardBack;

    public void InitCardInfo(string Symbol,int num,TPIWin_ReLife _RelifeWin)
    {
        CurSymbol = Symbol;
        CurNum = num;
        RelifeWin = _RelifeWin;

        if (NResourceManager.Instance != null && (NResourceManager.Instance.HeroStaticDic != null))
        {
            // The symbol doubles as the key into the static hero table.
            HeroData = NResourceManager.Instance.HeroStaticDic[Symbol];
            if (HeroData != null)
            {
                if (HeroIcon != null)
                {
                    HeroIcon.sprite = NAtlasManager.Atlas[HeroData.icon];
                }
                if (HeroName != null)
                {
                    HeroName.text = NLocalize.Text(HeroData.hero_name);
                }
                if (Num != null)
                {
                    Num.text = CurNum.ToString();
                }

                Dictionary<TP_IPropType, TPAttributeData.IAttributeDataEx> _PropsIProp = TPAttributeData.GetIPropDict(HeroData.i_props);
                if (_PropsIProp.ContainsKey(TP_IPropType.IPT_COLOR))
                {
                    // The float property is floored, e.g. 3.9 becomes quality 3.
                    HeroColor = Mathf.FloorToInt(_PropsIProp[TP_IPropType.IPT_COLOR].value);
                }

                if (CardBack == null)
                {
                    // The background Image on the card root is fetched once and then cached.
                    CardBack = GetComponent<Image>();
                }
                if (CardBack != null)
                {
                    CardBack.color = NItemDataBase.GetQulityColor(HeroColor);
                }
            }
        }
    }

    /// <summary>
    /// 重新加载卡片资料
    /// </summary>
    public void ResetCardInfo(int num)
    {
        // Updates only the count and its label; the icon, name and colour from InitCardInfo stay
        // as they were.
        CurNum = num;
        if (Num != null)
        {
            Num.text = num.ToString();
        }
    }

    /// <summary>
    /// 打开详细复活界面
    /// </summary>
    public void OpenRelifeDialog()
    {
        if (RelifeWin != null)
        {
            RelifeWin.OpenRelifeHeroDialog(this);
        }
    }

    /// <summary>
    /// 复活英雄
    /// </summary>
    public void ReLife()
    {
        if ((NFrame.Account != null) && (NFrame.Account.Role != null))
        {
            // The success tip appears only when the role reports a revive, but the count refresh
            // below runs either way so the label follows the role's state.
            if(NFrame.Account.Role.ReliveHero(CurSymbol,1))
            {
                TipBox.AddInfo("复活" + HeroName.text + "成功");
            }
            // Example: with 2 dead copies, a revive leaves 1 and the card stays; reviving again
            // gives 0 and the card is unregistered.
            CurNum = NFrame.Account.Role.GetDeadHeroCount(CurSymbol);
            if (Num != null)
            {
                Num.text = CurNum.ToString();
            }
            if (CurNum < 1)
            {
                RemoveCard();
            }
        }
    }

    /// <summary>
    /// 葬礼
    /// </summary>
    public void Bury()
    {
        if ((NFrame.Account != null) && (NFrame.Account.Role != null))
        {
            if (NFrame.Account.Role.RemoveDeadHero(CurSymbol, 1))
            {
                TipBox.AddInfo("你怀着非常悲痛的心情，亲手埋葬了" + HeroName.text);
                // Records a bury event with the hero's quality and a count of 1.
                NGameDataCollector.AddLog("BURY_HERO", HeroColor.ToString(),1);              
            }
            CurNum = NFrame.Account.Role.GetDeadHeroCount(CurSymbol);
            if (Num != null)
            {
                Num.text = CurNum.ToString();
            }
            if (CurNum < 1)
            {
                RemoveCard();
            }
        }
    }

    /// <summary>
    /// Delegates to the owning window, which drops this card from its dictionary and layout.
    /// </summary>
    public void RemoveCard()
    {
        if (RelifeWin != null)
        {
            RelifeWin.RemoveCardInfo(this);
        }
    }
}
