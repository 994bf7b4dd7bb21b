/*
 * Single shared notice dialog with either one OK button or a yes/no pair, reached through the
 * static ShowWindow. Only one notice can be open at a time: a request made while one is showing
 * returns false and is dropped. Closing runs the stored callback once, with true for OK or yes and
 * false for no.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPUI_NormalNotice_TypeB : NIWindow {
    public enum ButtonType
    {
        /// <summary>
        /// These values select the button layout in __ShowWindow; any other value leaves the
        /// buttons as they were.
        /// </summary>
        bt_OK = 1,
        bt_YSENO = 2,
    }

    public Text m_Title;
    public Text m_Desc;
    public GameObject m_OKButton;
    public GameObject m_YesButton;
    public GameObject m_NoButton;

    BOOLMSG m_NoticeCallback;

    /// <summary>
    /// Set in Start, so ShowWindow returns false until this window has started.
    /// </summary>
    static TPUI_NormalNotice_TypeB m_Instance;

    bool m_IsShowing = false;

    public delegate void BOOLMSG(bool _Res);

    protected override void Start()
    {
        base.Start();
        m_Instance = this;
        SetCan(false);
        m_IsShowing = false;
    }

    bool __ShowWindow(string _Title, string _Desc, ButtonType _Type, BOOLMSG _Callback)
    {
        if (m_IsShowing)
        {
            return false;
        }
        m_IsShowing = true;
        m_Title.text = _Title;
        m_Desc.text = _Desc;
        switch (_Type)
        {
            case ButtonType.bt_OK:
                SetButtonsToOk();
                break;
            case ButtonType.bt_YSENO:
                SetButtonsToYESNO();
                break;
        }

        m_NoticeCallback = _Callback;
        SetCan(true);

        return true;
    }

    void SetButtonsToOk()
    {
        if (m_YesButton != null)
        {
            m_YesButton.SetActive(false);
        }
        if (m_NoButton != null)
        {
            m_NoButton.SetActive(false);
        }
        // When no OK button is assigned, the yes button stands in for it; SetButtonsToYESNO does
        // the reverse when no yes button is assigned.
        if (m_OKButton != null)
        {
            m_OKButton.SetActive(true);
        }else if (m_YesButton != null)
        {
            m_YesButton.SetActive(true);
        }
    }

    void SetButtonsToYESNO()
    {
        if (m_OKButton != null)
        {
            m_OKButton.SetActive(false);
        }
        if (m_YesButton != null)
        {
            m_YesButton.SetActive(true);
        }
        else if (m_OKButton != null)
        {
            m_OKButton.SetActive(true);
        }
        if (m_NoButton != null)
        {
            m_NoButton.SetActive(true);
        }
    }

    void CloseWindow(bool _OK)
    {
        // The showing flag is cleared only after the callback returns, so a callback that asks for
        // another notice is refused.
        SetCan(false);

        if (m_NoticeCallback != null)
        {
            m_NoticeCallback(_OK);
            m_NoticeCallback = null;
        }

        m_IsShowing = false;
    }

    public void OnBtn_OKClick()
    {
        CloseWindow(true);
    }

    public void OnBtn_YesClick()
    {
        CloseWindow(true);
    }

    public void OnBtn_NOClick()
    {
        CloseWindow(false);
    }

    public static bool ShowWindow(string _Title, string _Desc, ButtonType _Type, BOOLMSG _Callback)
    {
        if (m_Instance == null)
        {
            return false;
        }

        return m_Instance.__ShowWindow(_Title, _Desc, _Type, _Callback);
    }

    public void OnEnable()
    {
        Show();
    }

}
