/*
 * Holds a pass or fail state for a condition. Setting IfState to a new value calls Succed or
 * Failed before storing it, while OnSucced and OnFailed store the value without those calls.
 */
using SELSATIX.U3D;
using UnityEngine;
using SELSATIX.U3D.Frame;

public class NSIf : MonoBehaviour , IIf
{
    protected NIfState mIfState;
    public bool If()
    {
        return false;
    }

    public void Failed()
    {

    }
    public void OnFailed()
    {
        mIfState = NIfState.isFailed;
    }
    public void Succed()
    {

    }
    public void OnSucced()
    {
        mIfState = NIfState.isSuccess;
    }

    public NIfState IfState
    {
        get { return mIfState; }
        set
        {
            // An equal value changes nothing and calls no hook.
            if (value != mIfState)
            {
                if (value == NIfState.isSuccess)
                    Succed();
                else if (value == NIfState.isFailed)
                    Failed();

                mIfState = value;
            }
        }
    }
}
