/*
 * Closes the battle win window and re-enables the linked button; does nothing when no window is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleWinBackButton : MonoBehaviour {

    public GameObject battleWinWindow;
    public Button button;

    public void Back()
    {
        if (battleWinWindow)
        {
            battleWinWindow.SetActive(false);
            button.interactable = true;
        }
    }
}
