/*
 * Starts a ranked challenge: when the challenge window's nowBattleGround is at least 1, it hides
 * that window and opens the select window with StartBattleInit(true); below 1 it only shows a tip.
 */
using UnityEngine;

public class DALMELIN_Rank_PkButton : MonoBehaviour {

    public  GameObject Challenges_Window;
    public GameObject Select_Window;
    public void PKButton()
    {

        if (!Challenges_Window)
        {
            // FindChild also finds inactive children, but TestUIRoot itself must be active for
            // GameObject.Find.
            Challenges_Window = GameObject.Find("TestUIRoot").transform.FindChild("UI_Challenges_Window").gameObject;
        }
        if (!Select_Window)
        {
            Select_Window = GameObject.Find("TestUIRoot").transform.FindChild("UI_Select_Window").gameObject;
        }
        if (Challenges_Window.GetComponent<DALMELIN_Challege_Window>().addButtonGround.nowBattleGround < 1)
        {
            TipBox.AddInfo("挑战次数不足");
            return;
        }
        Challenges_Window.SetActive(false);
        Select_Window.SetActive(true);
        UI_Select_Window UI_uI = Select_Window.GetComponent<UI_Select_Window>();
        UI_uI.StartBattleInit(true);
    }
}
