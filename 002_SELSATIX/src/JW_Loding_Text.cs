/*
 * Shows one random loading tip, localized, in a UI text each time the object is enabled. It picks
 * a random index into the keys of the resource manager's tip dictionary and looks up that key's
 * localized string. It returns early when the text, the manager or its data is missing, or when
 * there are no tips.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;
public class JW_Loding_Text : MonoBehaviour
{
    public Text m_Loading_Text;
    // Use this for initialization
    void Start()
    {







    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        Show_Loding_Text();
    }
    /// <summary>
    /// 读取loadingtips的表格的text
    /// </summary>
    public void Show_Loding_Text()
    {
        //多语言读取text
        if (m_Loading_Text == null)
            return;
        if (NFrame.ResourceManager == null)
            return;
        if (NFrame.ResourceManager.IsReady==false)
            return;
        int length = NFrame.ResourceManager.LoadingTipsDic.Count;
        if (length == 0)
        {
            return;
        }
        int a = Random.Range(0, length);

        List<string> keyList = new List<string>();
        foreach(string s in NFrame.ResourceManager.LoadingTipsDic.Keys)
        {
            keyList.Add(s);
        }
        string loadwords = NLocalize.Text(keyList[a]);

        // A result equal to the key is treated as a missing translation, so the localizer's state
        // is logged and the text keeps its previous content instead of showing the raw key.
        if(loadwords == keyList[a])
        {
            if (NLocalize.m_Instance == null)
                print("NLocalize.m_Instance==null");
            else
                print("NLocalize.m_Instance.m_LgSetting.Count :" + NLocalize.m_Instance.m_LgSetting.Count);
            return;
        }
        m_Loading_Text.text = loadwords;
        keyList.Clear();
        keyList = null;
    }



}
