/*
 * One entry in the server-area list: a click copies its three labels and AreaNum onto the
 * LoginBack display, whose number the submit button sends as serverid, then shows the login area
 * and closes the list.
 */
using UnityEngine;
using UnityEngine.UI;
public class DALMELIN_Login_NetAreaNode : MonoBehaviour
{
    public Text NetAreaNodeText1;
    public Text NetAreaNodeText2;
    public Text NetAreaNodeText3;
    public GameObject NetWorkAreaNowChoose;
    public GameObject NetWorkArea;
    public GameObject LoginArea;
    public int AreaNum;

    void Start()
    {
        // The area list window is taken to be this node's fourth ancestor.
        NetWorkArea = transform.parent.parent.parent.parent.gameObject;
    }

    public void NetWorkAreaWindowClose()
    {
        if (!NetWorkAreaNowChoose)
        {
            // GameObject.Find only locates active objects, so these fallbacks need LoginBack and
            // LoginArea to be active.
            NetWorkAreaNowChoose = GameObject.Find("LoginBack");
        }
        if (!NetWorkArea)
        {
            NetWorkArea = transform.parent.parent.parent.parent.gameObject;
        }
        if (!LoginArea)
        {
            LoginArea = GameObject.Find("LoginArea");
        }

        string str1 = NetAreaNodeText1.text;
        string str2 = NetAreaNodeText2.text;
        string str3 = NetAreaNodeText3.text;
        LoginArea.SetActive(true);
        // GetComponentsInChildren returns Texts in hierarchy order, so LoginBack needs at least
        // three, and their order decides which label gets which string.
        Text[] AreaTexts = NetWorkAreaNowChoose.GetComponentsInChildren<Text>();
        NetWorkAreaNowChoose.GetComponent<DALMELIN_Login_NetAreaNowChoose>().NowChooseNetWorkArea = AreaNum;
        AreaTexts[0].text = str1;
        AreaTexts[1].text = str2;
        AreaTexts[2].text = str3;
        NetWorkArea.SetActive(false);
    }

}
