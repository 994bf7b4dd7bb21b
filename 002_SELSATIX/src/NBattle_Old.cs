/*
 * Runs a battle as a sequence of numbered rounds. After Delay seconds, Begin marks the battle as
 * doing and searches for the next round number whose request gets any result from the registered
 * handlers. Started rounds are tracked in NowRounds, and when the last one ends the search moves
 * on. Reaching round 99 ends the battle and posts a message.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D;
using SELSATIX.U3D.Frame;

public class NBattle_Old : NVisibleObject, IDo
{
    public NBattleModel m_DefaultBattleModel;

    public delegate void RequestBoundInitCallFunc( NBRoundRequest NBRR );
    protected RequestBoundInitCallFunc m_RequestBoundInit;

    #region IDo接口
    protected NLDoingState mState;

    /// <summary>
    /// 开始
    /// </summary>
    public void Begin()
    {
        // The state is set to doing before QueryNext, so an End that fires when no rounds are
        // found leaves the battle Done.
        if( mState != NLDoingState.jsDoing )
        {
            OnBegin();
            QueryNext();
        }
    }

    public void OnBegin()
    {
        mState = NLDoingState.jsDoing;
    }

    /// <summary>
    /// 推进
    /// </summary>
    public void OnDoing() //BattleGround接口方法，请勿动用
    {
    }

    /// <summary>
    /// 结束
    /// </summary>
    public void End()
    {
        mState = NLDoingState.jsDone;

        if( NFrame.MessagePool != null )
        {
            NFrame.MessagePool.Add( 11302, "BattleEnd" + gameObject.name, IDALL, 0, 0, null );
        }
    }

    public void OnEnd()
    {
        mState = NLDoingState.jsDone;
    }

    public NLDoingState State
    {
        get
        {
            return mState;
        }
    }

    #endregion

    public NBGenarater Genarater;

    public int NowRoundNum = 0;   // 当前执行的回合数
    public int Delay;        // 第一回合执行延时时间
    public NTeam CurrentTeam;  // 目前出手方
    public List<NBRound> NowRounds = new List<NBRound>();

    // Use this for initialization
    protected void Awake()
    {
        Genarater = transform.GetComponentInChildren<NBGenarater>();
        // An assigned CurrentTeam is kept; otherwise the first NTeam among the children is used.
        if( CurrentTeam == null )
        {
            CurrentTeam = transform.GetComponentInChildren<NTeam>();
        }
    }

    protected override void Start()
    {
        // Invoke takes seconds, so the integer Delay is a whole-second wait.
        Invoke( "Begin", Delay );
    }

    /// <summary>
    /// 查找并开始下一个回合
    /// </summary>
    private void QueryNext()
    {
        NowRounds.Clear();
        NBRoundRequest newRoundQ = null;
        // Each pass tries the next round number and hands one request to every registered handler.
        // For example, starting from round 3 with rounds 4 and 5 empty, it stops at 6.
        do
        {
            NowRoundNum++;               // 进入下一回合
            newRoundQ = new NBRoundRequest( NowRoundNum );
            if( m_RequestBoundInit != null )
            {
                m_RequestBoundInit( newRoundQ );
            }
        }
        while( newRoundQ.Result.Count < 1 && NowRoundNum < 99 );
        // End also runs when round 99 itself got results.
        if( NowRoundNum >= 99 )
        {
            End();
        }
    }

    public void Next()
    {
        QueryNext();
    }

    public void OneRoundBegin( NBRound _round )
    {
        if( !NowRounds.Contains( _round ) )
        {
            NowRounds.Add( _round );
        }
    }

    public void OneRoundEnd( NBRound _round )
    {
        if( NowRounds.Contains( _round ) )
        {
            NowRounds.Remove( _round );
        }
        // This runs even when the round was not tracked, so ending any round while the list is
        // empty queries the next one.
        if( NowRounds.Count < 1 )
        {
            QueryNext();
        }
    }

    public void RegisterRequstOfBound( RequestBoundInitCallFunc CallFunc )
    {
        m_RequestBoundInit += CallFunc;
    }

    public void UnRgisterRequstOfBound( RequestBoundInitCallFunc CallFunc )
    {
        m_RequestBoundInit -= CallFunc;
    }
}
