using SELSATIX.U3D;
using UnityEngine;

/// <summary>
/// One step of an NSFlow. Its work is the NSJob on the same object.
/// </summary>
[AddComponentMenu("NFrame/Flow/Job_FlowNode")]
[RequireComponent(typeof(NSJob))]
public class NSFlowNode : MonoBehaviour, IDo
{
    public NLDoingState mState;

    #region Fields
    public NSFlowNode NextJob;
    protected NSJob mJob;
    protected NSFlow mFlow;
    protected EventFlowNode mOnEnd;
    #endregion


    
    #region Methods
    public void Begin()
    {

        // Uses the callback already stored, so call Begin(EventFlowNode) to set it first. The job
        // starts through its own Begin, so its checks and its children run as they do elsewhere.
        OnBegin();
        mJob.mOnEnd = new EventForJob(EventForJobEnd);
        mJob.Begin();
    }


    public void OnBegin()
    {
        mState = NLDoingState.jsDoing;
    }

    public void OnDoing()
    {

    }
    /// <summary>
    /// A running job is ended, and its end callback leads to OnEnd. Otherwise end directly.
    /// </summary>
    public virtual void End()
    {
        if(mJob.mState == NLDoingState.jsDoing)
        {
            mJob.End();
        }
        else
        {
            OnEnd();
        }
    }

    public virtual void OnEnd()
    {
        mState = NLDoingState.jsDone;

        if(mOnEnd != null)
        {
            mOnEnd(this);
        }
    }
    public NLDoingState State
    {
        get { return mState; }
    }
    #endregion

    #region Inner-Methods



    protected virtual void Awake()
    {
        mJob = transform.GetComponent<NSJob>();
        mFlow = transform.GetComponentInParent<NSFlow>();
    }

    /// <summary>
    /// Store the callback before starting, so a job that ends at once can still report back.
    /// </summary>
    public virtual void Begin(EventFlowNode _onEnd)
    {
        mOnEnd = _onEnd;
        Begin();
    }
    protected void EventForJobEnd(NSJob _sender)
    {
        OnEnd();
    }
    #endregion

}
