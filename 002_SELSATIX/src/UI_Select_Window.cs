/*
 * StartBattleInit makes the battle button active exactly when its argument is true;
 * BattleButtonExist plays no part in this.
 */
using UnityEngine;

public class UI_Select_Window : MonoBehaviour {

    public GameObject BattleButton;
    public bool BattleButtonExist;

    public void StartBattleInit(bool battleButtonExist)
    {
        if(battleButtonExist)
        {
            BattleButton.SetActive(true);
        }
        else
        {
            BattleButton.SetActive(false);
        }
    }
}
