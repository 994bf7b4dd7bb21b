/*
 * Hides the notice window if one is assigned; with no reference the click does nothing.
 */
using UnityEngine;

public class DALMELIN_NoticeBackButton : MonoBehaviour {

    public GameObject UI_NoticeWindow;
    public void Close()
    {
        if (UI_NoticeWindow)
        {
            UI_NoticeWindow.SetActive(false);
        }
        
    }
}
