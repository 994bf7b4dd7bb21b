/*
 * Countdown row for the boss's next skill, showing its icon, its name, a progress bar and digits
 * for whole seconds and tenths. Init finds the skill from the owning message window's unit by
 * action type and starts the countdown, and ResetData restarts it with new times. FixedUpdate
 * advances the countdown each physics step until it hides the token and reports to the message
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPI_BossSkillToken : MonoBehaviour
{
    protected NUnit Owner;
    public Image SkillIcon;
    public Image ProgressBar;
    public Text TimeSeconedShower;
    public Text TimeOneTenthSeconedShower;
    public Text SkillNameLabel;

    public NAType TokenNATpye;
    private float TimeOfLength;
    public float TimerCount;
    public float CurSkillWaitTime;
    public float TimeRatio;
    private float TenthCountTirger;
    public TPIWin_BossSkillMessage BossSkillMessage;

    public string CurSkillName;
    private Sprite CurSkillIcon;
    protected bool IsDBMhaveSend;

    /// <summary>
    /// The tenths digit counts from 9 down to 1, changing every 0.1 seconds. It is not derived from
    /// TimerCount.
    /// </summary>
    private int TenthCount = 9;
    // Use this for initialization
    void Start()
    {
    }

    void FixedUpdate()
    {

        if (TimeOfLength <= 0.01)
        {
            return;
        }

        // The bar is set from the previous step's ratio before the ratio is recomputed below.
        ProgressBar.fillAmount = TimeRatio;
        TimerCount -=  Time.fixedDeltaTime;
        TenthCountTirger += Time.fixedDeltaTime;
        if(TenthCountTirger >= 0.1f)
        {
            TenthCountTirger = 0;
            TenthCount--;
            if(TenthCount == 0)
            {
                TenthCount = 9;
            }
        }
        // Casting to int truncates, so 3.7 seconds shows 3.
        TimeSeconedShower.text = ((int)TimerCount).ToString();

        TimeOneTenthSeconedShower.text = TenthCount.ToString();
        // Example: 10 seconds in total with 2.5 left gives a ratio of 0.75.
        TimeRatio = (TimeOfLength - TimerCount) / TimeOfLength;
        if (!IsDBMhaveSend && TimerCount <= 0.01)
        {
            IsDBMhaveSend = true;
        }
        if (TimerCount <= 0.01)
        {
            TimerCount = 0;
            TimeOfLength = 0;
            OnSkillTimeCountOver();
        }
    }


    public void Init(NAType _TokenNATpye, float CurTimer, float SkillWaitTime)
    {

        TimeOfLength = SkillWaitTime - CurTimer;
        CurSkillWaitTime = SkillWaitTime;
        TimerCount = TimeOfLength;
        TokenNATpye = _TokenNATpye;
        NAction useAction = BossSkillMessage.Owner.AM.GetActionByType(_TokenNATpye);
        IsDBMhaveSend = false;
        // When the action or its info is missing, the icon and name keep their previous values.
        if (useAction != null && useAction.m_ActoinInfo != null)
        {
            CurSkillIcon = useAction.m_ActoinInfo.ActionIcon;
            CurSkillName = useAction.m_ActoinInfo.ActionName;
            SkillIcon.sprite = CurSkillIcon;
            SkillNameLabel.text = "下次 " + CurSkillName;
        }

        TimeSeconedShower.text = ((int)TimerCount).ToString();

        TimeOneTenthSeconedShower.text = TenthCount.ToString();
        TimeRatio = (TimeOfLength - TimerCount) / TimeOfLength;
    }
    public void ResetData(float CurTimer, float SkillWaitTime)
    {

        TimeOfLength = SkillWaitTime - CurTimer;
        // With less than 0.01 seconds remaining, the countdown is skipped and the token expires
        // after 0.1 seconds.
        if (TimeOfLength < 0.01)
        {
            Invoke("OnSkillTimeCountOver", 0.1f);
            return;
        }
        CurSkillWaitTime = SkillWaitTime;
        TimerCount = TimeOfLength;
        IsDBMhaveSend = false;
        TimeSeconedShower.text = ((int)TimerCount).ToString();

        TimeOneTenthSeconedShower.text = TenthCount.ToString();
        TimeRatio = (TimeOfLength - TimerCount) / TimeOfLength;
    }

    public void OnSkillTimeCountOver()
    {
        ProgressBar.fillAmount = 0;
        TimeRatio = 0;
        CurSkillWaitTime = 0;
        gameObject.SetActive(false);
        // The message window receives this instance after it has been hidden.
        BossSkillMessage.OnTokenTimeCountOver(this);
    }



}
