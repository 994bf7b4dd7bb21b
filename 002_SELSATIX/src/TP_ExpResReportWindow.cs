/*
 * Report window that lists the role's returned items. A negative m_BackType closes it back to
 * "MainCity". Otherwise the description at index m_BackType is shown and one card is created per
 * entry in m_BackItemInfoCash. The cards are kept in descending weight order both in a list and as
 * child order under m_ItemRoot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

public class TP_ExpResReportWindow : MonoBehaviour
{
    public string[] m_ResDescSetting;
    public Text m_ResDesc;
    public TestUIManager UIManager;
    public Transform m_ItemRoot;
    public TP_ExpResItemCard m_CardMod;

    protected void Show()
    {
        int tmpType = NFrame.Account.Role.m_BackType;
        if (tmpType < 0)
        {
            CloseWindow();
            return;
        }

        // The text is left unchanged when m_BackType is past the end of m_ResDescSetting.
        if (m_ResDesc != null && m_ResDescSetting.Length > tmpType)
        {
            m_ResDesc.text = NLocalize.Text(m_ResDescSetting[tmpType]);
        }

        if (NFrame.Account.Role.m_BackItemInfoCash != null 
            && m_CardMod != null 
            && m_ItemRoot != null)
        {
            List<TP_ExpResItemCard> tmpDescDict = new List<TP_ExpResItemCard>();
            foreach (KeyValuePair<string,int> item in NFrame.Account.Role.m_BackItemInfoCash)
            {
                TP_ExpResItemCard tmpToken = Instantiate(m_CardMod) as TP_ExpResItemCard;
                // SetParent appends the card as the last child, and the sorting below moves it up
                // when needed.
                tmpToken.transform.SetParent(m_ItemRoot);
                tmpToken.transform.localScale = Vector3.one;
                tmpToken.transform.localPosition = Vector3.zero;
                
                tmpToken.InitData(item.Key, item.Value);

                if (tmpDescDict.Count < 1)
                {
                    tmpDescDict.Add(tmpToken);
                }
                else
                {
                    bool tmpFind = false;
                    for(int i = 0 , Num = tmpDescDict.Count ; i < Num ; ++i)
                    {
                        // Inserts before the first lighter card. For example, weights arriving as
                        // 5 then 8 give the order 8, 5, and equal weights keep arrival order.
                        if (tmpDescDict[i].m_Weight < tmpToken.m_Weight)
                        {
                            tmpDescDict.Insert(i,tmpToken);
                            tmpToken.transform.SetSiblingIndex(i);
                            tmpFind = true;
                            break;
                        }
                    }

                    if (!tmpFind)
                    {
                        tmpDescDict.Add(tmpToken);
                    }
                }
            }
        }
    }

    public void CloseWindow()
    {
        UIManager.OpenWindow("MainCity");
        this.gameObject.SetActive(false);
    }
}
