/*
 * Warehouse grid cell for one item symbol. It shows the item's name and remaining count, hides
 * itself when none is left, and reports clicks to its parent warehouse window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WarehouseGridItem : GridItem, IPointerClickHandler {

    private Text Text_Count;
    private Text Text_Name;
    public bool IsChanged = false;

    public GarrisionSubWin_Warehouse m_ParentWin;

    void Awake () {
        base.Awake();
        // Expects child objects named Text_Count and Text_Name.
        Text_Count = transform.Find("Text_Count").GetComponent<Text>();
        Text_Name = transform.Find("Text_Name").GetComponent<Text>();
    }
	

	public void Refresh(string symbol)
    {
        m_Symbol = symbol;
        int tmpCount = SELSATIX.U3D.Frame.NFrame.Account.Role.GetSurplusData(symbol);
        // Example: a remaining count of 4 shows the name with 4. A count of 0 or less hides the
        // cell, which then receives no clicks.
        if (tmpCount > 0)
        {
            Text_Name.text = NItemDataBase.GetItemName(symbol);
            Text_Count.text = tmpCount.ToString();

            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_ParentWin != null)
        {
            m_ParentWin.OnClickItem(m_Symbol);
        }
    }
}
