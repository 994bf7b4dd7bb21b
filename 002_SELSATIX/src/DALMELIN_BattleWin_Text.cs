/*
 * Writes three given strings into the three team labels, first filling the label array from the
 * child Text components when its first slot is empty; str must hold at least three entries.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using UnityEngine.UI;

public class DALMELIN_BattleWin_Text : MonoBehaviour {

    public Text[] TeamText = new Text[3];
    public DALMELIN_BattleWin_Text()
    {
    
    }
	void Awake () {
	
	}

    public void UpdateText(string [] str)
    {
        if (!TeamText[0])
        {
            TeamText = GetComponentsInChildren<Text>();
        }
        TeamText[0].text = str[0];
        TeamText[1].text = str[1];
        TeamText[2].text = str[2];
    }
}
