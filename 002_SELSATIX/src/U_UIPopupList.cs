/*
 * Dropdown built on Selectable: a press toggles a generated list below the control, with one text
 * row per Opthions entry. Each row's U_UIPopupSelectItem reports a choice through OnValueChanged.
 * OnEnable caches components and shows the first entry as the default. The list object exists only
 * while open, so a null CurrentDownListNode means the list is closed. DownListIsFouces, set by the
 * rows, stops a deselect from closing the list while the pointer is over a row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;


[RequireComponent(typeof(Image))]
[AddComponentMenu("UI/PopupList")]
public class U_UIPopupList : Selectable
{
	public enum PositionType
	{
		Above = 1,
		Below = 2
	}
	/// <summary>
	/// Each entry is plain text or "[r,g,b,a]text", for example "[1.0,0.0,0.0,1.0]Red".
	/// </summary>
	[SerializeField]
	private string[] Opthions;

	public Sprite BackGroudSprite;
	public Color BackGoundColor;

	public Sprite HeightLightSprite;
	public Color HeightLightColor;

	private string CurrentSelectItem;

	public PositionType Tpye;
	private int CurrentOpthionsIndex = -1;


	[SerializeField]
	private Text CurretShowItem;

	private RectTransform CurrentTrans;

	private Image CurrentImage;
	private Image HeightLightImage;

	private List<U_UIPopupSelectItem> ItemList;

	[SerializeField]
	private EventSystem m_EventSystem;

	private GameObject CurrentDownListNode;

	private bool IsCanDestory = false;

	public bool DownListIsFouces = false;

	public string SelectItem { get{return CurrentSelectItem;}}
	public int SelectItemIndex { get{return CurrentOpthionsIndex;}}
	public PopupListEvent OnStateChanged = new PopupListEvent();

	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		// Each press toggles the list: it is built when closed and destroyed when open.
		if(CurrentDownListNode == null)
			CreatShowList();
		else
		{
			ClosePopupList();
		}
	}

	public override void OnDeselect(BaseEventData eventData)
	{
		base.OnDeselect(eventData);
		// A deselect that happens while the pointer is over a row, as when that row is pressed,
		// keeps the list open.
		if(DownListIsFouces)
			return;
		ClosePopupList();
	}

	public void CreatShowList ()
	{
		// Nothing is built without a display Text, while a list is already open, or when there are
		// no options.
		if(CurretShowItem != null)
		{
			if(CurrentDownListNode != null)
				return;
			if(ItemList == null)
				ItemList = new List<U_UIPopupSelectItem>();
			int L_S = 0;
			if(Opthions != null && Opthions.Length > 0)
				L_S = Opthions.Length;
			else
				return;
			CurrentDownListNode = new GameObject("DownListNode");
			CurrentDownListNode.transform.SetParent(this.transform);
			Image BK_Image = CurrentDownListNode.AddComponent<Image>();
			BK_Image.sprite = BackGroudSprite;
			BK_Image.type = Image.Type.Sliced;
			BK_Image.color = BackGoundColor;
			// The background is one row high per option and has a bottom-left pivot and anchor. It
			// is shifted down by its own height so it hangs below the control: a 160x30 control
			// with 4 options gives 160x120 at y -120.
			BK_Image.rectTransform.sizeDelta = new Vector3(CurrentTrans.sizeDelta.x,CurrentTrans.sizeDelta.y*Opthions.Length);
			BK_Image.rectTransform.anchoredPosition = new Vector2(0f,-CurrentTrans.sizeDelta.y*Opthions.Length);
			BK_Image.rectTransform.localScale = Vector3.one;
			BK_Image.rectTransform.localRotation = Quaternion.identity;
			BK_Image.rectTransform.pivot = Vector2.zero;
			BK_Image.rectTransform.anchorMin = Vector2.zero;
			BK_Image.rectTransform.anchorMax = Vector2.zero;

			// A single row-sized plane, which U_UIPopupSelectItem moves over a row on pointer
			// enter.
			GameObject HL_PlaneObj = new GameObject("HeightLightPlane");
			HL_PlaneObj.transform.SetParent(CurrentDownListNode.transform);
			HeightLightImage = HL_PlaneObj.AddComponent<Image>();
			HeightLightImage.sprite = HeightLightSprite;
			HeightLightImage.type = Image.Type.Sliced;
			HeightLightImage.color = HeightLightColor;
			HeightLightImage.rectTransform.sizeDelta = new Vector3(CurrentTrans.sizeDelta.x,CurrentTrans.sizeDelta.y);
			HeightLightImage.rectTransform.anchoredPosition = Vector3.zero;
			HeightLightImage.rectTransform.localScale = Vector3.one;
			HeightLightImage.rectTransform.localRotation = Quaternion.identity;
			HeightLightImage.rectTransform.pivot = new Vector2(0.5f,1f);
			HeightLightImage.rectTransform.anchorMin = new Vector2(0.5f,1f);
			HeightLightImage.rectTransform.anchorMax = new Vector2(0.5f,1f);

			string[] ParseString = ParseOpthionsData(Opthions);
			Color[] ParseString_Color = ParseOpthionsColor(Opthions);

			Debug.Log("ListColor = " + ParseString_Color.Length);
			for(int i = 0;i < ParseString.Length;i++ )
			{
				GameObject ItemObj = new GameObject("Item_" + i);
				ItemObj.transform.SetParent(CurrentDownListNode.transform);
				Text ItemText = ItemObj.AddComponent<Text>();
				ItemText.text = ParseString[i];
				ItemText.color = ParseString_Color[i];
				ItemText.alignment = CurretShowItem.alignment;
				ItemText.font = CurretShowItem.font;
				ItemText.fontStyle = CurretShowItem.fontStyle;
				ItemText.fontSize = CurretShowItem.fontSize;

				ItemText.rectTransform.sizeDelta = new Vector3(CurrentTrans.sizeDelta.x,CurrentTrans.sizeDelta.y);
				// Rows stack down from the top edge: with 30-high rows, row 0 sits at 0 and row 2
				// at -60.
				ItemText.rectTransform.anchoredPosition = new Vector3(0f,CurrentTrans.sizeDelta.y*i *-1);
				ItemText.rectTransform.localScale = Vector3.one;
				ItemText.rectTransform.localRotation = Quaternion.identity;
				ItemText.rectTransform.pivot = new Vector2(0.5f,1f);
				ItemText.rectTransform.anchorMin = new Vector2(0.5f,1f);
				ItemText.rectTransform.anchorMax = new Vector2(0.5f,1f);

				// Each row gets its index, its Text, this list and the highlight, which its select
				// and hover handlers use.
				U_UIPopupSelectItem SelectItem = ItemObj.AddComponent<U_UIPopupSelectItem>();
				SelectItem.CurrentItemIndex = i;
				SelectItem.CurrenUseText = ItemText;
				SelectItem.m_PopupList = this;
				SelectItem.HeightLightPos = HeightLightImage.rectTransform;

				ItemList.Add(SelectItem);
			}
		}
	}

	private string[] ParseOpthionsData(string[] Opthion)
	{
		if(Opthion != null && Opthion.Length > 0)
		{
			string[] Result = new string[Opthion.Length];
			for(int i = 0;i < Opthion.Length;i++)
			{
				// One part means plain text, used whole. Two parts mean a colour prefix, and only
				// the text after ']' is kept: "[1,0,0,1]Red" gives "Red".
				string[] IData = Opthion[i].Split(']');
				if(IData.Length == 1)
					Result[i] = IData[0];
				else if(IData.Length == 2)
					Result[i] = IData[1];
			}
			return Result;
		}
		return null;
	}

	private Color[] ParseOpthionsColor(string[] Opthion)
	{
		if(Opthion != null && Opthion.Length > 0)
		{
			List<Color> R_data = new List<Color>();
			for(int i = 0;i < Opthion.Length;i++)
			{
				// Plain entries, and prefixes without exactly four values, give opaque white.
				// Otherwise "[1,0,0,1" loses its '[' and splits into the four components.
				string[] LR = Opthion[i].Split(']');
				if(LR.Length == 1)
				{
					Color L_Color = new Color(1f,1f,1f,1f);
					R_data.Add(L_Color);
				}
				else if(LR.Length == 2)
				{
					string CUR = LR[0].Replace("[",string.Empty);
					string[] LV = CUR.Split(',');
					if(LV.Length != 4)
					{
						Color L_Color = new Color(1f,1f,1f,1f);
						R_data.Add(L_Color);
					}
					else
					{
						// float.Parse throws on a component that is not a number, unlike the
						// TryParse used in OnEnable.
						Color L_Color = new Color(float.Parse(LV[0]),float.Parse(LV[1]),float.Parse(LV[2]),float.Parse(LV[3]));
						R_data.Add(L_Color);
					}
				}
			}
			return R_data.ToArray();
		}
		return null;
	}

	public void OnValueChanged(string Data,int Index)
	{
		// Listeners run before the fields below change, so SelectItem and SelectItemIndex still
		// hold the previous choice inside the callback.
		OnStateChanged.Invoke(Data);
		if(ItemList != null)
		{
			CurrentSelectItem = Data;
			CurrentOpthionsIndex = Index;
			CurretShowItem.text = Data;
			// The display takes the chosen row's parsed colour, read before ClosePopupList clears
			// ItemList.
			CurretShowItem.color = ItemList[Index].CurrenUseText.color;
		}
		ClosePopupList();
	}

	public void ClosePopupList()
	{
		if(CurrentDownListNode != null)
		{
			if(ItemList != null)
				ItemList.Clear();
			ItemList.Clear();
			HeightLightImage = null;
			// Destroy takes effect at the end of the frame, but nulling the node marks the list
			// closed at once, so the next press rebuilds it from Opthions.
			GameObject.Destroy(CurrentDownListNode);
			CurrentDownListNode = null;
			IsCanDestory = false;
		}
		
	}

	//UI enabled Action
	void OnEnable()
	{
		

		if(m_EventSystem == null)
		{
			m_EventSystem = FindObjectOfType<EventSystem>();
		}
		if(CurrentImage == null)
			CurrentImage = GetComponent<Image>();
		if(CurrentTrans == null)
			CurrentTrans = GetComponent<RectTransform>();
		// Without an assigned Text, the first child Text is used; if there is none, a centred Text
		// sized like the control is created.
		if(CurretShowItem == null)
		{
			CurretShowItem = GetComponentInChildren<Text>();
			if(CurretShowItem == null)
			{
				GameObject S = new GameObject("ItemShowItem");
				S.transform.SetParent(this.transform);
				S.transform.localPosition = Vector3.zero;
				S.transform.localRotation = Quaternion.identity;
				S.transform.localScale = Vector3.one;
				CurretShowItem = S.gameObject.AddComponent<Text>();
				CurretShowItem.alignment = TextAnchor.MiddleCenter;
				CurretShowItem.rectTransform.sizeDelta = new Vector2(CurrentTrans.sizeDelta.x,CurrentTrans.sizeDelta.y);
			}
		}
		// The first entry becomes the default only while nothing is selected, so re-enabling keeps
		// an earlier choice.
		if(Opthions != null && Opthions.Length > 0 && string.IsNullOrEmpty(CurrentSelectItem)
		   && !string.IsNullOrEmpty(Opthions[0]))
		{
			float R = 0f;
			float G = 0f;
			float B = 0f;
			float A = 0f;
			string[] LR = Opthions[0].Split(']');
			if(LR.Length == 2)
			{
				string CUR = LR[0].Replace("[",string.Empty);
				string[] LV = CUR.Split(',');
				if(LV.Length == 4)
				{
					// TryParse leaves 0 for a bad component: "[1,x,0,1]A" shows A in (1,0,0,1).
					float.TryParse(LV[0],out R);
					float.TryParse(LV[1],out G);
					float.TryParse(LV[2],out B);
					float.TryParse(LV[3],out A);
					Color L_Color = new Color(R,G,B,A);
					CurrentSelectItem = LR[1];
					CurretShowItem.text = CurrentSelectItem;
					CurretShowItem.color = L_Color;
				}
				else
				{
					// With a wrong value count, only this error is logged; the index below is
					// still set to 0 and the display is left as it was.
					Debug.LogError("Color Set Format Is Erro,Please Check Format! Seting Format: [1.0,1.0,1.0,1.0]string word");
				}
				CurrentOpthionsIndex = 0;
			}
			else if(LR.Length == 1)
			{
				CurrentSelectItem = Opthions[0];
				CurretShowItem.text = CurrentSelectItem;
				CurrentOpthionsIndex = 0;
			}
		}	
	}

	//UI Distroy Actioni
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	[System.Serializable]
	public class PopupListEvent : UnityEvent<string>
	{
		
	}

}
