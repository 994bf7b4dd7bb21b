/*
 * Logs and hides the account input panel by deactivating it.
 */
using UnityEngine;

public class DALMELIN_Login_RegistButton : MonoBehaviour {

    public GameObject AccountInfoInput;

    public void Regist()
    {
        Debug.Log("DALMELIN_Login_RegistButton");
        AccountInfoInput.SetActive(false);
    }

}
