/*
 * Binds a boss unit to its status window. Init reads the unit's attribute data and sets the
 * layered bar's layer count from LifeBarNum. Each FixedUpdate then pushes the life percent to the
 * bar and destroys the owning window once the percent reaches zero. Nothing updates until Init has
 * supplied a unit.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPI_SingleBattleBossMessageControl : MonoBehaviour 
{
	public TPI_SingleBattleBossSpeakerControl SpeakerControl;
	public TPI_MulitLayerBar m_MulitLayerBar;
	protected NUnit BossUnit;
	public UnityEngine.UI.Image BossHeadIcon;

    protected TPAttributeData BossLife;

	public TPIWindow currentWindow;
	protected void Awake()
	{
		if(SpeakerControl ==null)
		{
			// When none is assigned, the first speaker control among the children is used,
			// including inactive ones.
			TPI_SingleBattleBossSpeakerControl[] Speakers = GetComponentsInChildren<TPI_SingleBattleBossSpeakerControl>(true);
			if(Speakers !=null && Speakers.Length >=1)
			{
				SpeakerControl = Speakers[0];
			}
		}
	}


	public void Init(NUnit _BossUnit,TPIWindow _Win)
	{
		BossUnit = _BossUnit;
		BossLife = BossUnit.Attribute;
		if(m_MulitLayerBar != null)
		{
			m_MulitLayerBar.SetLayerCount(BossLife.LifeBarNum);
		}
		currentWindow = _Win;
	}

	void FixedUpdate()
	{
		if(BossUnit == null)
		{
			return;
		}
		
		if(m_MulitLayerBar !=null)
		{
			m_MulitLayerBar.SetValue(BossLife.Percent);
		}
		if(BossLife.Percent <= 0f)
		{
			Destroy(currentWindow.gameObject);
		}
	}
}
