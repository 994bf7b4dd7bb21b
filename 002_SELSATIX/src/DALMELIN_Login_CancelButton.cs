/*
 * Plays the account panel's Out animation only while the shared NowStateIsIn flag says the panel
 * is shown; otherwise it only logs.
 */
using UnityEngine;

public class DALMELIN_Login_CancelButton : MonoBehaviour
{
    public GameObject AccountInfoInput;

    public void Cancel()
    {
        Debug.Log("DALMELIN_Login_CancelButton");
        if (AccountInfoInputAnimatorControl.NowStateIsIn)
        {
            AccountInfoInput.GetComponent<AccountInfoInputAnimatorControl>().Out();
        }
    }
}
