/*
 * Pays out a gold reward limited by a cooldown. Do refuses until m_ColdTime real seconds have
 * passed since the last payout. It then adds the role's IPT_TAX value under m_GoldSymbol, or the
 * previous amount (1 at first) when that property is missing. CDPercent supplies the manual
 * cooldown for ICompontCDViewer.
 */
using UnityEngine;
using SELSATIX.U3D.Frame; 

public class TPMain_Alchemy : MonoBehaviour , ICompontCDViewer
{
	public string m_GoldSymbol = "gold";
	private int m_GoldNumber = 1; 
	public float m_ColdTime = 1.0f;

	private NRole m_RoleBag;
	private float m_LastTime;

	public void Init()
	{
		m_RoleBag = NFrame.Account.Role;
		m_LastTime = 0.0f;
	} 

	public bool Do()
	{
		if(Time.realtimeSinceStartup - m_LastTime < m_ColdTime)
			return false;

		// The timestamp is set before the role check, so a call with no role still starts the
		// cooldown.
		m_LastTime = Time.realtimeSinceStartup;

		if(m_RoleBag != null)
		{
			var p = m_RoleBag.GetProperty(NRole.RolePropTpye.IPT_TAX);
			if(p != null)
				m_GoldNumber = p.Value;
			m_RoleBag.AddSaveData(m_GoldSymbol , m_GoldNumber);
			TipBox.ShowGetItemMSG(m_GoldSymbol , m_GoldNumber);
		}

		NGameDataCollector.AddLog("DO_TAX_OK" , string.Empty , m_GoldNumber);

		return true;
	}

	public float CDPercent()
	{
		return Mathf.Max(0.0f , 1.0f - (Time.realtimeSinceStartup - m_LastTime) / m_ColdTime);
	}

	#region ICompontCDViewer implementation

	public float GetManaualCD()
	{
		return CDPercent();
	}

	public float GetAutoCD()
	{
		return 0.0f; 
	}

	public float GetCDViaID(int _ID)
	{
		return 0.0f;
	}
	#endregion
}
