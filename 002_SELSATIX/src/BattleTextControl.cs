/*
 * Keeps a growing text list anchored at the top while it fits inside its starting height. Once it
 * overflows, it anchors the list at the bottom and moves it down, and it moves it back when the
 * list fits again.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleTextControl : MonoBehaviour {

    float textHeight;
    float textPosY;

    public RectTransform rectTransform;
    public GridLayoutGroup gridLayoutGroup;
    public bool displayUpDown;

    public GameObject Prefab;

	// Use this for initialization
	void Awake () {
        // The starting height and y position are cached here. If rectTransform is missing,
        // textHeight stays 0 and UpdateTextWindow never acts.
        if (rectTransform)
        {
            textHeight = rectTransform.sizeDelta.y;
            textPosY = rectTransform.localPosition.y;
        }
	}

    void Start()
    {
        displayUpDown = true;
    }

    public void UpdateTextWindow()
    {
        if (gridLayoutGroup && textHeight!=0)
        {
            // Row height plus spacing. With cellSize.y 30 and spacing 10, deltaY is 40, so 6
            // children (240) overflow a 200-high text and switch it to bottom pivot.
            float deltaY = gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y;

            if (transform.childCount * deltaY > textHeight)
            {
                rectTransform.pivot = new Vector2(0.5f, 0);
                // displayUpDown makes the downward shift by the parent's height happen only once
                // per switch, not on every frame of Update.
                if (displayUpDown)
                {
                    rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, rectTransform.localPosition.y - transform.parent.GetComponent<RectTransform>().sizeDelta.y, 0);
                    displayUpDown = false;
                }
                
            }
            else
            {
                rectTransform.pivot = new Vector2(0.5f, 1);
                if (!displayUpDown)
                {
                    rectTransform.localPosition = new Vector3(rectTransform.localPosition.x, textPosY, 0);
                    displayUpDown = true;
                }
            }
        }
    }
    
    void Update()
    {
        UpdateTextWindow();
    }
}
