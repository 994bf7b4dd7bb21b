/*
 * Opens the feedback window and disables the three settings buttons behind it; the feedback
 * window's success and cancel handlers enable buttons again.
 */
using UnityEngine;
using UnityEngine.UI;
public class DALMELIN_Setting_Feedbackbutton : MonoBehaviour {

    public GameObject FeedbackWindow;
    public Button VoiceButton;
    public Button FeedbackButton;
    public Button BackButton;
	public void OpenFeedbackWindow(){
        FeedbackWindow.SetActive(true);
        VoiceButton.enabled = false;
        FeedbackButton.enabled = false;
        BackButton.enabled = false;
	}
}
