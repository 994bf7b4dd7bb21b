/*
 * Icon that slides along a line from a start point to an end point while counting down to a boss
 * skill, paired with a progress bar. InitDate must run first to store the owning message window,
 * the bar and the endpoints. InitRun then starts a countdown that FixedUpdate advances each
 * physics step. When time runs out, the icon and bar are hidden and the message window's
 * OnTokenTimeCountOver is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPI_BossSkillIconToken : MonoBehaviour
{

    protected TPI_BossSkillBarToken UseBar;


    protected Sprite UseIcon;
    public Image SkillIcon;
    public Text CountLable;
    protected RectTransform StartPoint;
    protected RectTransform EndPoint;
    private Vector3 Dir;
    public NAType TokenNATpye;
    private float TimeOfLength;
    public float TimerCount;
    public float CurSkillWaitTime;
    public float TimeRatio;
    private float TenthCountTirger;
    public TPIWin_BossMessage BossMessage;

    public Sprite CurSkillIcon;

    private int TenthCount = 9;
    protected bool IsDBMhaveSend;

    public void InitDate(TPIWin_BossMessage _BossMessage, RectTransform _StartPoint, RectTransform _EndPoint, TPI_BossSkillBarToken _UseBar)
    {
        BossMessage = _BossMessage;
        UseBar = _UseBar;
        this.StartPoint = _StartPoint;
        this.EndPoint = _EndPoint;
        // Dir is fixed from the endpoint positions at this moment, so moving the endpoints later
        // does not change the path.
        Dir = EndPoint.position - StartPoint.position;
    }
    public void InitRun(NAType _TokenNATpye, float CurTimer, float SkillWaitTime)
    {

        // Remaining time is the skill's wait time minus the time already elapsed. With less than
        // 0.01 seconds left, the countdown is skipped and the token expires after 0.1 seconds.
        TimeOfLength =  SkillWaitTime-CurTimer;
        if(TimeOfLength < 0.01)
        {
            Invoke("OnSkillTimeCountOver", 0.1f);
            return;
        }

        transform.position = StartPoint.position;
        CurSkillWaitTime = SkillWaitTime;
        TimerCount = TimeOfLength ;
        TokenNATpye = _TokenNATpye;
        IsDBMhaveSend = false;
        // The skill icon is looked up only while CurSkillIcon is empty, so a reused token keeps
        // the first icon it found.
        if (CurSkillIcon == null)
        {
            NAction useAction = BossMessage.Owner.AM.GetActionByType(_TokenNATpye);

            if (useAction != null && useAction.m_ActoinInfo != null)
            {
                CurSkillIcon = useAction.m_ActoinInfo.ActionIcon;
                SkillIcon.sprite = CurSkillIcon;
            }

        }

        CountLable.text = Mathf.CeilToInt(TimerCount).ToString();
        // TimerCount equals TimeOfLength here, so the ratio evaluates to 1, giving a full bar and
        // placing the icon at Dir's far end until FixedUpdate recomputes it.
        TimeRatio = 1 - (TimeOfLength - TimerCount) / TimeOfLength;
        UseBar.PrograssBar.fillAmount = TimeRatio;
        transform.position = StartPoint.position + Dir * TimeRatio;
        gameObject.SetActive(true);
        UseBar.gameObject.SetActive(true);

    }

    void FixedUpdate()
    {

        if (TimeOfLength <= 0.01)
        {
            return;
        }

        // The bar shows 1 minus the previous step's ratio, while the position uses the elapsed
        // fraction. With 10 seconds in total and 4 left, the ratio is 0.6, the icon sits 60% along
        // Dir and the next step shows a 0.4 bar.
        UseBar.PrograssBar.fillAmount = 1- TimeRatio;
        TimerCount -= Time.fixedDeltaTime;
        // The ratio is updated only when a count label is assigned.
        if (CountLable != null)
        {
            CountLable.text = Mathf.CeilToInt(TimerCount).ToString();
            TimeRatio = (TimeOfLength - TimerCount) / TimeOfLength;
        }
        transform.position = StartPoint.position + Dir * TimeRatio;
        if (!IsDBMhaveSend  && TimerCount <= 0.01)
        {
            IsDBMhaveSend = true;
        }
        // Setting TimeOfLength to zero makes later FixedUpdate calls return early until InitRun
        // starts a new countdown.
        if (TimerCount <= 0.01)
        {
            TimerCount = 0;
            TimeOfLength = 0;
           OnSkillTimeCountOver();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnSkillTimeCountOver()
    {
        UseBar.PrograssBar.fillAmount = 0;
        transform.position = EndPoint.position;
        TimeRatio = 0;
        CurSkillWaitTime = 0;
        gameObject.SetActive(false);
        UseBar.gameObject.SetActive(false);
        BossMessage.OnTokenTimeCountOver(this);

    }
}
