/*
 * Each changeClip call plays the next clip in Clips as 2D audio and wraps around: with three
 * clips, calls play 0, 1, 2, 0.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class TPI_StoreInfo : MonoBehaviour
{
    public AudioClip[] Clips;
    private int CurrentIndex;

    public void changeClip()
    {
        if (Clips != null && Clips.Length > 0)
        {
            NFrame.Play2DAudio(Clips[CurrentIndex]);
            CurrentIndex = (CurrentIndex + 1) % Clips.Length;
        }
    }
}
