/*
 * Toggles the account input panel: the static AccountInfoInputAnimatorControl.NowStateIsIn, which
 * the login buttons share, decides whether Out or In is played.
 */
using UnityEngine;

public class DALMELIN_Login_AccountButton : MonoBehaviour {

    public GameObject AccountInfoInput;
    public void AccountInfoButton()
    {
        if (AccountInfoInputAnimatorControl.NowStateIsIn)
        {
            AccountInfoInput.GetComponent<AccountInfoInputAnimatorControl>().Out();
        }
        else
        {
            AccountInfoInput.GetComponent<AccountInfoInputAnimatorControl>().In();
        }
    }
}
