/*
 * Opens the notice window by activating it.
 */
using UnityEngine;

public class DALMELIN_Setting_NoticeButton : MonoBehaviour {

    public GameObject NoticeWondow;
    public void SettingButton()
    {
        NoticeWondow.SetActive(true);
    }
}
