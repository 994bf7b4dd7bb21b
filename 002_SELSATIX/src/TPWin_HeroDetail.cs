/*
 * Shows one hero's details in one of two modes. InitUpgradeData takes a HeroGridItem, shows the
 * upgrade panel and fills its grid with one card per next-level formula. InitRecruitData takes a
 * formula, shows the recruit panel with its cost text and keeps the formula for the recruit
 * button. Both modes fill the shared name, stat, skill texts and portrait from the hero table
 * through InitData. The mode recorded by either call decides where the back button returns, and
 * returning from upgrade also reselects the garrison's training tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using NLResourceManager = NResourceManager;

[ExecuteInEditMode]
public class TPWin_HeroDetail : TPUIWindow
{
    Text Text_Name;
    Text Text_HP;
    Text Text_Power;
    Text Text_Speed;
    Text Text_Skill;
    Text Text_linkskill;
    Text Text_cost;

    Image pho_heroes;
    GridLayoutGroup m_HeroGroup;

    GameObject Charctor;
    GameObject g_Recruit;
    GameObject g_Upgrade;
    /// <summary>
    /// Set only by the two Init calls; OnBtn_BackClick switches on it.
    /// </summary>
    DetailType m_DetailType;
    /// <summary>
    /// Formula passed to InitRecruitData and used by OnBtn_RecruitClick.
    /// </summary>
    NFormula Recruit_Formula;

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        return base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data);
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }



    protected override void Awake()
    {
        base.Awake();
        GameObject g_Property = FindChild("g_Property", null);
        Text_Name = FindChild("Text_Name", g_Property).GetComponent<Text>();
        Text_HP = FindChild("Text_HP", g_Property).GetComponent<Text>();
        Text_Power = FindChild("Text_Power", g_Property).GetComponent<Text>();
        Text_Speed = FindChild("Text_Speed", g_Property).GetComponent<Text>();
        Text_Skill = FindChild("Text_Skill", g_Property).GetComponent<Text>();
        Text_linkskill = FindChild("Text_linkskill", g_Property).GetComponent<Text>();
        g_Recruit = FindChild("g_Recruit", null);
        Text_cost = FindChild("Text_cost", g_Recruit).GetComponent<Text>();
        g_Upgrade = FindChild("g_Upgrade", null);
        Charctor = FindChild("Charctor", null);
        pho_heroes = FindChild("pho_heroes", Charctor).GetComponent<Image>();
       
    }
    public void InitUpgradeData(HeroGridItem heroItem)
    {
        m_DetailType = DetailType.Upgrade;
        g_Upgrade.SetActive(true);
        // Looked up only after g_Upgrade is activated, because GetComponentInChildren without
        // includeInactive skips inactive objects; the coroutine started next reads this field.
        m_HeroGroup = g_Upgrade.GetComponentInChildren<GridLayoutGroup>();
        g_Recruit.SetActive(false);

        StartCoroutine(CreateLevelHero(heroItem.m_Symbol));
        InitData(heroItem.m_Symbol);
    }
    public void InitRecruitData(NFormula item)
    {
        m_DetailType = DetailType.Recruit;
        Recruit_Formula = item;
        g_Upgrade.SetActive(false);
        g_Recruit.SetActive(true);
        // Cost entries are appended back to back with no separator, so costs of 3 and 2 for items
        // named A and B give "A x3B x2"; costs missing from the item table are logged and left
        // out.
        StringBuilder costInfo = new StringBuilder();
        foreach (var cost in item.m_Cost)
        {
            if (NLResourceManager.Instance.ItemStaticDic.ContainsKey(cost.m_Symbol))
            {
                string text = NLResourceManager.Instance.ItemStaticDic[cost.m_Symbol].item_name;
                costInfo.Append(SELSATIX.U3D.Utilities.NLocalize.Text(text) + " x" + cost.m_Number);
            }
            else
            {
                Debug.LogWarning("item_symbol: " + cost.m_Symbol + " not exists in table ItemInfo.");
            }
        }
        Text_cost.text = costInfo.ToString();
        InitData(item.m_Symbol.Symbol);
    }
    void InitData(string hero_symbol)
    {
        if (!NLResourceManager.Instance.HeroStaticDic.ContainsKey(hero_symbol))
        {
            Debug.LogWarning("hero_symbol: " + hero_symbol + " not exists in table HeroInfo.");
            return;
        }
        NHeroData hero = NLResourceManager.Instance.HeroStaticDic[hero_symbol];
        // The text NLString.Between returns is split on ';' into TYPE:value pairs; for
        // "CPT_HPMAX:120;CPT_ATK:30;CPT_HEL:5", HP shows "120" and power shows 35 (CPT_HEL plus
        // CPT_ATK), and a field whose key is absent keeps its previous text.
        string propInfo = (string)SELSATIX.NLString.Between(hero.c_props, "[", "]");
        string[] propArr = propInfo.Split(';');

        float power = 0;
        foreach (var item in propArr)
        {
            string[] param = item.Split(':');
            // Each key must name a TP_CPropType member or Enum.Parse throws, and each pair needs a
            // ':' for param[1] to exist.
            ObteTia.TP_CPropType type = (ObteTia.TP_CPropType)Enum.Parse(typeof(ObteTia.TP_CPropType), param[0]);
            switch (type)
            {
                case ObteTia.TP_CPropType.CPT_HPMAX:
                    Text_HP.text = param[1];
                    break;
                case ObteTia.TP_CPropType.CPT_SPEED:
                    Text_Speed.text = param[1];
                    break;
                case ObteTia.TP_CPropType.CPT_HEL:
                case ObteTia.TP_CPropType.CPT_ATK:
                    power += Convert.ToSingle(param[1]);
                    break;
                default:
                    break;
            }
        }
        Text_Power.text = power.ToString();
        Text_Name.text = SELSATIX.U3D.Utilities.NLocalize.Text(hero.hero_name);
        Text_Skill.text = SELSATIX.U3D.Utilities.NLocalize.Text(hero.hero_skill);
        Text_linkskill.text = SELSATIX.U3D.Utilities.NLocalize.Text(hero.hero_linkskill);
        // A missing sprite loads as null, and a null overrideSprite lets the Image fall back to
        // its own sprite.
        pho_heroes.overrideSprite = Resources.Load("UI/heroes/" + hero.photo, typeof(Sprite)) as Sprite;
    }

    IEnumerator CreateHero(NHeroData hero)
    {
        NUnit[] units = Charctor.GetComponentsInChildren<NUnit>();
        foreach (var item in units)
        {
            GameObject.Destroy(item.gameObject);
        }
        NResourceData data;
        if (!NLResourceManager.Instance.ResStaticDic.TryGetValue(hero.res_symbol,out data))
        {
            Debug.LogWarning("hero_symbol: " + hero.res_symbol + " not exists in table HeroInfo.");
            yield break;
        }
        var ReRq = Resources.LoadAsync(data.path);

        while (!ReRq.isDone)
        {

            yield return 0;
        }
        if (ReRq.asset == null)
        {

            yield break;
        }
        GameObject go = GameObject.Instantiate(ReRq.asset) as GameObject;
        go.transform.SetParent(Charctor.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.Rotate(new Vector3(0, 180.0f, 0));
    }

    IEnumerator CreateLevelHero(string hero_symbol)
    {
        // Destroy takes effect only at the end of the current frame, so the yield lets the old
        // cards disappear before new ones are added under the grid.
        var items = m_HeroGroup.GetComponentsInChildren<HeroGridItem>();
        foreach (var item in items)
        {
            GameObject.Destroy(item.gameObject);
        }
        yield return 0;

        NFormula[] formulas = HeroMag.FindNextLevel(hero_symbol);
        foreach (var formula in formulas)
        {
            UnityEngine.Object obj = Resources.Load("Prefabs/UI_EX/Win_ItemTokenModule");
            GameObject go = GameObject.Instantiate(obj) as GameObject;
            // Assigning parent keeps the world position, so local position and scale are reset
            // right after.
            go.transform.parent = m_HeroGroup.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            HeroGridItem gridItem = go.AddComponent<HeroGridItem>();
            gridItem.InitData(GridType.TPWin_HeroDetail, formula);
        }
    }

    public void OnBtn_BackClick(NIButton Button)
    {
        switch (m_DetailType)
        {
            case DetailType.Recruit:
                UIManager.OpenWindow("UI_Recruit_Window");
                break;
            case DetailType.Upgrade:
                UIManager.OpenWindow("UI_Garrison_Window");
                // ShowTraingWindow runs 0.02 s later and finds the garrison window with
                // GetComponentInChildren, which only sees active objects. It then overrides the
                // building tab that the garrison's OnEnable forces on.
                Invoke("ShowTraingWindow", 0.02f);
                break;          
            default:
                break;
        }
    }
    void ShowTraingWindow()
    {
        TPWin_Garrision mGer = this.UIManager.GetComponentInChildren<TPWin_Garrision>();
        // Goes through SendMessage because Toggle is private to TPWin_Garrision;
        // DontRequireReceiver suppresses the error if nothing receives it.
        mGer.SendMessage("Toggle", "Btn_Training", SendMessageOptions.DontRequireReceiver);
    }
    public void OnBtn_RecruitClick(NIButton Button)
    {
        // Recruit_Formula is set only by InitRecruitData, so this button depends on that call
        // having run.
        HeroMag.ExeRecruit(Recruit_Formula);
        UIManager.OpenWindow("UI_Recruit_Window");
    }
}
