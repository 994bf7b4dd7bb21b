/*
 * Shows one reward entry. When the item database returns a non-empty name for the symbol, the
 * name, count and icon come from it. Otherwise the symbol is looked up in HeroStaticDic and the
 * hero's localized name and icon are used.
 */
using UnityEngine;
using UnityEngine.UI;

public class JW_Recomend_Item : MonoBehaviour {

	public Text text_Title;
	public Text text_Number;
	public Image image_Icon;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Set_Data(FmlItem State)
	{
		string NName = NItemDataBase.GetItemName (State.m_Symbol);

		if (NName != string.Empty) {
			text_Title.text = NItemDataBase.GetItemName (State.m_Symbol);
			text_Number.text = "x " + State.m_Number+"";
			
			Sprite icon = NAtlasManager.Atlas [NItemDataBase.GetItemIcon (State.m_Symbol)];
			// A null sprite from the atlas leaves the previous icon in place.
			if (icon != null) {
				image_Icon.sprite = icon;
			}
		}else{

			NHeroData heros = NResourceManager.Instance.HeroStaticDic[State.m_Symbol];

			string name = heros.hero_name;
			
			text_Title.text = SELSATIX.U3D.Utilities.NLocalize.Text (name);
			text_Number.text = "x " + State.m_Number+"";
			
			string icon = heros.icon;
			image_Icon.sprite = NAtlasManager.Atlas [icon];
		}
	}
}
