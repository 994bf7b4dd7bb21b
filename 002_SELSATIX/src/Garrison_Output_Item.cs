/*
 * Shows one production output line: the item name and its change, with zero or positive values
 * prefixed by "+" and negative values wrapped in red rich text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Garrison_Output_Item : MonoBehaviour
{
    public Text mName;
    public Text mChange;

    public void Init(string _name,int _num)
    {
        mName.text = _name;
        string add=_num >= 0 ? "+" : "-";
        add += Mathf.Abs(_num).ToString();
        // For example, 5 shows "+5", 0 shows "+0", and -4 shows "-4" in red.
        if (_num >= 0)
        {
            mChange.text = add;
        }
        else
        {
            mChange.text = "<color=red>" + _num + "</color>";
        }
    }
}
