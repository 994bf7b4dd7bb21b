/*
 * Stores the chosen area number; an area node sets it and the submit button reads it as serverid.
 */
using UnityEngine;
using UnityEngine.UI;
public class DALMELIN_Login_NetAreaNowChoose : MonoBehaviour
{
    public Text NowChooseText;
    public int NowChooseNetWorkArea;
}
