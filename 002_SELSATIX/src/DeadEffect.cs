/*
 * Drives a dissolve fade for a unit's death: Init enables the DissolveFlow and starts a ramp that
 * FixedUpdate advances each physics step, and close disables it and restores the start value.
 */
using UnityEngine;
using Norribex;

public class DeadEffect : MonoBehaviour {

	public DissolveFlow mDissolveFlow;
	public float mStartV;
	public float mEndV=1.0f;
	public float mSumTime=2.0f;
	float mSpeed;
	public bool mCanUpdate = false;

	float mTv;

	public float GetmSumTime(){
		return mSumTime;
	}

	void CalV () {
		mTv = mTv + mSpeed*Time.deltaTime;
		mDissolveFlow.DissolveAmount = mTv;
		if (mTv == 1.0f || mTv > 1.0f) {
			mCanUpdate = false;
		}
	}

	void FixedUpdate () {
		if(mCanUpdate){
			CalV();
		}
	}

	public void close(){
		mDissolveFlow.enabled = false;
		mDissolveFlow.DissolveAmount = mStartV;
	}

	void Open(){
		mDissolveFlow.enabled = true;
	}

	public void Init(){
		Open();
		mTv = 0.0f;
		mCanUpdate = true;
		// Speed covers the range in mSumTime seconds: with start 0, end 1 and 2 seconds it is 0.5
		// per second.
		mSpeed = (mEndV - mStartV) / mSumTime;
	}

}
