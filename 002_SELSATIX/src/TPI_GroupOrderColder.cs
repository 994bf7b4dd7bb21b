/*
 * Runs the cooldown for a group order button. Awake binds setPrecent to the sibling
 * TPI_CloderButton's mask setter and registers CannotEvent as that button's refusal callback.
 * OnUseOrder decides whether an order may fire and starts the cooldown. FixedUpdate then advances
 * ColderTimeCount and pushes the remaining fraction to the mask until the cooldown ends.
 * CannotEvent sends an event message and shows a tip at most once per TipsDelayTime.
 */
using UnityEngine;
using System.Collections;
using SELSATIX.U3D.Frame;

public class TPI_GroupOrderColder : MonoBehaviour
{
    public float ColderTime = 10.0f;
    private bool IsColderFinsh = true;

    private bool isCanSendMessage = true;
    public float TipsDelayTime = 0.2f;

    public TPIWIN_Battle_ReleaseTip releaseTip;
    public RectTransform TPIModle;
    public void Awake()
    {
        button = GetComponent<TPI_CloderButton>();
        if (button != null)
        {
            setPrecent = new SetPrecentCallFuc(button.SetMaskPercent);
            button.CannotEevent = new TPI_CloderButton.CannotFuncCallBack(CannotEvent);
        }

        if (setPrecent != null)
        {
            // The mask starts empty, so the button shows as ready.
            this.setPrecent(0);
        }
        IsColderFinsh = true;
    }

    private SetPrecentCallFuc setPrecent;

    private TPI_CloderButton button;
    void FixedUpdate()
    {
        if (IsColderFinsh == false)
        {
            // Gives the remaining fraction. With ColderTime 10 and 2.5 seconds counted, the mask
            // is set to 0.75, and it falls toward 0 as the count grows.
            float per = 1 - (ColderTimeCount / ColderTime); 

            if(setPrecent!=null)
            {
                setPrecent(per);
            }

            if (ColderTimeCount < ColderTime)
            {
                ColderTimeCount += Time.fixedDeltaTime;
            }
            else
            {
                // The reset happens only inside this check, so clearing isColding and
                // IsColderFinsh depends on Awake having bound setPrecent.
                if (setPrecent != null)
                {
                    isColding = false;                   
                    setPrecent(0);
                    IsColderFinsh = true;
                }
            }
        }
    }

    private float ColderTimeCount;
    public delegate void SetPrecentCallFuc(float Precent);
    public bool OnUseOrder()
    {
        if (isColding ==true)
        {
            return false;
        }

        // When a battle manager exists and no boss skill warning is active, the order is refused.
        // The counter is set as already elapsed, so the next physics step computes 1 - 10/10 = 0,
        // clears the mask and finishes at once, without setting isColding.
        if (TP_RaidBattle_BattleManager.Instance != null && !TP_RaidBattle_BattleManager.Instance.HasBossSkillWaring())
        {
            IsColderFinsh = false;
            ColderTimeCount = ColderTime;
            return false;
        }

        // A full cooldown starts only from the finished state. If a refused call above left
        // IsColderFinsh false and the next physics step has not run yet, this returns true without
        // starting a cooldown.
        if (IsColderFinsh == true)
        {
            ColderTimeCount = 0;
            IsColderFinsh = false;
            isColding = true;
        }
      

        return true;
    }

    bool isColding = false;
    public void CannotEvent()
    {
        // This flag throttles the message and tip. SendColderToTips sets it back to true after
        // TipsDelayTime.
        if (isCanSendMessage == true)
        {
            NFrame.MessagePool.Add((int)TheGameMessageID.SendEventMessageOpen, this.name, "NO_ALL", 1, 0, null);
            isCanSendMessage = false;
            CreatCannotEventTips();
            StartCoroutine(SendColderToTips());
        }
    }

    public void CreatCannotEventTips()
    {
        // Both the tip prefab and the parent must be assigned. The copy is placed at the parent's
        // local origin with unit scale and no rotation, then initialised for the right-hand
        // position.
        if (TPIModle != null && releaseTip != null)
        {
            TPIWIN_Battle_ReleaseTip Tip = (TPIWIN_Battle_ReleaseTip)Instantiate(releaseTip);
            Tip.transform.SetParent(TPIModle);
            Tip.transform.localPosition = Vector3.zero;
            Tip.transform.localScale = Vector3.one;
            Tip.transform.localRotation = Quaternion.identity;

            Tip.Init(Control_Pos.POS_RIGHT);
        }
    }



    public void OwnerDeatTips()
    {
        if (TPIModle != null && releaseTip != null)
        {
            TPIWIN_Battle_ReleaseTip Tip = (TPIWIN_Battle_ReleaseTip)Instantiate(releaseTip);
            // Same placement as CreatCannotEventTips, but the right-hand text is replaced with a
            // fixed literal before Init.
            Tip.mRightText.text = "团长已死亡";
            Tip.transform.SetParent(TPIModle);
            Tip.transform.localPosition = Vector3.zero;
            Tip.transform.localScale = Vector3.one;
            Tip.transform.localRotation = Quaternion.identity;

            Tip.Init(Control_Pos.POS_RIGHT);
        }
    }
    
    public void OwnerDotUseTips()
    {
        if (TPIModle != null && releaseTip != null)
        {
            TPIWIN_Battle_ReleaseTip Tip = (TPIWIN_Battle_ReleaseTip)Instantiate(releaseTip);
            // Same placement again, with a different fixed literal.
            Tip.mRightText.text = "没放技能跑毛啊";
            Tip.transform.SetParent(TPIModle);
            Tip.transform.localPosition = Vector3.zero;
            Tip.transform.localScale = Vector3.one;
            Tip.transform.localRotation = Quaternion.identity;

            Tip.Init(Control_Pos.POS_RIGHT);
        }
    }

    IEnumerator SendColderToTips()
    {
        if (isCanSendMessage == false)
        {
            // Reopens CannotEvent once the delay has passed.
            yield return new WaitForSeconds(TipsDelayTime);
            isCanSendMessage = true;
        }

        yield return 0;
    }

}
