/*
 * Tracks a daily allowance of battle-ground challenges and lets the player refill it with
 * diamonds. OnEnable loads the counters from PlayerPrefs, starts a new day when the short date
 * string differs from the saved one, and redraws the label. AddBattleGround checks that a refill
 * is needed and still allowed, then opens a yes/no notice whose answer goes to
 * _AddButtleGroundResult, which spends diamondCostPerAdd, refills the count and writes all four
 * counters back to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class DALMELIN_AddButtonGround : MonoBehaviour {

    public int maxAddTimes = 2;
    public int nowAddTimes;
    public int maxBattleGround = 5;
    public int nowBattleGround = 5;

    public string NowDate;
    public string SaveDate;

    public int diamondCostPerAdd;

    public Text BattleGroundText;

    public void UpdateText()
    {
        if (!BattleGroundText)
        {
            // With no label assigned, the first Text found under the parent object is used and
            // kept in the field for later calls.
            BattleGroundText = transform.parent.GetComponentInChildren<Text>();
        }
        BattleGroundText.text = nowBattleGround + "/" + maxBattleGround;
    }

	// Use this for initialization
	void Start () 
    {      
	}

    void OnEnable()
    {
        maxAddTimes = PlayerPrefs.GetInt("maxAddTimes",2);
        // The loaded value is replaced here, so the cap in effect is 10000, and that is the value
        // saved back below.
        maxAddTimes = 10000;
        nowAddTimes = PlayerPrefs.GetInt("nowAddTimes",0);
        maxBattleGround = PlayerPrefs.GetInt("maxBattleGround",5);
        nowBattleGround = PlayerPrefs.GetInt("nowBattleGround",5);

        NowDate = System.DateTime.Now.ToShortDateString().ToString();
        SaveDate = PlayerPrefs.GetString("SaveDate", string.Empty);

        // A differing date string starts a new day, and so does the empty default on the first
        // run. Refills go back to zero and the count returns to its maximum before everything is
        // saved.
        if (NowDate != SaveDate)
        {
            // Init Data
            SaveDate = NowDate;
            PlayerPrefs.SetString("SaveDate", SaveDate);
            nowAddTimes = 0;
            nowBattleGround = maxBattleGround;

            // Save Data
            PlayerPrefs.SetInt("maxAddTimes", maxAddTimes);
            PlayerPrefs.SetInt("nowAddTimes", nowAddTimes);
            PlayerPrefs.SetInt("maxBattleGround", maxBattleGround);
            PlayerPrefs.SetInt("nowBattleGround", nowBattleGround);

        }

        UpdateText();
    }

    public void AddBattleGround()
    {
        // Only exact equality counts as full, so a count above the maximum would still go on to
        // the confirmation.
        if (nowBattleGround == maxBattleGround)
        {
            TipBox.AddInfo("挑战次数已满，不需要增加挑战次数");
            return;
        }
        if(nowAddTimes >= maxAddTimes)
        {
            TipBox.AddInfo("今天您已达到上限，不能再不能再补充挑战次数");
            return;

        }

        // Nothing changes here; the refill happens only in the callback, once the player answers.
        TPUI_NormalNotice_TypeB.ShowWindow("标题", "你确定花费50钻石来补充挑战次数吗", TPUI_NormalNotice_TypeB.ButtonType.bt_YSENO, new TPUI_NormalNotice_TypeB.BOOLMSG(_AddButtleGroundResult));

    }

    public void _AddButtleGroundResult(bool info)
    {
        if (info)
        {
             // Check Diamond
            int diamond = SELSATIX.U3D.Frame.NFrame.Account.Role.ItemNumInWarehouse("diamond");
            // A shortfall leaves every counter untouched. On success the count jumps straight back
            // to the maximum rather than growing by one.
            if (diamond >= diamondCostPerAdd)
            {
                SELSATIX.U3D.Frame.NFrame.Account.Role.ChangeItemNumInWarehouse("diamond", -(diamondCostPerAdd));
                nowAddTimes++;
                nowBattleGround = maxBattleGround;
                PlayerPrefs.SetInt("maxAddTimes", maxAddTimes);
                PlayerPrefs.SetInt("nowAddTimes", nowAddTimes);
                PlayerPrefs.SetInt("maxBattleGround", maxBattleGround);
                PlayerPrefs.SetInt("nowBattleGround", nowBattleGround);
                UpdateText();
                TipBox.AddInfo("补充战斗次数成功");
            }
            else
            {
                TipBox.AddInfo("钻石不足，补充战斗次数失败");
            }
        }

    }
}
