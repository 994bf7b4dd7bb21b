/*
 * Compares a hero with its upgraded form for one formula. InitData fills the left panel from the
 * formula's m_Parent and the right panel from the formula itself, then rebuilds the material grid
 * with one card per cost entry. The OK button asks HeroMag to level the hero up. On success it
 * returns to the garrison and selects the training tab; otherwise it shows the lack-of-materials
 * window for the same formula. The back button returns to the hero detail window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using NLResourceManager = NResourceManager;
using ObteTia;

[ExecuteInEditMode]
public class TPWin_Upgrade : TPUIWindow
{
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        return base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data);
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }
    
    GridLayoutGroup m_HeroGroup;


    GameObject g_LeftHero;
    Text l_Text_Power;
    Text l_Text_HP;
    Text l_Text_Speed;
    Text l_Text_Name;
    /// <summary>
    /// Assigned in the inspector rather than found in Awake; InitLeftData writes the icon here.
    /// </summary>
    public Image l_HeroIcon;

    GameObject g_RightHero;
    Text r_Text_Power;
    Text r_Text_HP;
    Text r_Text_Speed;
    Text r_Text_Name;
    public Image r_HeroIcon;

    GameObject m_CardPrefab;
    /// <summary>
    /// Loads the card prefab on first use and caches it for later material grids.
    /// </summary>
    GameObject CardPrefab
    {
        get
        {
            if (m_CardPrefab == null)
            {
                m_CardPrefab = Resources.Load("Prefabs/UI_EX/Win_ItemTokenModule") as GameObject;
            }
            return m_CardPrefab;
        }
    }

    /// <summary>
    /// Formula from the last InitData, read by the material coroutine after its yield and by the OK
    /// button.
    /// </summary>
    NFormula m_Formula;
    protected override void Awake()
    {
        base.Awake();

        g_LeftHero = FindChild("g_LeftHero", null);
        // Both panels use the same child names, so each FindChild is scoped to its panel's root to
        // tell left from right.
        l_Text_Power = FindChild("Text_Power", g_LeftHero).GetComponent<Text>();
        l_Text_HP = FindChild("Text_HP", g_LeftHero).GetComponent<Text>();
        l_Text_Speed = FindChild("Text_Speed", g_LeftHero).GetComponent<Text>();
        l_Text_Name = FindChild("Text_Name", g_LeftHero).GetComponent<Text>();

        g_RightHero = FindChild("g_RightHero", null);
        r_Text_Power = FindChild("Text_Power", g_RightHero).GetComponent<Text>();
        r_Text_HP = FindChild("Text_HP", g_RightHero).GetComponent<Text>();
        r_Text_Speed = FindChild("Text_Speed", g_RightHero).GetComponent<Text>();
        r_Text_Name = FindChild("Text_Name", g_RightHero).GetComponent<Text>();

        // Takes the first active GridLayoutGroup under this window.
        m_HeroGroup = GetComponentInChildren<GridLayoutGroup>();
    }

    public void InitData(NFormula formula)
    {
        m_Formula = formula;
        InitLeftData(formula.m_Parent);
        InitRightData(formula);
        // Runs after both panels are filled; the grid itself is filled a frame later.
        StartCoroutine(CreatMaterail());
    }


    IEnumerator CreatMaterail()
    {
        // Old material cards are destroyed and a frame passes before new ones are made, because
        // Destroy only takes effect at the end of the frame.
        var Heros = m_HeroGroup.GetComponentsInChildren<HeroGridItem>();
        foreach (var item in Heros)
        {
            GameObject.Destroy(item.gameObject);
        }
        yield return 0;
        // m_Formula is read after the yield, so it reflects the latest InitData call.
        foreach (var item in m_Formula.m_Cost)
        {
            GameObject go = GameObject.Instantiate(CardPrefab) as GameObject;
            go.transform.parent = m_HeroGroup.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            HeroGridItem hero = go.AddComponent<HeroGridItem>();

            hero.InitData(item);
        }
    }

    public void InitLeftData(NFormula formula)
    {
        string hero_symbol = formula.m_Symbol.Symbol;
        if (!NLResourceManager.Instance.HeroStaticDic.ContainsKey(hero_symbol))
        {
            Debug.LogWarning("hero_symbol: " + hero_symbol + " not exists in table HeroInfo.");
            return;
        }
        NHeroData hero = NLResourceManager.Instance.HeroStaticDic[hero_symbol];
        // ContainsKey is also true for a stored null value; this check catches that before any
        // field is read.
        if (hero == null)
        {
            return;
        }
        // Same TYPE:value parsing as the detail window, except that power here sums CPT_DEF and
        // CPT_ATK, so pairs CPT_DEF:10 and CPT_ATK:25 show power 35.
        string propInfo = (string)SELSATIX.NLString.Between(hero.c_props, "[", "]");
        string[] propArr = propInfo.Split(';');

        float power = 0;
        foreach (var item in propArr)
        {
            string[] param = item.Split(':');
            TP_CPropType type = (TP_CPropType)Enum.Parse(typeof(TP_CPropType), param[0]);
            switch (type)
            {
                case ObteTia.TP_CPropType.CPT_HPMAX:
                    l_Text_HP.text = param[1];
                    break;
                case ObteTia.TP_CPropType.CPT_SPEED:
                    l_Text_Speed.text = param[1];
                    break;
                case ObteTia.TP_CPropType.CPT_DEF:
                case ObteTia.TP_CPropType.CPT_ATK:
                    power += Convert.ToSingle(param[1]);
                    break;

                default:
                    break;
            }
        }
        l_Text_Power.text = power.ToString();
        l_Text_Name.text = SELSATIX.U3D.Utilities.NLocalize.Text(hero.hero_name);
        // The icon is taken from the atlas by the hero's icon key, not loaded from Resources.
        l_HeroIcon.sprite = NAtlasManager.Atlas[hero.icon];
    }

    void InitRightData(NFormula formula)
    {
        // Mirrors InitLeftData for the right panel, without the null check on the table entry.
        string hero_symbol = formula.m_Symbol.Symbol;
        if (!NLResourceManager.Instance.HeroStaticDic.ContainsKey(hero_symbol))
        {
            Debug.LogWarning("hero_symbol: " + hero_symbol + " not exists in table HeroInfo.");
            return;
        }
        NHeroData hero = NLResourceManager.Instance.HeroStaticDic[hero_symbol];
        string propInfo = (string)SELSATIX.NLString.Between(hero.c_props, "[", "]");
        string[] propArr = propInfo.Split(';');

        float power = 0;
        foreach (var item in propArr)
        {
            string[] param = item.Split(':');
            TP_CPropType type = (TP_CPropType)Enum.Parse(typeof(TP_CPropType), param[0]);
            switch (type)
            {
                case ObteTia.TP_CPropType.CPT_HPMAX:
                    r_Text_HP.text = param[1];
                    break;
                case ObteTia.TP_CPropType.CPT_SPEED:
                    r_Text_Speed.text = param[1];
                    break;
                case ObteTia.TP_CPropType.CPT_DEF:
                case ObteTia.TP_CPropType.CPT_ATK:
                    power += Convert.ToSingle(param[1]);
                    break;

                default:
                    break;
            }
        }
        r_Text_Power.text = power.ToString();
        r_Text_Name.text = SELSATIX.U3D.Utilities.NLocalize.Text(hero.hero_name);
        r_HeroIcon.sprite = NAtlasManager.Atlas[hero.icon];
    }

    public void OnBtn_BackClick(NIButton Button)
    {
        UIManager.OpenWindow("UI_HeroDetail_Window");
    }

    public void OnBtn_OKClick(NIButton Button)
    {
        if (HeroMag.HeroLevelUp(m_Formula))
        {
            UIManager.OpenWindow("UI_Garrison_Window");
            // Delayed so the garrison window is active before ShowTraingWindow searches for it.
            Invoke("ShowTraingWindow", 0.02f);
        }
        else 
        {
            // Shown with the same formula when HeroLevelUp returns false.
            UIManager.m_LackMatWin.Show(m_Formula, 0);
        }
    }

    void ShowTraingWindow()
    {
        TPWin_Garrision mGer = this.UIManager.GetComponentInChildren<TPWin_Garrision>();
        mGer.SendMessage("Toggle", "Btn_Training", SendMessageOptions.DontRequireReceiver);
    }
}
