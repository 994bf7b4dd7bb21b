/*
 * Window that starts and stops a group timer in response to raid battle messages. It subscribes to
 * the battle-begin and battle-result IDs and switches the timer's counting flag on or off when
 * either one arrives.
 */
using UnityEngine;
using System.Collections.Generic;
public class TPIWin_GroupBattleMessage : TPIWindow {


    public TPI_GroupTimer Timer;

    public void OnStopButtonClick(NIButton Button)
    {
        Debug.Log("Click");
    }
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // The window acts on messages only when the base window handler accepts them. Otherwise it
        // returns false and leaves the timer alone.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                case NMessageDefine.MID_SCENE_RAIDBATTLE_BEGIN:
                    if (Timer != null) { Timer.IsBeginCountTime = true; }
                    break;
                case NMessageDefine.MID_SCENE_RAIDBATTLE_RESULT:
                    if (Timer != null) { Timer.IsBeginCountTime = false; }
                    break;
            }
            return true;
        }
        return false;
    }

    protected override void Awake()
    {
        base.Awake();
    }
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        // Without these registrations, HandleMessage would not receive the two battle IDs.
        _ListOfID.Add(NMessageDefine.MID_SCENE_RAIDBATTLE_BEGIN);
        _ListOfID.Add(NMessageDefine.MID_SCENE_RAIDBATTLE_RESULT);
    }
}
