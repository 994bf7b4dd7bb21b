/*
 * Builds a two-line rich-text label for the hero at hero.heroNum in
 * BattleGroundLogic.HerosInfoList. The localised name is wrapped in a green colour tag, followed
 * by a newline and a fight-force line wrapped in red, and the result is written to both Text
 * fields.
 */
using UnityEngine;

public class textHeroNum : MonoBehaviour
{
	public UnityEngine.UI.Text text1;
	public UnityEngine.UI.Text text2;
	public HeroChooseButton hero;
	
	void Awake ()
	{
	
	}

	void Start () 
	{
	
	}
	public void HeroInfoInit()
	{
		string str = string.Empty;
		string str1 = SELSATIX.U3D.Utilities.NLocalize.Text (BattleGroundLogic.HerosInfoList [hero.heroNum].HeroName);
		
		str1 = "<color=#00FF00>" + str1 + "</color>";
		str = str1;
		string str2 = "\n战斗力：" + BattleGroundLogic.HerosInfoList [hero.heroNum].FightForce;
		
		str2 = "<color=#FF0000>" + str2 + "</color>";
		str = str + str2;
		text1.text = str;
		text2.text = str;
	}

	void Update () 
	{
	
	}
}
