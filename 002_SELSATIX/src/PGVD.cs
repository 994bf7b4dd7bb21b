/*
 * After each base FixedUpdate, mirrors touch state to WinVD: it shows and places the pad at
 * StartPos with the current Delta, or resets the knob offset to zero when there is no input.
 */
using UnityEngine;
using SELSATIX.U3D.Frame ;

public class PGVD : NFTouchInput {
	
	public PGWin_VD WinVD ;
	
	protected override void FixedUpdate() {
		base.FixedUpdate();
		
		if(WinVD != null){
			
			
			if(HasInput){
				WinVD.Visible =	true ;
				WinVD.Pos = StartPos ;
				WinVD.Delt = Delta;
			}else{
				WinVD.Delt = Vector2.zero;
				
			}
			
			
		}
		
	}
	
	
	
}
