/*
 * On click, posts message 90011 carrying AType as an int, which PGPlay casts back to NAType and
 * plays.
 */
using UnityEngine;
using SELSATIX.U3D.Frame ;

public class PGCtr_SkillButton : NIButton {

	public NAType AType ;
	
	public override void UIControlOnClick ()
	{
		base.UIControlOnClick ();
		NFrame.MessagePool.Add(90011,string.Empty,IDALL,(int)AType) ;
	}
	
}
