/*
 * Builds and orders the bag list of the expedition window, which holds BagHeroGridItem and
 * BagResGridItem cards cloned from one prefab. LoadItem and LoadResItem make a card for each hero
 * or item saved in the role's expedition packet. FromHeroToBag and FromResToBag move one entry
 * into the bag. Every path ends in SortList, which puts resources first and heavier entries
 * earlier. Cards are found again by scanning child components, not through a stored index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExpeditionBagList : MonoBehaviour
{
	public NIGridLayoutManager m_GridLayout;

	TPWin_Expedition _Owner;

	GameObject m_CardPrefab;

	public TPWin_Expedition Owner
	{
		get
		{
			if (_Owner == null)
			{
				// Searches the whole scene, so when there are several TPWin_Expedition objects the
				// one returned is whichever Unity finds first.
				_Owner = GameObject.FindObjectOfType<TPWin_Expedition>();
			}
			return _Owner;
		}
	}

	GameObject CardPrefab
	{
		get{
			if(m_CardPrefab == null)
			{
                // Loaded once and reused for hero and resource cards alike; the card component
                // added after cloning decides which kind a card is.
                m_CardPrefab = Resources.Load("Prefabs/UI_EX/Win_BagTokenModule") as GameObject;
           }

			return m_CardPrefab;
        }
    }

	void Awake()
	{
		if(m_GridLayout == null)
		{
			m_GridLayout = GetComponentInChildren<NIGridLayoutManager>();
		}
    }
    
    public IEnumerator LoadItem()
    {
        if (SELSATIX.U3D.Frame.NFrame.Account != null && SELSATIX.U3D.Frame.NFrame.Account.Role != null)
        {
            var bagDict = SELSATIX.U3D.Frame.NFrame.Account.Role.RoleExpeditionTeamPacket.TakeHero;

            int loadNum = 0;
            foreach (var element in bagDict)
            {
                var gridItem = GetItem(element.Key);
                if (gridItem == null)
                {
                    gridItem = CreateHeroItem(element.Key);
                }

                gridItem.LoadItem();
                loadNum = loadNum + 1;
                // Yields after every tenth card so a large packet is spread over several frames;
                // 25 heroes pause twice, at 10 and 20.
                if (loadNum % 10 == 0)
                {
                    yield return 0;
                }
            }
        }
        SortList();
    }
	
	BagHeroGridItem CreateHeroItem(string symbol)
	{
        Object cardPrefab = CardPrefab;
		GameObject cloneCard = (GameObject)Instantiate(cardPrefab);
		if(m_GridLayout == null)
		{
			m_GridLayout = transform.GetComponentInChildren<NIGridLayoutManager>();
		}
		
		m_GridLayout.AddLayoutElement(cloneCard.transform);

		BagHeroGridItem gridItem = cloneCard.AddComponent<BagHeroGridItem>();

		gridItem.InitData(symbol);

		return gridItem;
    }

	public void FromHeroToBag(string _Symbol)
	{
        // A full team stops the move before any card is created or any count is changed.
        if (TP_HeroManager.IsTeamFull())
        {
            SELSATIX.U3D.Frame.NFrame.AddMessage(11761, "ddd", "NO_ALL", 0, 0);
            return;
        }

        BagHeroGridItem _Item = GetItem(_Symbol);

		if (_Item == null)
		{
			_Item = CreateHeroItem(_Symbol);
        }
		
        _Item.AddItem();

        SortList();
	}

	BagHeroGridItem GetItem(string hero_symbol)
	{
		// Only active children are returned here, so a card on an inactive object is not found and
		// another card would be created for the same symbol.
		BagHeroGridItem[] items = this.GetComponentsInChildren<BagHeroGridItem>();
		
		foreach(var item in items)
		{
			if(item.m_Symbol.Equals(hero_symbol))
				return item;
		}
		
		return null;
	}


	public IEnumerator LoadResItem()
	{
        if (SELSATIX.U3D.Frame.NFrame.Account != null && SELSATIX.U3D.Frame.NFrame.Account.Role != null)
        {
            var bagDict = SELSATIX.U3D.Frame.NFrame.Account.Role.RoleExpeditionTeamPacket.m_Items;

            int loadNum = 0;
            foreach (var element in bagDict)
            {
                var gridItem = GetBagResItem(element.Key);

                if (gridItem == null)
                {
                    gridItem = CreateBagResItem(element.Key);
                }
                gridItem.LoadItem();

                loadNum = loadNum + 1;
                if (loadNum % 10 == 0)
                {
                    yield return 0;
                }
            }
        }
        SortList();
	}
	
	public void FromResToBag(string symbol)
	{
		FromResToBag(symbol, 1);
    }
	
	public void FromResToBag(string symbol, int count)
	{
		BagResGridItem _Item = GetBagResItem(symbol);
		
		if (_Item == null)
		{
			_Item = CreateBagResItem(symbol);
        }
		
        _Item.AddItem(count);

        SortList();
    }
	
	BagResGridItem CreateBagResItem(string symbol)
	{
        Object cardPrefab = CardPrefab;
		GameObject cloneCard = (GameObject)Instantiate(cardPrefab);
		// When no layout is set, falls back to searching the children for one; if none exists, the
		// clone is not added to any layout.
		if(m_GridLayout != null)
		{
			m_GridLayout.AddLayoutElement(cloneCard.transform);
		}
		else
		{
			Debug.Log("GridlayoutISnull");
			m_GridLayout = GetComponentInChildren<NIGridLayoutManager>();
			if(m_GridLayout != null)
			{
				m_GridLayout.AddLayoutElement(cloneCard.transform);
			}	
		}
		
		BagResGridItem gridItem = cloneCard.AddComponent<BagResGridItem>();
		
		gridItem.InitData(symbol, this);
		
		return gridItem;
	}
	
	BagResGridItem GetBagResItem(string hero_symbol)
	{
		BagResGridItem[] items = this.GetComponentsInChildren<BagResGridItem>();
		
		foreach(var item in items)
		{
			if(item.m_Symbol.Equals(hero_symbol))
				return item;
		}
		
		return null;
	}
	
	public void RemoveAll()
	{
	}

    // 卡牌 群排序
    void SortList()
    {
        var lst = new List<GridItem>(this.GetComponentsInChildren<GridItem>());

        // Resource cards sort before hero cards whatever their weight, and within each kind a
        // higher m_Weight comes first. For example, a resource of weight 5 comes before a hero of
        // weight 9. Null entries sort to the front.
        lst.Sort((x, y) =>
        {
            if (x != null && y != null)
            {
                var a = x is BagResGridItem ? 1 : 0;
                var b = y is BagResGridItem ? 1 : 0;

                if (a != b)
                    return a > b ? -1 : 1;

                return (x.m_Weight > y.m_Weight ? -1 : 1);
            }
            else if (x == null && y != null)
            {
                return -1;
            }
            else if (x != null && y == null)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });

        // Moving each card to the last sibling in sorted order makes the hierarchy, and so the
        // layout, follow the list.
        foreach (var c in lst)
        {
            c.transform.SetAsLastSibling();
        }
    }
}
