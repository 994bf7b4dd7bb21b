/*
 * Hides the challenge window and shows the select window, calling StartBattleInit(false); the rank
 * PK button makes the same switch but passes true.
 */
using UnityEngine;

public class DALMELIN_Challenge_AdjustFormation : MonoBehaviour {

    public GameObject SelectWindw;
    public GameObject ChallengeWindow;
    public void AdjustFormation()
    {
        // Unset fields are filled by name lookup, which only finds active objects.
        if (!SelectWindw)
        {
            SelectWindw = GameObject.Find("UI_Select_Window");
        }
        if (!ChallengeWindow)
        {
            ChallengeWindow = GameObject.Find("UI_Challenges_Window");
        }
        SelectWindw.SetActive(true);
        SelectWindw.GetComponent<UI_Select_Window>().StartBattleInit(false);
        ChallengeWindow.SetActive(false);
    }
}
