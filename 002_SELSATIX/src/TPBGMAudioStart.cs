/*
 * Once the frame is ready, queues message 61102 and then message 61100 carrying Clip, addressed to
 * NO_ALL, so a listener such as TPBGMAudioControl plays the clip.
 */
using UnityEngine;
using System.Collections;
using SELSATIX.U3D.Frame;

public class TPBGMAudioStart : MonoBehaviour
{
    public AudioClip Clip;

    // Use this for initialization
    System.Collections.IEnumerator Start()
    {
        while (!NFrame.IsDone())
        {
            yield return null;
        }

        NFrame.MessagePool.Add(61102, "Unit", "NO_ALL", 0, 0, null);
        NFrame.MessagePool.Add(61100, "Unit", "NO_ALL", 0, 0, Clip);
    }
}
