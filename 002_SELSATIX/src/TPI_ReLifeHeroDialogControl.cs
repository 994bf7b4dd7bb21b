/*
 * Fills and drives the dialog for a single dead-hero card. SetDialogInfo must run first: it stores
 * the card, parses combat properties from the hero's c_props string and calls RushData. RushData
 * reads the revive and bury terms from the hero's config strings and writes the name, cost and
 * stats text. Relife and Bury then act through the stored card, change the role's saved item
 * counts by the parsed amounts and hide the dialog. Item IDs and counts stay in public fields
 * between calls, so a string that does not split into two parts leaves the previous hero's values
 * in place.
 */
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;
using ObteTia;

public class TPI_ReLifeHeroDialogControl : MonoBehaviour 
{
    public Text Name;

    public Text Cost;

    public Text AttributeDesc;

    /// <summary>
    /// Set only by SetDialogInfo; Relife and Bury dereference it, so they need SetDialogInfo to
    /// have run.
    /// </summary>
    TP_DeadHeroCardInfo CurInfo;

    TP_CPropGroup CurAtrribute;

    /// <summary>
    /// Filled by RushRelifeItem from the hero's revive_city string and kept between heroes.
    /// </summary>
    public string ReLifeItemID;
    public int ReLifeNeedNum;

    public string BuryGetItemID;
    public int BuryNeedNum;

    public void SetDialogInfo(TP_DeadHeroCardInfo _CurInfo)
    {
        CurInfo = _CurInfo;
        CurAtrribute = TP_CPropGroup.CreateFromNStr(_CurInfo.HeroData.c_props);
        RushData();
    }

    public void RushRelifeItem()
    {
        // Expects exactly two ';'-separated parts, each written as key=value; only the text after
        // '=' is used. Example: "a=X;b=5" gives ReLifeItemID "X" and ReLifeNeedNum 5. Any other
        // part count changes nothing, and int.Parse throws on a non-numeric count.
        string[] _Tmp = CurInfo.HeroData.revive_city.Split(';');
        if (_Tmp.Length == 2)
        {
            string[] item = _Tmp[0].Split('=');
            string[] num = _Tmp[1].Split('=');
            if (item.Length == 2)
            {
                ReLifeItemID = item[1];
            }
            if(num.Length == 2)
            {
                ReLifeNeedNum = int.Parse(num[1]);
            }
        }
    }

    public void RushBuryItem()
    {
        // Same two-part key=value format as the revive string, read from bury; here the item is
        // granted to the player rather than spent.
        string[] _Tmp = CurInfo.HeroData.bury.Split(';');
        if (_Tmp.Length == 2)
        {
            string[] item = _Tmp[0].Split('=');
            string[] num = _Tmp[1].Split('=');
            if (item.Length == 2)
            {
                BuryGetItemID = item[1];
            }
            if (num.Length == 2)
            {
                BuryNeedNum = int.Parse(num[1]);
            }
        }
    }

    protected void RushData()
    {
        // Parsing runs before the text is written so that Cost looks up this hero's item ID and
        // not the previous one.
        RushRelifeItem();
        RushBuryItem();
        if (Name != null)
        {
            Name.text = "复活" + NLocalize.Text(CurInfo.HeroData.hero_name);
        }
        if (Cost != null)
        {
            string _ItemName = NResourceManager.Instance.ItemStaticDic[ReLifeItemID].item_name;
            Cost.text = "消耗:" + NLocalize.Text(_ItemName) + "X" + ReLifeNeedNum;
        }
        if (AttributeDesc != null)
        {
            int _Hp = (int)CurAtrribute[TP_CPropType.CPT_HPMAX];
            // Power shown is attack plus heal; e.g. ATK 40 and HEL 10 display as 50.
            int _Power = (int)(CurAtrribute[TP_CPropType.CPT_ATK] + CurAtrribute[TP_CPropType.CPT_HEL]);
            float _Spd = (int)CurAtrribute[TP_CPropType.CPT_SPEED];
            string _Skill = NLocalize.Text(CurInfo.HeroData.hero_skill);
            string _LinkSkill = NLocalize.Text(CurInfo.HeroData.hero_linkskill);
            string _Desc = "生命:" + _Hp + " 威力:" + _Power + " 速度:" + _Spd + "\n"
                + "技能:" + _Skill + "\n"
                + "连锁:" + _LinkSkill;
            AttributeDesc.text = _Desc;
        }
        
    }

    /// <summary>
    /// 复活英雄
    /// </summary>
    public void Relife()
    {
        if ((NFrame.Account != null) && (NFrame.Account.Role != null))
        {
            // Items are spent only when the held count reaches the parsed need. On success the
            // card revives one hero, the items are subtracted and the dialog closes; otherwise a
            // tip is shown and the dialog stays open.
            if(NFrame.Account.Role.CheckDataInSave(ReLifeItemID) >=ReLifeNeedNum)
            {
                CurInfo.ReLife();
                NFrame.Account.Role.SubSaveData(ReLifeItemID, ReLifeNeedNum);
                this.gameObject.SetActive(false);
            }
            else
            {
                TipBox.AddInfo("材料不足");
            }
            
        }
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void Quit()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 葬礼
    /// </summary>
    public void Bury()
    {
        if ((NFrame.Account != null) && (NFrame.Account.Role != null))
        {
            // Burying costs nothing: BuryNeedNum is used as the amount of BuryGetItemID that is
            // granted.
            CurInfo.Bury();
            NFrame.Account.Role.AddSaveData(BuryGetItemID, BuryNeedNum);
            string _ItemName = NResourceManager.Instance.ItemStaticDic[BuryGetItemID].item_name;
            TipBox.AddInfo("获得" + BuryNeedNum + NLocalize.Text(_ItemName));
            this.gameObject.SetActive(false);
        }
    }
}
