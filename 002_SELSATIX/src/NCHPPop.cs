/*
 * Writes a number into an optional UI Text; without an assigned Text, nothing happens.
 */
using UnityEngine;
using UnityEngine.UI;	

[AddComponentMenu("NFrame/NCombat/NCHPPop")]
public class NCHPPop : MonoBehaviour {
	
	public Text mText;

    public void Pop(float _hp)
    {
        if (mText != null)
        {
            mText.text = _hp.ToString();
        }
    }
}
