/*
 * Message listener that drives background music through the frame's audio manager. It subscribes
 * to IDs 61100 to 61102. A 61100 message with an AudioClip payload hands that clip to PlayBGM with
 * true, while 61101 and 61102 are accepted with no effect. Close and Open set the volume directly.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using System.Collections.Generic;

public class TPBGMAudioControl : NMessageObject
{
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        // Only messages the base class accepts are handled; once accepted, true is returned even
        // when the payload is not a clip.
        if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data))
        {
            switch (_MessageID)
            {
                //播放背景音乐
                case 61100:
                    // A null payload reports the message as not handled.
                    if (_Data == null)
                    {
                        return false;
                    }
                    if (_Data is AudioClip)
                    {
                        AudioClip _Clip = (AudioClip)_Data;
                        ChangeAudio(_Clip);
                    }
                    break;
                //战斗BGM的开始与关闭控制
                case 61101:
                    break;
                case 61102:
                    break;
            }
            return true;
        }
        return false;
    }
    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
        _ListOfID.Add(61100);
        _ListOfID.Add(61101);
        _ListOfID.Add(61102);
    }
    public void ChangeAudio(AudioClip clip)
    {
        if (NFrame.AudioManager != null)
        {
            NFrame.AudioManager.PlayBGM(clip,true);
        }
    }

    /// <summary>
    /// Sets the audio manager's volume to 0; Open sets it back to 1.
    /// </summary>
    public void Close()
    {
        if (NFrame.AudioManager != null)
        {
            NFrame.AudioManager.SetVolume(0);
        }
    }
    public void Open()
    {
        if (NFrame.AudioManager != null)
        {
            NFrame.AudioManager.SetVolume(1);
        }
    }

}
