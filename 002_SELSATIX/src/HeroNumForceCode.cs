/*
 * Rebuilds a grid of hero entries each time the object is enabled, one entry per key in
 * BattleGroundLogic.PVPHeroSymbolCountDic. Old children are detached and destroyed first. Each
 * clone then gets a team list number taken from its grandparent's name, the index of the matching
 * hero in HerosInfoList, its atlas icon and count text, and the HeroListControll found three
 * levels up. Finally the HeroList on this object refreshes every entry, and LayoutRectSizeControll
 * resizes the container.
 */
using UnityEngine;
using UnityEngine.UI;
public class HeroNumForceCode : MonoBehaviour {

    public Sprite spriteUI;
    public GameObject heroLabObject;


	void Awake () {
	
	}
	
	void OnEnable () {

        // The loop runs backwards because each SetParent(null) removes a child and shifts the
        // later indices. Detaching at once, instead of waiting for the deferred Destroy, keeps the
        // old entries out of childCount for the resize at the end.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Transform oldLab = transform.GetChild(i);
            oldLab.SetParent(null);
            GameObject.Destroy(oldLab.gameObject);
        }
        foreach (var keyValue in BattleGroundLogic.PVPHeroSymbolCountDic)
        {
            GameObject newLab = Instantiate(heroLabObject, transform.position, Quaternion.identity) as GameObject;
            newLab.transform.SetParent(transform);
            newLab.GetComponent<RectTransform>().localScale = Vector3.one;
            HeroChooseButton heroChooseButton = newLab.GetComponent<HeroChooseButton>();

            // The three branches differ only in the list number 1, 2 or 3. With a grandparent of
            // any other name the clone stays in the grid unconfigured.
            if (transform.parent.parent.gameObject.name == "SelectSubWindow1")
            {
                newLab.GetComponent<HeroChooseButton>().ListNum = 1;

                int i = 0;
                // A linear search for the hero whose symbol equals the dictionary key; when none
                // matches, i ends equal to Count.
                for ( i = 0; i < BattleGroundLogic.HerosInfoList.Count; i++)
                {
                    if(keyValue.Key == BattleGroundLogic.HerosInfoList[i].HeroSymbol)
                    {
                        break;
                    }
                }
                if(i < BattleGroundLogic.HerosInfoList.Count)
                {
                    // heroNum receives the position in HerosInfoList, not a separate ID.
                    heroChooseButton.heroNum = i;

                    string iconName = BattleGroundLogic.GetHeroIcon(i);
                    newLab.transform.FindChild("HeroIcon").GetComponent<Image>().sprite = NAtlasManager.Atlas[iconName];
                    newLab.GetComponent<textHeroNum>().HeroInfoInit();
                    // The controller is looked up on the great-grandparent, so this object must
                    // sit exactly three levels below it.
                    heroChooseButton.heroList = transform.parent.parent.parent.GetComponent<HeroListControll>();

                }
                else
                {
                    // An unmatched key only logs, and the clone keeps its default heroNum and
                    // icon.
                    Debug.Log("Error");
                }
            }
            else if (transform.parent.parent.gameObject.name == "SelectSubWindow2")
            {
                newLab.GetComponent<HeroChooseButton>().ListNum = 2;
                int i = 0;
                for (i = 0; i < BattleGroundLogic.HerosInfoList.Count; i++)
                {
                    if (keyValue.Key == BattleGroundLogic.HerosInfoList[i].HeroSymbol)
                    {
                        break;
                    }
                }
                if (i < BattleGroundLogic.HerosInfoList.Count)
                {
                    heroChooseButton.heroNum = i;
                    string iconName = BattleGroundLogic.GetHeroIcon(i);
                    newLab.transform.FindChild("HeroIcon").GetComponent<Image>().sprite = NAtlasManager.Atlas[iconName];
                    newLab.GetComponent<textHeroNum>().HeroInfoInit();
                    heroChooseButton.heroList = transform.parent.parent.parent.GetComponent<HeroListControll>();
                }
                else
                {
                    Debug.Log("Error");
                }
            }
            else if (transform.parent.parent.gameObject.name == "SelectSubWindow3")
            {
                newLab.GetComponent<HeroChooseButton>().ListNum = 3;
                int i = 0;
                for ( i = 0; i < BattleGroundLogic.HerosInfoList.Count; i++)
                {
                    if (keyValue.Key == BattleGroundLogic.HerosInfoList[i].HeroSymbol)
                    {
                        break;
                    }
                }
                if (i < BattleGroundLogic.HerosInfoList.Count)
                {
                    heroChooseButton.heroNum = i;
                    string iconName = BattleGroundLogic.GetHeroIcon(i);
                    newLab.transform.FindChild("HeroIcon").GetComponent<Image>().sprite = NAtlasManager.Atlas[iconName];
                    newLab.GetComponent<textHeroNum>().HeroInfoInit();
                    heroChooseButton.heroList = transform.parent.parent.parent.GetComponent<HeroListControll>();
                }
                else
                {
                    Debug.Log("Error");
                }
            }
        }
        // Both refreshes run after the loop, so they see all the new entries at once.
        GetComponent<HeroList>().UpdateAll();
        GetComponent<LayoutRectSizeControll>().UpdateRectSize();
	}
	

	void Start () {
	
	}
	
	
	void Update () {
	
	}
}
