/*
 * Manages UI windows through a static Instance. At Awake it creates the prefab windows and parents
 * them under itself, and it keeps them in the Windows list, where index 0 is the window popped
 * most recently. Pop moves a window to the front and gives it a new order from the static counter.
 * For the smOCC and smOnlyOne show models, Pop also gives that order to a shared backdrop window
 * and shows it. UnPop closes that backdrop, moves the window to the back and pops the new topmost
 * window again. Messages 71000 and 71001 turn the EventSystem and the mask window off and on in
 * opposite ways.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSATIX.U3D.Frame;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// 窗口管理器
/// </summary>
[AddComponentMenu("NFrame/NI/NI manager")]
public class NI : NMessageObject
{
    /// <summary>
    /// InitWindows sets its orthographic size. NIWinCanvas.Start reads it through Instance and uses
    /// it as each canvas's world camera.
    /// </summary>
    public Camera UICamera;

    /// <summary>
    /// OCC模式的窗口
    /// </summary>
    public NIWindowOCC MOD_WinOCC;
    /// <summary>
    /// 全背景窗口
    /// </summary>
    public NIWindowFullBack Mod_WinFullBack;
    /// <summary>
    /// 动态创建的窗口
    /// </summary>
    public TPIWindow[] DynamicCreationWindow;

    /// <summary>
    /// Created from MOD_WinOCC in InitWindows and shared by all smOCC windows. It stays null when
    /// no prefab is set. It is never added to Windows, so GetTopest never returns it.
    /// </summary>
    protected  NIWindowOCC WIN_OCC;
    /// <summary>
    /// Created from Mod_WinFullBack and shared by every smOnlyOne window, and, like WIN_OCC, kept
    /// out of Windows.
    /// </summary>
    protected NIWindowFullBack WIN_FullBack;

    public Animator m_Animator;
    public EventSystem m_EventSystem;
    /// <summary>
    /// 网络遮罩
    /// </summary>
    public NIWindow NetWrokMaskWindow;


    /// <summary>
    /// Order is the stacking order. Pop inserts at index 0 and UnPop moves to the end, so
    /// GetTopest, which scans from index 0, sees the most recently popped windows first.
    /// </summary>
    public List<NIWindow> Windows = new List<NIWindow>();

    //***********************************************************
    public static NI Instance;
    /// <summary>
    /// Static and only ever incremented, so each Pop gets a higher order than any before it. For
    /// example, the third Pop gives order 3, which NIWindow turns into sortingOrder 30.
    /// </summary>
    protected static int ORDERID = 0;

    public NIWindow Topest
    {
        get {return GetTopest();}
    }
    /// <summary>
    /// Returns the first window from the front that is both Visible and Available. It returns null
    /// when the list is empty or no window meets both conditions.
    /// </summary>
    public NIWindow GetTopest()
    {
        NIWindow _win = null;
        for (int i = 0; i < Windows.Count; i++)
        {
            _win = Windows[i];
            if (_win != null && _win.Visible && _win.Available)
            {
                return _win;
            }
        }
        return null;
    }



    void Awake ()
    {
        InitWindows();
    }

    /// <summary>
    /// 挂载窗口到窗口管理器下面
    /// </summary>
    /// <param name="_win"></param>
    protected void WindowSubIn(NIWindow _win)
    {
        // Uses Instance rather than this, so InitWindows must set Instance before any window is
        // parented. Resetting the local transform keeps prefab offsets from moving the window away
        // from the manager.
        _win.transform.SetParent(Instance.transform);
        _win.transform.localPosition = Vector3.zero;
        _win.transform.localRotation = Quaternion.identity;
        _win.transform.localScale = Vector3.one;
    }

    protected void WindowSubIn(TPIWindow _win)
    {
        _win.transform.SetParent(Instance.transform);
        _win.transform.localPosition = Vector3.zero;
        _win.transform.localRotation = Quaternion.identity;
        _win.transform.localScale = Vector3.one;
    }



    /// <summary>
    /// 窗口统一管理
    /// </summary>
    /// <param name="_win"></param>
    protected void RegistryWindow(NIWindow _win,bool _popest)
    {
        if (!Windows.Contains(_win))
        {
            if (_popest)
            {
                Windows.Insert(0, _win);
            }
            else
            {
                Windows.Add(_win);
            }
        }
    }
    protected void UnRegistryWindow(NIWindow _win)
    {
        if (Windows.Contains(_win))
        {
            Windows.Remove(_win);
        }
    }


    /// <summary>
    /// A null sender is ignored, because Pop would dereference it.
    /// </summary>
    protected void OnWindowShow(NIWindow _sender)
    {
        if(_sender == null)
        {
            return;
        }
        Pop(_sender);
    }
    /// <summary>
    /// 窗口弹出
    /// </summary>
    /// <param name="_win"></param>
    protected void Pop(NIWindow _win)
    {
        // Example: with Windows [A,B,C], Pop(C) finds index 2, and the remove and insert give
        // [C,A,B]. A window already at index 0 stays there, and a window not yet in the list is
        // registered at the front.
        int _index = Windows.IndexOf(_win);
        if( _index < 0)
        {
            RegistryWindow(_win,true);
        }
        else if( _index > 0)
        {
            Windows.Remove(_win);
            Windows.Insert(0, _win);
        }

        ORDERID += 1;
        _win.PopOrder = ORDERID;

        switch (_win.ShowModel)
        {
            // The backdrop gets the same order as the window, so it rises above every window
            // popped earlier.
            case NIShowModel.smOCC:         { WIN_OCC.PopOrder = ORDERID;WIN_OCC.Show();} break;
            case NIShowModel.smOnlyOne:     { WIN_FullBack.PopOrder = ORDERID;WIN_FullBack.Show();} break;
        }
    }
    /// <summary>
    /// 窗口取消弹出
    /// </summary>
    /// <param name="_win"></param>
    protected void UnPop(NIWindow _win)
    {
        // Closes the backdrop for this window's show model first, then moves the window to the
        // back. A window not in the list is appended, one at index 0 is moved to the end, and one
        // anywhere else keeps its place.
        if (_win == null)
        {
            return;
        }

        switch (_win.ShowModel)
        {
            case NIShowModel.smOCC: { WIN_OCC.Close(); } break;
            case NIShowModel.smOnlyOne: { WIN_FullBack.Close(); } break;
        }


        int _index = Windows.IndexOf(_win);
        if (_index < 0)
        {
            RegistryWindow(_win,false);
        }
        else if(_index == 0)
        {
            Windows.Remove(_win);
            Windows.Add(_win);
        }



        // After the reorder, the first visible and available window is popped again. That gives it
        // a fresh order and shows its backdrop again if its show model needs one.
        NIWindow _win2 = Topest;
        if(_win2!= null)
        {
            Pop(_win2);
        }
    }


    protected void OnWindowClose(NIWindow _sender)
    {
        if (_sender == null)
        {
            return;
        }
        UnPop(_sender);
    }




    //+++自动创建
    public void InitWindows()
    {
        // Set first because WindowSubIn parents through Instance. Dynamic windows are then
        // appended in array order, and null entries are skipped.
        Instance = this;
        if (DynamicCreationWindow != null)
        {
            for (int i = 0; i < DynamicCreationWindow.Length; i++)
            {
                if (DynamicCreationWindow[i] != null)
                {
                    NIWindow _win = (NIWindow)Instantiate(DynamicCreationWindow[i]);
                    WindowSubIn(_win);
                    RegistryWindow(_win,false);
                }
            }
        }

        if (MOD_WinOCC != null)
        {
            WIN_OCC = (NIWindowOCC)Instantiate(MOD_WinOCC);
            WindowSubIn(WIN_OCC);
        }
        if (Mod_WinFullBack != null)
        {
            WIN_FullBack = (NIWindowFullBack)Instantiate(Mod_WinFullBack);
            WindowSubIn(WIN_FullBack);
        }

        //UI摄像机镜头大小
        if(UICamera != null)
        {
            // Fixed at 5 no matter what size the camera was given before.
            UICamera.orthographicSize = 5;
        }
    }
    /// <summary>
    /// Number of CheckWindowReadyCount calls so far. It is never reset.
    /// </summary>
    int Count = 0;

    /// <summary>
    /// Posts message 11400 only on the call where the count equals the current number of windows.
    /// With three windows, the third call posts it, and a fourth call does not.
    /// </summary>
    public void CheckWindowReadyCount()
    {
        Count++;
        if (Count == Windows.Count)
        {
            NFrame.MessagePool.Add(11400, "NI", IDALL, 0, 0, null);
        }
    }

    public void OCCShow(bool _show)
    {
        if (WIN_OCC != null)
        {
            if (_show)
            {
                WIN_OCC.Show();
            }
            else
            {
                WIN_OCC.Close();
            }
        }
    }

    public void FullBackShow(bool _show)
    {
        if (WIN_FullBack != null)
        {
            if (_show)
            {
                WIN_FullBack.Show();
            }
            else
            {
                WIN_FullBack.Close();
            }
        }
    }

    /// <summary>
    /// Clones the prefab and names it as the prefab name followed by NID in parentheses. With a
    /// manager present, it is parented and appended at the back. Without one, it is returned
    /// unparented and unregistered. The cast throws InvalidCastException if the clone is not a T.
    /// </summary>
    public static T CreateWindow<T>(NIWindow _Mod) where T : NIWindow
    {
        if (_Mod == null)
        {
            return null;
        }
        T _T = (T)Instantiate(_Mod);
        _T.name = string.Format("{0}({1})", _Mod.name, _T.NID);
        if (Instance != null)
        {
            Instance.WindowSubIn(_T);
            Instance.RegistryWindow(_T,false);
        }
        return _T;
    }



    /// <summary>
    /// Static wrappers that do nothing when no manager exists.
    /// </summary>
    public static void OCC(bool _show)
    {
        if (Instance != null)
        {
            Instance.OCCShow(_show);
        }
    }

    public static void FullBack(bool _show)
    {
        if (Instance != null)
        {
            Instance.FullBackShow(_show);
        }
    }
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // These ids are only handled when the base class accepts the message, and the result
        // follows the base's answer.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case 71000:
                {
                        // Message 71000 turns the EventSystem off, which blocks UI input, and
                        // shows the mask window. Message 71001 reverses both.
                        if (m_EventSystem != null)
                        {
                            m_EventSystem.gameObject.SetActive(false);
                        }
                        if (NetWrokMaskWindow != null)
                        {
                            NetWrokMaskWindow.gameObject.SetActive(true);
                        }
                    }
                    break;

                case 71001:
                    {
                        if (m_EventSystem != null)
                        {
                            m_EventSystem.gameObject.SetActive(true);
                        }
                        if (NetWrokMaskWindow != null)
                        {
                            NetWrokMaskWindow.gameObject.SetActive(false);
                        }
                    }
                    break;
            }
            return true;
        }
        return false;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        // Adds both ids to the interest list that the base class builds.
        _ListOfID.Add(71000);
        _ListOfID.Add(71001);
    }
}
