/*
 * Runs a chain of flow nodes one after another. Begin marks the flow running and enters First, and
 * each node is started with EventOneEnd as its callback. When a node ends, the flow moves to its
 * NextJob, and a null node ends the flow.
 */
using SELSATIX.U3D;
using UnityEngine;


[AddComponentMenu("NFrame/Flow/Job_Flow")]
public class NSFlow : MonoBehaviour , IDo
{
    public NLDoingState mState;
    #region Field
    public NSFlowNode First;
    public NSFlowNode Now;
    #endregion

    protected bool mForceEnd = false;

    public bool AutoStart = true;

    #region Methods
    public void Begin()
    {
        OnBegin();
        EnterNode(First);
    }
    public void OnBegin()
    {
        mState = NLDoingState.jsDoing;
    }
    public void OnDoing()
    {

    }
    public void End()
    {
        if (State == NLDoingState.jsDoing && Now != null)
        {
            // The flag makes the node's end callback close the flow instead of moving on; the
            // node's End stops its job, and the job's end reports back through EventOneEnd.
            mForceEnd = true;
            Now.End();
        }
        else
        {
            OnEnd();
        }
    }

    public void OnEnd()
    {
        mState = NLDoingState.jsDone;
        mForceEnd = false;
        Now = null;
    }

    public NLDoingState State
    {
        get { return mState; }
    }

    #endregion


    #region Inner Methods
    protected void EnterNode(NSFlowNode _node)
    {
        Now = _node;
        if(Now == null)
        {
            OnEnd();
        }
        else
        {
            Now.Begin(new EventFlowNode(EventOneEnd));
        }

    }
    protected void EventOneEnd(NSFlowNode _sender)
    {
        if(mForceEnd)
        {
            OnEnd();
        }
        else
        {
            EnterNode(_sender.NextJob);
        }
    }
    #endregion

    #region Unity 
    private void Start()
    {
        if(AutoStart)
        {
            Begin();
        }
    }

    #endregion

}
