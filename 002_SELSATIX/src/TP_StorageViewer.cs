/*
 * Builds the table of the items the current role holds, for display. UpdateList takes the role
 * again at each call and fills the symbol list from the item database when that list is empty. It
 * then rebuilds m_ShowItemList with only the symbols whose saved count is above zero, skipping
 * empty symbols.
 */
using UnityEngine;
using System.Collections.Generic;

public class TP_StorageViewer : MonoBehaviour
{
    public NRole m_Storage;
    public Dictionary<string, int> m_ShowItemList;
    public List<string> m_AllShowItems;

    public void UpdateList()
    {
        m_Storage = SELSATIX.U3D.Frame.NFrame.Account.Role;
        if (m_Storage == null)
            return;

        if (m_AllShowItems == null || m_AllShowItems.Count < 1)
        {
            if(m_AllShowItems == null)
                m_AllShowItems = new List<string>();
            m_AllShowItems.AddRange(NItemDataBase.Instance.GetAllItemSymbol());
        }

        if (m_ShowItemList == null)
            m_ShowItemList = new Dictionary<string, int>();

        m_ShowItemList.Clear();
        foreach (var _Item in m_AllShowItems)
        {
            if (string.IsNullOrEmpty(_Item))
                continue;
            int _ItemNumber = m_Storage.CheckDataInSave(_Item);
            if (_ItemNumber > 0)
                m_ShowItemList.Add(_Item, _ItemNumber);
        }
    }
    
}
