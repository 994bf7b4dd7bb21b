/*
 * Switches a sub-panel of the expedition window on or off: the panel records its own object name
 * when enabled, and OnOpenWindow shows it only when the requested name matches.
 */
using UnityEngine;

public class ExpeditionSubWin : MonoBehaviour
{
    TPWin_Expedition _owner = null;

    public string m_UIName;

    public TPWin_Expedition Owner
    {
        get
        {
            if (_owner == null)
            {
                _owner = GetComponentInParent<TPWin_Expedition>();
            }
            return _owner;
        }
    }

    public void OnEnable()
    {
        m_UIName = this.gameObject.name;
    }

    public void OnOpenWindow(string _Name)
    {
        if (m_UIName == _Name)
        {
            this.gameObject.SetActive(true); 
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
}
