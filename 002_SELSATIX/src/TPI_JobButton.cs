/*
 * Runs a two-state toggle button: a click starts the job leading to the other state (CloseJob
 * while Open, OpenJob while Close) and ignores further clicks while JobDoing is set. OnJobEnd is
 * passed to the job as its callback and flips the state.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D;

public class TPI_JobButton : NIButton {

	public enum CurrentButtonState{
		Open,
		Close,
	}
	public NSJob OpenJob;
	public NSJob CloseJob;
	public CurrentButtonState curState = CurrentButtonState.Open;

	public bool JobDoing = false;

	protected override void Awake() {
		base.Awake();
	}

	protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data) {
		if (base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data)) {
			return true;
		}
		return false;
	}

	protected override void InterestAdd(ref List<int> _ListOfID) {
		base.InterestAdd(ref _ListOfID);
	}

	public override void UIControlOnClick ()
	{
		if (JobDoing) return;
		if (curState == CurrentButtonState.Open) {
			// With no job for the current state, the click is dropped: JobDoing stays false and
			// the base click handler is skipped.
			if(CloseJob!=null)CloseJob.Begin(this.OnJobEnd);
				else return;
		} else if(curState == CurrentButtonState.Close) {
			if(OpenJob!=null)OpenJob.Begin(this.OnJobEnd);
				else return;
		}
		JobDoing = true;
		base.UIControlOnClick ();
	}

	public void OnJobEnd(NSJob Job)
	{
		// JobDoing is cleared and the state flipped only when the job ends as jsDone.
		if (Job.State == NLDoingState.jsDone) {
			if (curState == CurrentButtonState.Open){
				curState = CurrentButtonState.Close;
			} else if (curState == CurrentButtonState.Close){
				curState = CurrentButtonState.Open;
			}
			JobDoing = false;
		}
	}



}
