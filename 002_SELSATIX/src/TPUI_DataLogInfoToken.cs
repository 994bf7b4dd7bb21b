/*
 * Shows a string on an optional UI Text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPUI_DataLogInfoToken : MonoBehaviour 
{
	public Text m_Info;

	public void SetInfo(string _Info)
	{
		if(m_Info != null)
		{
			m_Info.text = _Info;
		}
	}
}
