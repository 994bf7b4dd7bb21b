/*
 * On each TrigerWindow call made while the step's percent is inside the window, counts the call
 * and then acts as Operator selects. It either plays NTypeParam on the action manager or calls
 * CallIn on the owning action.
 */
using UnityEngine;

[AddComponentMenu( "NFrame/NAction/TimeWinCall/NATimeWindow" )]
[RequireComponent( typeof( NAStep ) )]
public class NATimeWindow : NAStepWindow
{
    public NACallOpterator Operator;
    public float FloatParam;
    public NAType NTypeParam;

    public bool NeedForMax = false;
    public int CallCount = 0;
    public int MaxCount = 5;

    /// <summary>
    /// 触发窗口时要调用的函数。
    /// </summary>
    public override void TrigerWindow()
    {
        RequestCall();
    }

    /// <summary>
    /// 为了实现一个时间区间可以调用多次的需求。
    /// 即时间网格的大小为时间区间的大小的时间区间。
    /// </summary>
    protected void RequestCall()
    {
        if( Owner == null )
            return;
        if( CheckWindow() )
        {
            CallCount++;
            // With NeedForMax, the operator fires on every in-window call once CallCount reaches
            // MaxCount. CallCount is not reset here, so with MaxCount 5, calls 5, 6 and 7 all
            // fire.
            if( NeedForMax )
            {
                if( CallCount >= MaxCount )
                {
                    RequestCallOperOwnerEnd();
                }
            }
            else
            {
                RequestCallOperOwnerEnd();
            }
        }
    }

    protected void RequestCallOperOwnerEnd()
    {
        switch( Operator )
        {
            case NACallOpterator.coAdditional:
                Owner.Action.Manager.Play( NTypeParam );
                break;
            case NACallOpterator.coStepIn:
                Owner.Action.CallIn();
                break;
        }
    }
}
