/*
 * Swaps three background images between two sprite sets: ChangeColor(true) applies the _B sprites
 * and false applies the _C sprites. Because overrideSprite is used, each Image's own sprite stays
 * as set and shows again if the override is cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamColorChange : MonoBehaviour {

    public Image levelBack;
    public Image hpBack;
    public Image shadowBack;
    public Sprite levelBack_C;
    public Sprite hpBack_C;
    public Sprite shadowBack_C;
    public Sprite levelBack_B;
    public Sprite hpBack_B;
    public Sprite shadowBack_B;

    public GameObject WinFlag;
    public GameObject LoseFlag;

    public void ChangeColor(bool status)
    {
        if(status)
        {
            levelBack.overrideSprite = levelBack_B;
            hpBack.overrideSprite = hpBack_B;
            shadowBack.overrideSprite = shadowBack_B;
        }
        else
        {
            levelBack.overrideSprite = levelBack_C;
            hpBack.overrideSprite = hpBack_C;
            shadowBack.overrideSprite = shadowBack_C;
        }
    }
	
	
	void Start () {

    }
	
	
	void Update () {
	
	}
}
