/*
 * Store window that starts its background music, if set, whenever it is enabled. On close it stops
 * the music, posts 11307 with sender "window" and the value 2, then destroys itself.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
public class TPIWin_Store : NIWindow 
{
    public AudioClip BGMClip;

    public void OnEnable()
    {
        if (BGMClip != null)
            NFrame.AudioManager.PlayBGM(BGMClip, true);
    }

    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        return base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data);
    }
    protected override void InterestAdd(ref System.Collections.Generic.List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }

    public void OnBtn_closeClick()
    {
        NFrame.AudioManager.StopBGMAudio();
        NFrame.MessagePool.Add(11307, "window", IDALL, 2);
        Destroy(gameObject);
    }
}
