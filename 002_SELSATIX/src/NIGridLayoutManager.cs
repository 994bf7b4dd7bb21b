/*
 * Keeps a list of LayoutElements parented under the grid's rect and resizes that rect along its
 * scroll axis after every add or remove. The length depends on the element count and on how many
 * cells fit across the visible area, which is taken from ShowRect or the nearest Mask above the
 * grid. AddLayoutElement puts an element last among the siblings, and AddLayoutElementR puts it
 * first. RemoveLayoutElement destroys the element's GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NIGridLayoutManager : MonoBehaviour
{
    /// <summary>
    /// Found among the children in Awake when not assigned in the inspector.
    /// </summary>
    public GridLayoutGroup      Gird            ;
    public RectTransform        GirdRect        ;
    /// <summary>
    /// The visible area. When unset, it falls back to the rect of the nearest Mask above GirdRect,
    /// which needs GirdRect to be assigned.
    /// </summary>
    public RectTransform        ShowRect        ;

    private List<LayoutElement> ElementList ;
    /// <summary>
    /// The length, in cells, from the last CheckScrollGridRect call.
    /// </summary>
    public int M_Length;
    void Awake()
    {
        if (Gird == null)
        {
            Gird = GetComponentInChildren<GridLayoutGroup>();
        }

        if (ElementList == null)
        {
            ElementList = new List<LayoutElement>();
        }

        if(ShowRect == null)
        {
            ShowRect = GirdRect.gameObject.GetComponentInParent<Mask>().rectTransform;
        }
    }

    void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    public void AddLayoutElement(Transform _Element)
    {
        if(_Element == null)
        {
            return;
        }
        // GetComponent returns null when the object has no LayoutElement. The overload then
        // returns without changing anything.
        LayoutElement _element = _Element.GetComponent<LayoutElement>();
        AddLayoutElement(_element);
    }

    public void AddLayoutElementR(Transform _Element)
    {
        if (_Element == null)
        {
            return;
        }
        LayoutElement _element = _Element.GetComponent<LayoutElement>();
        AddLayoutElementR(_element);
    }



    /// <summary>
    /// Works like AddLayoutElement, but SetAsFirstSibling makes the grid lay this element out
    /// first. The element is still appended to ElementList, so the list order and the sibling order
    /// can differ.
    /// </summary>
    public void AddLayoutElementR(LayoutElement _Element)
    {
        if (GirdRect == null)
        {
            return;
        }
        if (_Element == null)
        {
            return;
        }

        if (ElementList == null)
        {
            ElementList = new List<LayoutElement>();
        }
        ElementList.Add(_Element);
        _Element.transform.SetParent(GirdRect.transform);
        _Element.transform.localPosition = Vector3.zero;
        _Element.transform.localRotation = Quaternion.identity;
        _Element.transform.localScale = Vector3.one;
        _Element.transform.SetAsFirstSibling();

        CheckScrollGridRect();
    }


    public void AddLayoutElement(LayoutElement _Element)
    {

        if (GirdRect == null)
        {
            return;
        }
        if (_Element == null)
        {
            return;
        }

        if (ElementList == null)
        {
            ElementList = new List<LayoutElement>();
        }
        ElementList.Add(_Element);
        _Element.transform.SetParent(GirdRect.transform);
        _Element.transform.localPosition = Vector3.zero;
        _Element.transform.localRotation = Quaternion.identity;
        _Element.transform.localScale = Vector3.one;

        CheckScrollGridRect();
    }

    public void RemoveLayoutElement(Transform _Element)
    {
        if(_Element == null)
        {
            return;
        }
        LayoutElement _element = _Element.GetComponent<LayoutElement>();
        RemoveLayoutElement(_element);
    }

    public void RemoveLayoutElement(LayoutElement _Element)
    {
        if(_Element == null)
        {
            return;
        }
        if(ElementList != null)
        {
            ElementList.Remove(_Element);
        }
        // The GameObject is destroyed even when the element was not in the list.
        Destroy(_Element.gameObject);
        CheckScrollGridRect();
    }

    public void CheckScrollGridRect()
    {
        if(ShowRect == null)
        {
            ShowRect = GirdRect.gameObject.GetComponentInParent<Mask>().rectTransform;
        }
        ElementList.TrimExcess();
        if(Gird != null&&ElementList != null)
        {
            if(Gird.startAxis == GridLayoutGroup.Axis.Vertical)
            {
                // sizeDelta is used as the size, and it equals the rect's size only when its
                // anchors meet. The row count is floored to at least 1, which also prevents
                // division by zero below.
                int _rowCount = Mathf.FloorToInt(ShowRect.sizeDelta.y/Gird.cellSize.y);
                if(_rowCount < 1)
                {
                    _rowCount= 1;
                }
                // ElementList.Count / _rowCount is integer division. Example: ShowRect height 300
                // and cell height 100 give 3 rows, so 7 elements give 7/3 = 2, plus 2 = 4 columns,
                // and the width becomes 4 * cellSize.x.
                int _newLength = Mathf.FloorToInt(ElementList.Count / _rowCount) + 2;
                M_Length = _newLength;
                GirdRect.sizeDelta = new Vector2(Gird.cellSize.x * _newLength, GirdRect.sizeDelta.y);
            }
            else
            {
                int _columnCount = Mathf.FloorToInt(ShowRect.sizeDelta.x/ Gird.cellSize.x);
                if (_columnCount < 1)
                {
                    _columnCount = 1;
                }
                // The horizontal case works the same way: with 2 columns fitting and 5 elements,
                // 5/2 + 2 = 4 rows of height.
                int _newLength = Mathf.FloorToInt(ElementList.Count / _columnCount) + 2;
                M_Length = _newLength;
                GirdRect.sizeDelta = new Vector2(GirdRect.sizeDelta.x, Gird.cellSize.y * _newLength);
            }
        }
    }
}
