/*
 * Resizes a RectTransform to fit its children, laid out countPerRow to a line, with Padding as the
 * size of each line. UpdateRectSize runs once at Start and again whenever other code calls it.
 * Without an assigned rectTransform it does nothing.
 */
using UnityEngine;

public class LayoutRectSizeControll : MonoBehaviour {

    public RectTransform rectTransform;

    public float Padding;
    public int countPerRow;
    public bool isVerticalAiStartAxis;

	void Start () {
        UpdateRectSize();
	}

    public void UpdateRectSize()
    {
        if(rectTransform)
        {
            // When true, only the width is recomputed and the height is kept; otherwise only the
            // height is recomputed and the width is kept.
            if (isVerticalAiStartAxis == true)
            {
                int childCount = rectTransform.childCount;
                float newSizeX;
                float originSizeY = rectTransform.sizeDelta.y;
                // The line count is rounded up. With countPerRow 3, 7 children give 7/3 + 1 = 3
                // lines, so 3 × Padding, while 6 children give exactly 2 lines. A countPerRow of 0
                // throws on the modulo.
                if (childCount % countPerRow > 0)
                {
                    newSizeX = Padding * (childCount/ countPerRow + 1);
                }
                else
                {
                    newSizeX = Padding * (childCount / countPerRow);
                }

                rectTransform.sizeDelta = new Vector2(newSizeX, originSizeY);
            }
            else if (isVerticalAiStartAxis == false)
            {
                int childCount = rectTransform.childCount;
                float newSizeY;
                float originSizeX = rectTransform.sizeDelta.x;
                if (childCount % countPerRow > 0)
                {
                    newSizeY = Padding * (childCount / countPerRow + 1);
                }
                else
                {
                    newSizeY = Padding * (childCount / countPerRow);
                }

                rectTransform.sizeDelta = new Vector2(originSizeX, newSizeY);
            }

        }
        else
        {
            return;
        }
    }
}
