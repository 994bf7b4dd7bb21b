/*
 * Battle timer display controlled by IsBeginCountTime, which the group battle message window sets
 * on battle begin and clears on battle result. While the flag is set, the seconds label shows the
 * current battle's RestTime rounded up, and the tenths label counts from 9 down to 1, changing
 * every 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPI_GroupTimer : MonoBehaviour {
    public Text SecondLabel;
    public Text TenthLabel;
    public float TimerCount = 99;
    public float TimeRatio;
    private float TenthCountTirger;
    private int TenthCount = 9;
    public bool IsBeginCountTime;

    void FixedUpdate()
    {

        if (IsBeginCountTime)
        {
            TenthCountTirger += Time.fixedDeltaTime;
            if (TenthCountTirger >= 0.1f)
            {
                TenthCountTirger = 0;
                TenthCount--;
                if (TenthCount == 0)
                {
                    TenthCount = 9;
                }
            }
            if(TimerCount <= 0)
            {
                IsBeginCountTime = false;
            }

            if (TP_RaidBattle_BattleManager.Instance != null && TP_RaidBattle_BattleManager.Instance.m_CurrentBattle != null)
            {
                // Example: 12.2 seconds remaining shows 13.
                SecondLabel.text = Mathf.CeilToInt(TP_RaidBattle_BattleManager.Instance.m_CurrentBattle.RestTime).ToString();
            }
            TenthLabel.text = TenthCount.ToString();
        }
    }
}
