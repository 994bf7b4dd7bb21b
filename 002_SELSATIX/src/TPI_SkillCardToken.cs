/*
 * Fills a skill card's icons, names and description from the account's skill data, and flips the
 * card between its faces with one animation clip. InitSkillToken records the symbol, level and
 * type, wires both buttons to the flip, then refreshes. When the account already holds that skill,
 * its stored symbol, level and type replace the ones passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

public class TPI_SkillCardToken : MonoBehaviour {

    public Image[] SkillIcons;

    public Text[] skillNames; 

    public Button LookMessageButton;

    public Button BackButton;

    public Animation m_Anim;

    public GameObject m_FrountNode;

    public Text SkilDesc;

    public string SkillSymbol;

    public int Level;

    public NGeniusSkills.SkillTpye Tpye = NGeniusSkills.SkillTpye.EPT_Null;
    public void InitSkillToken(string _symbol,int _Level,int _Tpye)
    {
        SkillSymbol = _symbol;

        Level = _Level;

        // The int is cast directly, so callers pass a value of the SkillTpye enum.
        Tpye = (NGeniusSkills.SkillTpye)_Tpye;

        if (LookMessageButton != null)
        {
            LookMessageButton.onClick.AddListener(FlipCard);
        }

        if (BackButton != null)
        {
            BackButton.onClick.AddListener(FlipCard);
        }

        UpSkillData();

    }

    public void UpSkillData()
    {
        if (NFrame.Account != null)
        {
            if (NFrame.Account.GeniusSkill != null)
            {
                if (NFrame.Account.GeniusSkill.GeniusSkillDic.ContainsKey(SkillSymbol))
                {
                    NGeniusData sd = NFrame.Account.GeniusSkill.GeniusSkillDic[SkillSymbol];
                    SkillSymbol    = sd.GeniusSkilSymbol;
                    Level = sd.Level;
                    Tpye  = (NGeniusSkills.SkillTpye)sd.ChangePropTpye;
                }

                // The as cast yields null for data that is not passive skill data, and then no
                // labels change.
                NPassiveSkillData data = NFrame.Account.GeniusSkill.getSkilldata(SkillSymbol) as NPassiveSkillData;
                if (data != null && SkillIcons != null)
                {
                    foreach (Image item in SkillIcons)
                    {
                        item.sprite = NAtlasManager.Atlas[data.icon] as Sprite;
                    }

                    foreach (Text item in skillNames)
                    {
                        item.text = NLocalize.Text(data .passive_skill_name);
                    }

                    if (SkilDesc != null)
                    {
                        SkilDesc.text = NLocalize.Text(data.passive_skill_desc);
                    }
                }
            }
        }

    }

    /// <summary>
    /// 翻牌操作
    /// </summary>
    protected virtual void FlipCard()
    {
        if (m_Anim == null)
        {
            return;
        }

        if (m_Anim.isPlaying)
        {
            m_Anim.Stop();
        }

        AnimationClip ac = m_Anim.clip;

        if (ac == null)
        {
            return;
        }
        // Play starts the clip before its state is adjusted. With the front face active the clip
        // runs forward from the start, otherwise backward from the end, so one clip serves both
        // directions.
        m_Anim.Play();
        AnimationState state = m_Anim[ac.name];
       
        if (m_FrountNode.activeInHierarchy)
        {
            state.speed = 1.0f;
            state.normalizedTime = 0.0f;
        }
        else
        {
            state.speed = -1.0f;
            state.normalizedTime = 1.0f;
        }
    }
}
