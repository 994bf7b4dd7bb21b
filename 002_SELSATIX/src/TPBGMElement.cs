/*
 * Action step event that queues the same 61102 and 61100 messages as TPBGMAudioStart, carrying
 * Clip, so the music changes with the action.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

/// <summary>
/// 用于播放动作BGM
/// </summary>
public class TPBGMElement : NAStepEvent
{
    public AudioClip Clip;
    public override void Do()
    {
        base.Do();
        NFrame.MessagePool.Add(61102, "UnitAM", "NO_ALL", 0, 0, null);
        NFrame.MessagePool.Add(61100, "UnitAM", "NO_ALL", 0, 0, Clip);
    }
}
