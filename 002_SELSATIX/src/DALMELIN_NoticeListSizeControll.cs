/*
 * Sizes the notice list to its text: the text is set, two frames pass so the layout can update,
 * then the height is recomputed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class DALMELIN_NoticeListSizeControll : MonoBehaviour
{
    public Text NoticeText;
    void Start()
    {
    }
    public void __Init(string str)
    {
        StartCoroutine(_Init(str));
    }

    public IEnumerator _Init(string str)
    {
        NoticeText.text = str;
        yield return null;
        yield return null;
        Init();
    }
    public void Init()
    {
        RectTransform rTransfrom = GetComponent<RectTransform>();
        // Width is kept; the height is the first child's height plus the grid's top padding, e.g.
        // 400 + 20 = 420.
        rTransfrom.sizeDelta = new Vector2(rTransfrom.sizeDelta.x,
                                               transform.GetChild(0).GetComponent<RectTransform>().sizeDelta.y +
                                               GetComponent<GridLayoutGroup>().padding.top);
    }

    
}
