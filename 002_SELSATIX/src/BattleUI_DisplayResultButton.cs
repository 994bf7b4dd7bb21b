/*
 * Button that starts disabled after Init and, when clicked, activates the battle result window.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUI_DisplayResultButton : MonoBehaviour {

    public GameObject BattleResultWindow;
    public Button button;

    public void Init()
    {
        button.interactable = false;
    }

    void OnEnable()
    {
    }

    public void DisplayResult()
    {
        BattleResultWindow.SetActive(true);
    }
}
