/*
 * Hosts a tabbed garrison panel: five toggles in one ToggleGroup each broadcast a panel name to
 * every GarrisionSubWin child when switched on. The last broadcast name is kept so the gather and
 * alchemy buttons can rebroadcast it after a successful action and refresh the visible panel.
 * Enabling the window re-registers the tabs and forces the building tab on. Other windows switch
 * tabs by sending the "Toggle" message with a button name, which runs through the same listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;

public class TPWin_Garrision : TPUIWindow
{
    /// <summary>
    /// Whatever the inspector assigns is replaced in Awake by every GarrisionSubWin below this
    /// window, inactive ones included, so hidden panels still receive each broadcast.
    /// </summary>
    [SerializeField]
    GarrisionSubWin[] m_Components = null;

    /// <summary>
    /// Panel name from the last ShowComponent call; it stays null until a tab first turns on, and
    /// until then UpdateCurrentWindow does nothing.
    /// </summary>
    string m_CurrentWindowName;
    ToggleGroup g_FunctionTab;
    Toggle Btn_Buind;
    Toggle Btn_Work;
    Toggle Btn_HandCraft;
    Toggle Btn_Shop;
    Toggle Btn_Training;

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

        m_Components = GetComponentsInChildren<GarrisionSubWin>(true);

        g_FunctionTab = FindChild("g_FunctionTab", null).GetComponent<ToggleGroup>();

        Btn_Buind = FindChild("Btn_Buind", g_FunctionTab.gameObject).GetComponent<Toggle>();
        Btn_Work = FindChild("Btn_Work", g_FunctionTab.gameObject).GetComponent<Toggle>();
        Btn_HandCraft = FindChild("Btn_HandCraft", g_FunctionTab.gameObject).GetComponent<Toggle>();
        Btn_Shop = FindChild("Btn_Shop", g_FunctionTab.gameObject).GetComponent<Toggle>();
        Btn_Training = FindChild("Btn_Training", g_FunctionTab.gameObject).GetComponent<Toggle>();

        // 统一注册为点击打开页面
        Btn_Buind.onValueChanged.AddListener((arg0) =>
        {

            // Listeners ignore the false edge, so when one tab turns off as another turns on, only
            // the newly selected panel is broadcast.
            if (arg0)     ShowComponent("g_Building");
        });
        Btn_Work.onValueChanged.AddListener((arg0) =>
        {
            if (arg0)     ShowComponent("g_Work");
        });
        Btn_HandCraft.onValueChanged.AddListener((arg0) =>
        {
            if (arg0)     ShowComponent("g_Construction");

        });
        Btn_Shop.onValueChanged.AddListener((arg0) =>
        {
            if (arg0)     ShowComponent("g_Store");

        });
        Btn_Training.onValueChanged.AddListener((arg0) =>
        {
            if (arg0)     ShowComponent("g_Training");

        });
        Btn_Buind.group = g_FunctionTab;
        Btn_Work.group = g_FunctionTab;
        Btn_HandCraft.group = g_FunctionTab;
        Btn_Shop.group = g_FunctionTab;
        Btn_Training.group = g_FunctionTab;

        g_FunctionTab.RegisterToggle(Btn_Buind);
        g_FunctionTab.RegisterToggle(Btn_Work);
        g_FunctionTab.RegisterToggle(Btn_HandCraft);
        g_FunctionTab.RegisterToggle(Btn_Shop);
        g_FunctionTab.RegisterToggle(Btn_Training);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Hidden tabs left the group; they rejoin in their own OnEnable, which runs after this one.
        foreach (Toggle tab in new Toggle[] { Btn_Buind, Btn_Work, Btn_HandCraft, Btn_Shop, Btn_Training })
        {
            g_FunctionTab.RegisterToggle(tab);
        }
        // Forces the building tab on each time the window is enabled; if it is already on, isOn
        // does not change, so its listener does not rebroadcast.
        Toggle(Btn_Buind.name);
    }

    /// <summary>
    /// Finds which of the five tabs has the GameObject name btnName, as sent by the detail, recruit
    /// and upgrade windows, and turns it on; an unmatched name does nothing. NotifyToggleOn
    /// switches the group's other tabs off, Select moves UI focus, and setting isOn fires that
    /// tab's listener, which calls ShowComponent.
    /// </summary>
    void Toggle(string btnName)
    {
        if (btnName.Equals(Btn_Buind.name))
        {
            g_FunctionTab.NotifyToggleOn(Btn_Buind);
            Btn_Buind.Select();
            Btn_Buind.isOn = true;
        }
        else if (btnName.Equals(Btn_Work.name))
        {
            g_FunctionTab.NotifyToggleOn(Btn_Work);
            Btn_Work.Select();
            Btn_Work.isOn = true;
        }
        else if (btnName.Equals(Btn_HandCraft.name))
        {
            g_FunctionTab.NotifyToggleOn(Btn_HandCraft);
            Btn_HandCraft.Select();
            Btn_HandCraft.isOn = true;
        }
        else if (btnName.Equals(Btn_Shop.name))
        {
            g_FunctionTab.NotifyToggleOn(Btn_Shop);
            Btn_Shop.Select();
            Btn_Shop.isOn = true;
        }
        else if (btnName.Equals(Btn_Training.name))
        {
            g_FunctionTab.NotifyToggleOn(Btn_Training);
            Btn_Training.Select();
            Btn_Training.isOn = true;
        } 
    }

    public void OnBtn_CloseClick(NIButton Button)
    {
        // DontRequireReceiver keeps SendMessage from logging an error when nothing on the button
        // handles CloseNewPoint.
        Button.transform.SendMessage("CloseNewPoint", SendMessageOptions.DontRequireReceiver);
        UIManager.OpenWindow("MainCity");
    }

    public void OnBtn_CollectionClick(NIButton Button)
    {
        // Refreshes the open panel only when the gather reports success.
        if (TPMainCityModural_Root.Instance.m_Production.ManualGather())
        {
            UpdateCurrentWindow();
        }
    }

    public void OnBtn_Gold_metallurgyClick(NIButton Button)
    {
        // After a successful alchemy step the game is saved before the panel is refreshed.
        if (TPMainCityModural_Root.Instance.m_Alchemy.Do())
        {
            NSavingManager.Instance.Save();  
            UpdateCurrentWindow();
        }
    }

    void ShowComponent(string name)
    {
        // The name is stored first so UpdateCurrentWindow can replay it, then it is passed to
        // every sub-window's OnOpenWindow.
        m_CurrentWindowName = name;
        foreach (var item in m_Components)
        {
            item.OnOpenWindow(name);
        }
    }

    public void UpdateCurrentWindow()
    {
        if (!string.IsNullOrEmpty(m_CurrentWindowName))
        {
            ShowComponent(m_CurrentWindowName);
        }
    }

    public void OnBtn_RecruitClick(NIButton Button)
    {
        UIManager.OpenWindow("UI_Recruit_Window");
    }

    public void OnBtn_DiamondShopClick(NIButton Button)
    {
        UIManager.OpenWindow("UI_DiamondShop_Window");
    }
}
