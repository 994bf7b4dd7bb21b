/*
 * Base for the garrison tab panels: each tab records its GameObject name when enabled, and
 * OnOpenWindow shows and initialises only the tab whose recorded name matches, hiding the rest.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class GarrisionSubWin : NMessageObject
{
    //面板的类别 对应gamobject 他的名字
    public string m_UIName;

    private TPWin_Garrision _owner;

    /// <summary>
    /// The parent window is found once and cached; while no parent has one, every call searches
    /// again.
    /// </summary>
    public TPWin_Garrision Owner
    {
        get
        {
            if (_owner == null)
            {
                // So, there is none yet... Let's get one and store it!
                _owner = GetComponentInParent<TPWin_Garrision>();
            }
            return _owner;
        }
    }

    private void OnEnable()
    {
        m_UIName = gameObject.name;
    }


    public void OnOpenWindow(string _Name)
    {
        if (m_UIName == _Name)
        {
            gameObject.SetActive(true);
            Init(null);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    protected virtual void Init(object _Data)
    {

    }

}
