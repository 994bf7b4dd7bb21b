/*
 * Image that registers for message 11401 and, in Start, takes an AudioSource from the mUIControl
 * object when none is assigned. Handling returns true whenever the base accepts a message, and the
 * 11401 case runs no code. PlayEffect plays OpenClip once on that source when one exists.
 */
using SELSATIX.U3D.Frame;
 
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TPI_EffectAniAndAudioImage : NIImage {
    #region 一般存储对象
    public AudioSource AudioS;
    public AudioClip OpenClip;
    public AudioClip CloseClip;

    public NSJob ShowObj;
    public NSJob CloseObj;
    #endregion
	// Use this for initialization
    protected override void Start()
    {
        base.Start();
        // Runs after base.Start, so mUIControl is read once the base class has started.
        if (mUIControl != null && AudioS == null)
        {
            AudioS = mUIControl.transform.GetComponent<AudioSource>();
        }
    }
        
    #region 功能
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch(_MessageID)
            {
                case 11401:
                    break;
            }
            return true;
        }
        return false;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(11401);
    }
    protected void PlayEffect()
    {
        if (AudioS != null)
        {
            AudioS.PlayOneShot(OpenClip);
        }      
    }
    #endregion
}
