/*
 * Positions an on-screen touch pad: Pos moves the base BK, and Delt moves the knob PT along the
 * drag direction, no farther than Rangle.
 */
using UnityEngine;

public class PGWin_VD : NIWindow {

	public GameObject BK;
	public GameObject PT;
	public float Rangle = 10f ;
	
	public Vector2 Pos{
		set { SetPos(value)	;	}
	}
	void SetPos(Vector2 _pos){
		BK.transform.localPosition = (Vector3)_pos ;
	}
	
	public Vector2 Delt{
		set {	SetDelt(value);	}
	}
	
	void SetDelt(Vector2 _delt){
		
		float m = _delt.magnitude;
		// Example: a delta of (30,40) has magnitude 50, which is clamped to 10, so PT goes to
		// (6,8); a zero delta leaves PT at the origin.
		if(m > Rangle) m = Rangle ;
		
		
		PT.transform.localPosition = (Vector3)(_delt.normalized * m) ;
		
	}
}
