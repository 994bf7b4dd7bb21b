/*
 * Switches between named windows. OpenWindow passes one name to every TestUIWindow child, turns
 * the city camera on only for the main city and report windows, and ignores a repeat of the
 * current name. Start opens the default window and, 1.5 s later, opens the report window when the
 * account role's m_BackType is zero or more. Message 11211 opens the window named in its data.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSATIX.U3D.Frame;


public class TestUIManager : NMessageObject
{
    public string m_DefaultWindowName;
    public string m_CurrentWindow;
    public TestUIWindow[] m_Windows;

    public Camera CityCam;
    public int DefaultLayer;

    public TPI_LackMatWin m_LackMatWin;

    protected override void Start()
    {
        base.Start();
       
        DefaultLayer = CityCam.cullingMask;
        m_Windows = GetComponentsInChildren<TestUIWindow>(true);
        OpenWindow(m_DefaultWindowName);

        Invoke("CheckExpRes", 1.5f);
    }

    void CheckExpRes()
    {
        if (NFrame.Account.Role.m_BackType < 0)
        {
            return;
        }
        OpenWindow("UI_Report_Window");
    }

    public void OpenWindow(string _Name)
    {
        // A null or empty name falls back to the default window; this includes non-string message
        // data, which the cast turns into null.
        if (string.IsNullOrEmpty(_Name))
        {
            _Name = m_DefaultWindowName;
        }
        if (m_CurrentWindow == _Name)
        {
            return;
        }
        m_CurrentWindow = _Name;

        if (_Name == "MainCity" || _Name == "UI_Report_Window")
        {
            CityCam.gameObject.SetActive(true);
        }
        else
        {
            CityCam.gameObject.SetActive(false);
        }

        foreach (TestUIWindow win in m_Windows)
        {
            if (win != null)
            {
                win.OnOpenWindow(m_CurrentWindow);
            }
        }
    }


    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Returns false without handling anything when the base handler rejects the message.
        if (!base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
           return false;
        }
        switch (_MessageID)
        {
            case 11211:
                OpenWindow(_Data as string);
                break;
            default: break;
        }
        return true;
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(11211);
        // open window 的 消息号（ TPA_Message_OpenWindow ）
    }

        /// <summary>
        /// Test
        /// </summary>
    public void Open_Main_City()
    {
        OpenWindow("MainCity");
    }
}
