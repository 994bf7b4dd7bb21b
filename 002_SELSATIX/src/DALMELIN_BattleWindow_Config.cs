/*
 * Toggles the formation window. It closes the window when it is active in the hierarchy; otherwise
 * it opens the window and has createHeroList rebuild the entries for the stored attack side and
 * team index.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class DALMELIN_BattleWindow_Config : MonoBehaviour {

    public GameObject FormationWindow;
    public DALMELIN_BattleWindow_CreateHeroList createHeroList;

    public int attack;
    public int team;
    public DALMELIN_BattleWindow_Config()
    {
    
    }
    public void Config()
    {
        if(FormationWindow.activeInHierarchy == true)
        {
            FormationWindow.SetActive(false);
        }
        else
        {
            FormationWindow.SetActive(true);
            createHeroList.ShowWindow(attack, team);
        }
    }
}
