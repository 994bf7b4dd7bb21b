/*
 * On Start, binds the inherited cooldown viewer to the main-city alchemy or production module
 * chosen by m_Type; without a root instance no viewer is set, and the base FixedUpdate stays idle.
 */
using UnityEngine;
using ObteTia;

public class TP_MainModuralCDSpViser :  TP_CloderButtonSPViser 
{
    public enum ModuralType
    {
        ResProducion,
        Alchemy,
    }
    public ModuralType m_Type;

	// Use this for initialization
	void Start () 
	{
		switch (m_Type) 
		{
		case ModuralType.Alchemy:
			if (TPMainCityModural_Root.Instance != null)
			{
				SetCDViewer(TPMainCityModural_Root.Instance.m_Alchemy);
			}
			break;
		case ModuralType.ResProducion:
			if (TPMainCityModural_Root.Instance != null)
			{
				SetCDViewer(TPMainCityModural_Root.Instance.m_Production);
			}
			break;
		default:
			break;
		}
	}
}
