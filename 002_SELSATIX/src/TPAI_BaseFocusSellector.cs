/*
 * Base for picker components that turn a TPAI_FocusSetting into a TPAI_Focus. Each picker finds
 * the TPAI_FocusControlor on its parent in Awake. The controller registers pickers under Id and
 * calls GetFocus from SelectFocus. Subclasses overwrite m_Sellector in Awake and fill in the point
 * of the copy made here.
 */
using UnityEngine;

public abstract class TPAI_BaseFocusSellector : MonoBehaviour
{


    public TPAI_Focus.FocusSellector m_Sellector = TPAI_Focus.FocusSellector.None;
    public TPAI_Focus.FocusType m_Type = TPAI_Focus.FocusType.None;
    protected TPAI_FocusControlor m_Controler;
    public virtual void Awake()
    {
        if (transform.parent != null)
            m_Controler = transform.parent.GetComponent<TPAI_FocusControlor>();

    }

    public virtual TPAI_Focus GetFocus(TPAI_FocusSetting _Setting)
    {
        // Without a controller no focus is produced, and subclasses rely on this null to skip
        // their own work.
        if (m_Controler == null)
            return null;
        // The new focus copies the setting's fields and keeps a zero centre until a subclass sets
        // one.
        TPAI_Focus _Focus = new TPAI_Focus();
        _Focus.m_Sellector = _Setting.m_Sellector;
        _Focus.m_Type = _Setting.m_Type;
        _Focus.m_Param1 = _Setting.m_Param1;
        _Focus.m_Param2 = _Setting.m_Param2;
        _Focus.m_ShowDuration = _Setting.m_ShowDuration;

        return _Focus;
    }


    /// <summary>
    /// Dictionary key: picker times 1000 plus type, for example RandomPoint with type Z gives
    /// 1000 * 1000 + 2.
    /// </summary>
    public int Id
    {
        get
        {
            return (int)m_Sellector * 1000 + (int)m_Type;
        }
    }
}
