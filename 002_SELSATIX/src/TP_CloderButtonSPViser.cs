/*
 * Each FixedUpdate, once a viewer has been set, copies either its manual or its auto cooldown into
 * the button's mask percent; m_CheckManaualCD picks which one.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class TP_CloderButtonSPViser : MonoBehaviour 
{
	protected ICompontCDViewer m_Viewer;
    public TPI_CloderButton m_Button;
    public bool             m_CheckManaualCD = true;

	public void SetCDViewer(ICompontCDViewer _Viewer)
	{
		m_Viewer = _Viewer ;
	}

	public void FixedUpdate () 
	{
		if (m_Viewer != null)
		{
            if(m_CheckManaualCD)
            {
                m_Button.SetMaskPercent(m_Viewer.GetManaualCD());
            }
            else
            {
                m_Button.SetMaskPercent(m_Viewer.GetAutoCD());
            }
		}
	}
}
