/*
 * Keeps one card in the expedition bag for a hero type, showing its localized name and how many of
 * that hero are in the team. AddItem adds one of the hero and a click removes one. Each change
 * updates the team count in TP_HeroManager, saves, refreshes this card and the matching
 * HeroGridItem card in the parent window's hero list, and asks that window to recount through
 * UpdateHeroNum. A card whose count reaches zero destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SELSATIX.U3D.Frame;

public class BagHeroGridItem : GridItem, IPointerClickHandler
{
	/// <summary>
	/// The card for the same symbol in the hero list; it stays null until it is found or created in
	/// FromBagToHero.
	/// </summary>
	private HeroGridItem heroGridItem;
	private Text Text_Name;
	private Text Text_Num;
	ExpeditionBagList Owner;
    private GameObject m_LinkSkillSign;

	protected override void Awake()
	{
        base.Awake();

        Text_Name = transform.Find("Text_Name").GetComponent<Text>();
		Text_Num = transform.Find("Text_Num").GetComponent<Text>();

		// Owner is resolved here, so InitData, which reads Owner.Owner.m_HeroList, depends on
		// Awake having run first.
		Owner = transform.GetComponentInParent<ExpeditionBagList>();

        m_LinkSkillSign = transform.Find("Icon").gameObject;

		Text_Num.text = "0";
    }
	
	public void InitData(string symbol)
	{
		heroGridItem = GetLinkHeroGridItem(symbol);

		m_Symbol = symbol;

		if(NResourceManager.Instance.HeroStaticDic.ContainsKey(m_Symbol))
		{
			string name = NResourceManager.Instance.HeroStaticDic[m_Symbol].hero_name;
			Text_Name.text = SELSATIX.U3D.Utilities.NLocalize.Text(name);

			// m_Weight is the sort key used by ExpeditionBagList.SortList; an unknown symbol keeps
			// its previous weight and name text.
			m_Weight = NResourceManager.Instance.HeroStaticDic[m_Symbol].weight;
        }
		else{
			Debug.LogWarning("hero_symbol: " + m_Symbol + " not exists in table HeroInfo.");
		}
    }

	public void LoadItem()
	{
		int num = TP_HeroManager.GetHeroCountInTeam(m_Symbol);

		Text_Num.text = num.ToString();
	}
	
	public void AddItem()
	{
        TP_HeroManager.AddHeroInTeam(m_Symbol, 1);

		NSavingManager.Instance.Save();

        UpdateHeroCnt();
    }
	
	/// <summary>
	/// 点击减少数目.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerClick(PointerEventData eventData)
	{
		// Destroy takes effect at the end of the frame, so UpdateHeroCnt still runs on a card that
		// RemoveItem has just destroyed.
		RemoveItem();
        UpdateHeroCnt();
    }

    void RemoveItem()
	{
		int num = TP_HeroManager.GetHeroCountInTeam(m_Symbol);

		if(num > 0)
		{
            TP_HeroManager.SubHeroInTeam(m_Symbol, 1);

			NSavingManager.Instance.Save();

			// The count is read again after the decrement so the zero test below sees the new
			// value; for example a count of 1 becomes 0 and the card is destroyed.
			num = TP_HeroManager.GetHeroCountInTeam(m_Symbol);
			FromBagToHero();
		}

		if(num <= 0)
		{
			Destroy(this.gameObject);
		}
		else
		{
			Text_Num.text = num.ToString();
		}
    }

	HeroGridItem GetLinkHeroGridItem(string symbol)
	{
		HeroGridItem[] heros = Owner.Owner.m_HeroList.Children;

		foreach(var hero in heros)
		{
			if(hero.m_Symbol.Equals(symbol))
				return hero;
		}

		return null;
	}

	void UpdateHeroCnt()
	{
        UpDataHeroNumber();

		var num = TP_HeroManager.GetHeroCountInTeam(m_Symbol);
		this.Text_Num.text = num.ToString();

        // The link skill sign is shown only when the hero's linkskill holds a ';' and the team has
        // three or more of that hero; a count of 2 leaves it hidden.
        if (m_LinkSkillSign != null)
        {
            m_LinkSkillSign.SetActive(false);
            NHeroData _Data = null;
            if (NResourceManager.Instance.HeroStaticDic.TryGetValue(m_Symbol, out _Data))
            {
                if (!string.IsNullOrEmpty(_Data.linkskill))
                {
                    if (_Data.linkskill.Contains(";"))
                    {
                        if (num >= 3)
                        {
                            m_LinkSkillSign.SetActive(true);
                        }
                    }
                }
            }
        }
    }

	public void UpDataHeroNumber()
	{
		Owner.Owner.SendMessage("UpdateHeroNum", SendMessageOptions.DontRequireReceiver);
	}
	
	void FromBagToHero()
	{
		// While the hero list is hidden, nothing there is updated and heroGridItem stays as it
		// was.
		if(!Owner.Owner.m_HeroList.gameObject.activeSelf)
			return;

		if(heroGridItem == null)
		{
			heroGridItem = Owner.Owner.m_HeroList.AddItem(this.m_Symbol);
		}
		
		if(!heroGridItem.gameObject.activeInHierarchy)
		{
			heroGridItem.gameObject.SetActive(true);
		}

		heroGridItem.RefreshCnt();

		Owner.Owner.SendMessage("UpdateHeroNum", SendMessageOptions.DontRequireReceiver);
    }
}
