/*
 * Waits frame by frame until the frame reports it is done, then plays Clip through the audio
 * manager's PlayBGM with false.
 */
using UnityEngine;
using System.Collections;
using SELSATIX.U3D.Frame;

public class TPBGMAudioPlayer : MonoBehaviour
{
    public AudioClip Clip;

    // Use this for initialization
    System.Collections.IEnumerator Start()
    {
        while (!NFrame.IsDone())
        {
            yield return null;
        }
        NFrame.AudioManager.PlayBGM(Clip,false);
    }
}
