/*
 * Fills an item card from the item database: weight, localized title and description, icon, and
 * count.
 */
using UnityEngine;
using UnityEngine.UI;
using SELSATIX.U3D.Utilities;

public class TP_ExpResItemCard : TPUI_BaseInfoCard
{
    public Text m_ItemNum;
    public Text m_Desc;

    public void InitData (string _Symbol , int _Count)
    {
        // Returns early on an empty symbol or an unknown item, leaving the card's fields
        // unchanged.
        if (string.IsNullOrEmpty(_Symbol))
        {
            return;
        }

        NItemData tmpData = NItemDataBase.GetItemData(_Symbol);
        if (tmpData == null)
        {
            return;
        }

        m_Symbol = _Symbol;
        m_Weight = tmpData.weight;
        m_Title = NLocalize.Text(tmpData.item_name);
        m_Icon = NAtlasManager.Atlas[tmpData.icon];
        m_ItemNum.text = _Count.ToString();
        m_Desc.text = NLocalize.Text(tmpData.item_desc);

    }

}
