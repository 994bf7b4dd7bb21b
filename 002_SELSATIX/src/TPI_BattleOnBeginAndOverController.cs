/*
 * Plays the battle begin and end banners in response to messages. Battle begin hides the canvas
 * and shows the start banner after a delay. A battle result of 0 shows the end banner, and a
 * result of 1 or 2 shows the failed banner. Each result banner is held for ShowSettlementDelay,
 * then hidden, and a settlement message is posted to all listeners; this message is what makes the
 * settlement window build its display. The boss message fades the window canvas alpha out.
 */
using SELSATIX.U3D.Frame;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TPI_BattleOnBeginAndOverController : NVisibleObject {
    public GameObject Start;
    public GameObject Failed;
    public GameObject End;

    public float StartDelayTime;
    public float EndDelayTime;
    public float ShowSettlementDelay;

    public Canvas Cav;
    public NIWinCanvas NICavs;
    public float Speed;
    private void Awake()
    {
        // Awake replaces any Inspector values with the first matching components found among the
        // children.
        Cav = GetComponentInChildren<Canvas>();
        NICavs = GetComponentInChildren<NIWinCanvas>();
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case NMessageDefine.MID_SCENE_RAIDBATTLE_BEGIN:
                    StartCoroutine(BattleStart());
                    break;
                case NMessageDefine.MID_SCENE_RAIDBATTLE_RESULT:
                    // _L carries the outcome: 0 runs the end sequence, 1 and 2 both run the failed
                    // sequence, and any other value does nothing.
                    switch (_L)
                    {
                        case 0:
                            StartCoroutine(BattleEnd());
                            break;
                        case 1:
                            StartCoroutine(BattleFailed());
                            break;
                        case 2:
                            StartCoroutine(BattleFailed());
                            break;
                    }
                    break;
                case 11300:
                    break;
                case NMessageDefine.MID_WIN_BOSSMESSAGE:
                    HideMask();
                    break;
            }
            return true;
        }
        return false;
    }
    public void HideMask()
    {
        StartCoroutine(MaskClose());
    }
    IEnumerator MaskClose()
    {
        if(NICavs != null)
        {
            // A speed of zero or less is replaced with 0.1 so the loop always ends. At 0.1 per
            // second, alpha falls from 1 to below 0.01 in about 9.9 seconds.
            if(Speed <= 0)
            {
                Speed = 0.1f;
            }
            while(NICavs.Alpha > 0.01f)
            {
                NICavs.Alpha -= Speed * Time.deltaTime;
                yield return 0;
            }
            // The loop stops just above zero, so alpha is set to exactly 0 here.
            NICavs.Alpha = 0;
        }
        yield return 0;
    }
    public IEnumerator BattleStart()
    {
        Cav.gameObject.SetActive(false);
        float StartTime = Time.time;
        // Waits StartDelayTime seconds of scaled game time, checking once per frame.
        while ((Time.time - StartTime) < StartDelayTime)
        { yield return 0; }
        if (Start != null) { Start.SetActive(true); }
        yield return 0;
    }


    /// <summary>
    /// Waits EndDelayTime, shows the end banner for ShowSettlementDelay, hides it, then posts the
    /// settlement message. With both delays at 2, settlement arrives about 4 seconds after the
    /// result message.
    /// </summary>
    public IEnumerator BattleEnd()
    {
        float StartTime = Time.time;
        while ((Time.time - StartTime) < EndDelayTime)
        { yield return 0; }
     
        if (End != null) { End.SetActive(true); }
        StartTime = Time.time;
        while ((Time.time - StartTime) < ShowSettlementDelay)
        { yield return 0; }
        if (End != null) { End.SetActive(false); }
        NFrame.MessagePool.Add(NMessageDefine.MID_SCENE_SETTLEMENT, string.Empty, IDALL);

        yield return 0;
    }
   

    public IEnumerator BattleFailed()
    {

        float StartTime = Time.time;
        // Unlike the win path, the failed banner appears at once, with no initial delay.
        if (Failed != null) { Failed.SetActive(true); }

        StartTime = Time.time;
        while ((Time.time - StartTime) < ShowSettlementDelay)
        { yield return 0; }
        if (Failed != null) { Failed.SetActive(false); }
        NFrame.MessagePool.Add(NMessageDefine.MID_SCENE_SETTLEMENT, string.Empty, IDALL);

        yield return 0;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        // Message 11300 is registered here, so the handler accepts it, but its case takes no
        // action.
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(NMessageDefine.MID_SCENE_RAIDBATTLE_BEGIN);
        _ListOfID.Add(NMessageDefine.MID_SCENE_RAIDBATTLE_RESULT);
        _ListOfID.Add(11300);
        _ListOfID.Add(NMessageDefine.MID_WIN_BOSSMESSAGE);
    }
}
