/*
 * Destroys its GameObject once Time.time passes a deadline, set by QuickSet when added from code,
 * or from secondOfLife in Start.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	private float mLastTime = 0.0f;
	public float secondOfLife = 0.1f;

	void Start(){
		// A nonzero deadline means SetDelay ran first, so Start keeps it.
		if(mLastTime == 0.0f)
			SetDelay( secondOfLife) ;
	}

	void Update(){

		if(mLastTime < Time.time)
			GameObject.Destroy(gameObject) ;

	}

	public void SetDelay (float second){
		mLastTime = Time.time + second ;
	}

	public static void QuickSet(GameObject o,float second = 1.0f){
		AutoDestroy ad = o.AddComponent<AutoDestroy>() ;
		ad.SetDelay(second) ;
		ad.secondOfLife = second ;
	}


}
