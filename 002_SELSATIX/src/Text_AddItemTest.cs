/*
 * Each frame, pressing m_TestKey adds m_Count of m_ItemSymbol to the current role's warehouse
 * through AddSaveData.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class Text_AddItemTest : MonoBehaviour 
{
	public string m_ItemSymbol;
	public int m_Count;
	public KeyCode m_TestKey;
	void Update () 
	{
		if(Input.GetKeyDown(m_TestKey))
		{
			NFrame.Account.Role.AddSaveData(m_ItemSymbol,m_Count);
		}
	}
}
