/*
 * The expedition setup window. Awake caches the sub-pages, the bag list and the resource and hero
 * tab toggles. Each enable refreshes the weight and member counters, starts the bag list's two
 * load coroutines and restores the active tab, choosing the hero tab when none is on. Turning a
 * tab on passes that tab's page name to OnOpenWindow on every sub-page. OnBtn_OKClick requires at
 * least one hero and at least one "material_2_1" in the team packet; when both hold, it saves,
 * changes the role's scene, marks the team as leaving and loads the world scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using SELSATIX.U3D.Frame;

/// <summary>
/// Makes Awake and OnEnable run in the editor as well.
/// </summary>
[ExecuteInEditMode]
public class TPWin_Expedition : TPUIWindow
{
    [SerializeField]
    ExpeditionSubWin[] m_Components;  //子页面

    //子窗口
    public ExpeditionBagList m_BagList;
    public ExpeditionSubWin_Hero m_HeroList;
    public ExpeditionSubWin_Res m_ResList;

    //Unity组件
    ToggleGroup g_FunctionTab;
    Toggle Btn_resource;
    Toggle Btn_hero;
    public Text Text_Resource;
    public Text Text_HeroNumber;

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
        
        // Searched across the whole scene rather than among children, so the first
        // ExpeditionBagList found anywhere is used.
        m_BagList = FindObjectOfType<ExpeditionBagList>();

        // Passing true includes inactive children. Every page starts hidden until a tab shows one.
        m_Components = GetComponentsInChildren<ExpeditionSubWin>(true);
        m_HeroList = FindChild("g_HeroList", null).GetComponent<ExpeditionSubWin_Hero>();
        m_ResList = FindChild("g_ResList", null).GetComponent<ExpeditionSubWin_Res>();
        foreach (ExpeditionSubWin item in m_Components)
        {
            item.gameObject.SetActive(false);
        }

        GameObject g_resource = FindChild("g_resource", null);
        Text_Resource = FindChild("Text_Resource", g_resource).GetComponent<Text>();
        Text_HeroNumber = FindChild("Text_HeroNumber", g_resource).GetComponent<Text>();


        g_FunctionTab = FindChild("g_FunctionTab", null).GetComponent<ToggleGroup>();
        Btn_resource = FindChild("Btn_resource", g_FunctionTab.gameObject).GetComponent<Toggle>();
        Btn_hero = FindChild("Btn_hero", g_FunctionTab.gameObject).GetComponent<Toggle>();
        // Only the toggle turning on acts; the one turning off is called with false and ignored.
        Btn_resource.onValueChanged.AddListener(delegate (bool arg0) {
            if (arg0)
            {
                ShowComponent("g_ResList");
            }
        });
        Btn_hero.onValueChanged.AddListener(delegate (bool arg0) {
            if (arg0)
            {
                ShowComponent("g_HeroList");
            }
        });
        // Putting both tabs in the group makes them exclusive.
        Btn_resource.group = g_FunctionTab;
        Btn_hero.group = g_FunctionTab;
    }
    protected override void Start()
    {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        
        g_FunctionTab.RegisterToggle(Btn_resource);
        g_FunctionTab.RegisterToggle(Btn_hero);
        UpdateResNum();
        UpdateHeroNum();

        // Both coroutines run on this window, so they stop if the window is deactivated.
        StartCoroutine(m_BagList.LoadItem());
        StartCoroutine(m_BagList.LoadResItem());


        // A toggle that is already on is announced again and selected so its page shows; if none
        // is on, the hero tab is chosen.
        var toggles = g_FunctionTab.ActiveToggles();
        if (toggles.Count() > 0)
        {
            foreach (Toggle _item in toggles)
            {
                g_FunctionTab.NotifyToggleOn(_item);
                _item.Select();
            }
        }
        else
        {
            Toggle(Btn_hero.name);
        }
    }

    /// <summary>
    /// 切换
    /// </summary>
    /// <param name="btnName"></param>
    private void Toggle(string btnName)
    {
        // Only the hero button's name is handled; any other name does nothing.
        if (btnName.Equals(Btn_hero.name))
        {
            try
            {
                g_FunctionTab.NotifyToggleOn(Btn_hero);
                Btn_hero.Select();
                // Turning isOn on from off fires the listener that shows g_HeroList.
                Btn_hero.isOn = true;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
            }
        }
    }

    #region 按钮功能

    public void OnBtn_CloseClick(NIButton Button)
    {
        UIManager.OpenWindow("MainCity");
    }

    private void ShowComponent(string name)
    {
        foreach (ExpeditionSubWin item in m_Components)
        {
            // Every sub-page receives the same name; how each one reacts is decided by its
            // OnOpenWindow.
            item.OnOpenWindow(name);
        }
    }


    //确认
    public void OnBtn_OKClick(NIButton Button)
    {
        NExpeditionPacket mExPacket = NFrame.Account.Role.RoleExpeditionTeamPacket;

        //最小 1 英雄
        int _HeroNum = mExPacket.TakeHero.Count;
        // With no hero taken, the hero page is shown with message 11768, and nothing is saved.
        if (_HeroNum < 1)//角色出战个数
        {
            ShowComponent("g_HeroList");
            NFrame.AddMessage(11768, "HeroTeam", IDALL, 0, 0, null);
            return;
        }
        NBaseItem _BaseItem = null;
        // Checked only after the hero count passes. The item must be in the packet with a count of
        // at least one; otherwise the resource page is shown with message 11767.
        if (!mExPacket.m_Items.TryGetValue("material_2_1", out _BaseItem) || _BaseItem.Count < 1)
        {
            ShowComponent("g_ResList");
            NFrame.AddMessage(11767, "HeroTeam", IDALL, 0, 0, null);
            return;
        }
        else
        {
            //先保存当前数据
            NSavingManager.Instance.Save();
            //场景切换
            NFrame.Account.RoleChangeScene(3, 0, 0, 0);
            // Sets the current scene symbol to the last stored one, then starts the level with
            // that symbol.
            NFrame.Account.m_CurData.AtSceneSymbol = NFrame.Account.m_CurData.GetLastAtSceneSymbol();
            JW_UM.StartLevel(NFrame.Account.m_CurData.AtSceneSymbol);
            NFrame.Account.Role.ExpeditionTeamLeaveFortress();

            NFrame.Account.Role.m_BackType = -1;//回类型

            NGameDataCollector.AddLog("EXLPORE_TIMES", "", 1);//数据统计探索次数

            NFrame.LoadScene(NFSceneManager.SceneNameMacro.sc_World);
        }
    }
   
    #endregion

    /// <summary>
    /// 刷新物资数量
    /// </summary>
    private void UpdateResNum()
    {
        int maxWeight = NFrame.Account.Role.RoleExpeditionTeamPacket.ItemTakeWeight;
        int curWeight = NFrame.Account.Role.RoleExpeditionTeamPacket.CurrentTakeWeight;
        // Shown as current over maximum, for example 30/100; UpdateHeroNum formats the member
        // counter the same way.
        Text_Resource.text = curWeight + "/" + maxWeight;
    }

    /// <summary>
    /// 刷新英雄数量
    /// </summary>
    private void UpdateHeroNum()
    {
        int maxNum = NFrame.Account.Role.RoleExpeditionTeamPacket.ExpeditionMemberNum;
        int curNum = NFrame.Account.Role.RoleExpeditionTeamPacket.CurrentTakeMemberNum;
        Text_HeroNumber.text = curNum + "/" + maxNum;
    }

}
