/*
 * Toggles sound: swaps the on and off icons, flips NowMusicOn and sets the global
 * AudioListener.pause, which pauses all audio.
 */
using UnityEngine;

public class DALMELIN_Setting_Musicbutton : MonoBehaviour {
    public GameObject music_On;
    public GameObject music_Off;
    public bool NowMusicOn = true;

    public void MusicButton()
    {
        if (NowMusicOn)
        {
            // If either icon is unassigned, nothing changes: not the flag, the icons or the audio.
            if (music_On && music_Off)
            {
                music_On.SetActive(false);
                music_Off.SetActive(true);
                NowMusicOn = false;
                AudioListener.pause = true;
            }
        }
        else
        {
            if (music_On && music_Off)
            {
                music_On.SetActive(true);
                music_Off.SetActive(false);
                NowMusicOn = true;
                AudioListener.pause = false;
            }
        }
    }
	
}
