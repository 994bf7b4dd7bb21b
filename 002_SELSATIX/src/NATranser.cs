/*
 * Drives a unit's Parent transform for translation actions, using a child NATransMover and
 * NATransTurner and an optional NavMeshAgent. Play dispatches requests to straight moves, agent
 * moves, facing turns and a waypoint coroutine, and FixedUpdate steps the turner and mover. The
 * component's enabled flag is the Transing state: Open enables it and Close disables it, so
 * turning and moving only advance in between. A begin callback can refuse Trans, FaceTo and
 * waypoint moves, and the after callback is told when TransStop ends a move.
 */
using System;
using System.Collections;
using UnityEngine;

public class NATranser : MonoBehaviour
{
    protected NATransMover Mover;
    protected NATransTurner Turner;
    public Transform Parent;
    protected NActionManager AM;

    protected CallBackTransEvent mBeginTrans;
    protected CallBackTransEvent mOnTrans;
    protected CallBackTransEvent mAfterTrans;
    protected NAType TransNeeded;

    public NavMeshAgent Agent;

    public bool Transing
    {
        get
        {
            return enabled;
        }
    }

    public NAType CurrentActionType
    {
        get
        {
            if( AM != null )
            {
                return AM.CurrentType;
            }
            else
            {
                return NAType.atNone;
            }
        }
    }

    public bool CanTransMove
    {
        get
        {
            // This is true when no action manager was found, because the type then reads atNone.
            return ( CurrentActionType != NAType.atMove );
        }
    }

    private void Awake()
    {
        AM = GetComponentInParent<NActionManager>();
        Mover = GetComponentInChildren<NATransMover>();
        Turner = GetComponentInChildren<NATransTurner>();
        if( Mover != null )
        {
            // The mover's requester is set to this handler, which accepts every position
            // unchanged.
            Mover.SetRequester( OnMoveNewPos );
        }
    }

    protected bool OnMoveNewPos( Vector3 _now, ref Vector3 _new )
    {
        return true;
    }

    public void SetCallBack( CallBackTransEvent _begin, CallBackTransEvent _on, CallBackTransEvent _after )
    {
        mBeginTrans = _begin;
        mOnTrans = _on;
        mAfterTrans = _after;
    }

    protected bool BeginTrans( NAType _type )
    {   
        // TransNeeded is stored before the callback runs, so even a refused move's type is what
        // TransStop later reports to AfterTrans.
        TransNeeded = _type;
        if( mBeginTrans != null )
        {
            return mBeginTrans( _type );
        }
        return true;
    }

    protected bool OnTrans( NAType _type )
    {
        if( mOnTrans != null )
        {
            return mOnTrans( _type );
        }
        return true;
    }

    protected bool AfterTrans( NAType _type )
    {
        if( mAfterTrans != null )
        {
            return mAfterTrans( _type );
        }
        return true;
    }

    protected void Open()
    {
        if( !enabled )
            enabled = true;
    }

    protected void Close()
    {
        if( enabled )
            enabled = false;
    }

    /// <summary>
    /// _param must be a Vector3 for stTrans and stMoveTo and an NUnit for stApproach and stFaceTo,
    /// or the cast throws. A null _param skips the action, and the result is true in every case.
    /// </summary>
    public bool Play( NAType _type, object _param )
    {
        switch( _type )
        {
            case NAType.stTrans:
                if( _param != null )
                    Trans( (Vector3)_param );
                break;
            case NAType.stStop:
                TransStop();
                break;
            case NAType.stMoveTo:
                if( _param != null )
                    MoveTo( (Vector3)_param );
                break;
            case NAType.stApproach:
                if( _param != null )
                    Approach((NUnit)_param);
                break;
            case NAType.stAloof:
                break;
            case NAType.stPunch:
                break;
            case NAType.stBlink:
                break;
            case NAType.stFaceTo:
                if( _param != null )
                    FaceTo((NUnit)_param);
                break;
        }
        return true;
    }

    protected void CheckToTurn( Vector3 _dir )
    {
        float desty = Vector3.Angle( _dir, Parent.forward );
        // Directions within 10 degrees of Parent's forward do not start a turn.
        if( desty > 10 )
        {
            if( Turner != null )
            {
                Turner.Turn( _dir );
            }
        }
    }

    public void Trans( Vector3 _dir )
    {
        if( BeginTrans( NAType.atMove ) )
        {
            CheckToTurn( _dir );
            if( Mover != null )
            {
                // Targets one unit along the current forward, so each Trans call sets a fresh
                // short goal ahead.
                Mover.Move();
            }
            Open();
        }
    }

    public void TransStop()
    {
        // Only an open transer is stopped, so a second TransStop does not call AfterTrans again.
        if( !Transing )
            return;
        if( Turner != null && Turner.Turning )
        {
            Turner.Stop();
        }
        if( Mover != null && Mover.Runing )
        {
            Mover.Stop();
        }
        if( MoveIEN != null )
        {
            StopCoroutine( MoveIEN );
            MoveIEN = null;
        }
        if( Agent != null && agentMoving )
        {
            Agent.ResetPath();
        }
        agentMoving = false;
        Close();
        AfterTrans( TransNeeded );
    }

    private Vector3 targerPos;
    private bool agentMoving = false;

    public void MoveTo( Vector3 _pos )
    {
        // Requires Agent to be assigned. BeginTrans runs after Open and its result is ignored, so
        // a begin callback cannot refuse agent moves.
        Agent.SetDestination( _pos );
        targerPos = _pos;
        agentMoving = true;
        Open();
        BeginTrans( NAType.atMove );
    }

    System.Collections.IEnumerator MoveIEN = null;
    public bool TurningMove = true;

    /// <summary>
    /// Any running waypoint coroutine is stopped first, so a new path replaces the old one; a null
    /// path only stops.
    /// </summary>
    private void FindpathCallBack( NFWay _way )
    {
        if( MoveIEN != null )
        {
            StopCoroutine( MoveIEN );
            MoveIEN = null;
        }
        if( _way != null )
        {
            MoveIEN = MoveTrans( _way );
            StartCoroutine( MoveIEN );
        }
    }

    IEnumerator MoveTrans( NFWay _way )
    {
        if( _way.m_WayPoints == null || _way.m_WayPoints.Count < 1 )
            yield break;

        if( Mover == null )
            yield break;
        float speed = Mover.Speed;
        int Index = 0;
        // Index stays at 0 because reached points are removed from the front. If BeginTrans
        // refuses, the remaining path is abandoned.
        while( _way.m_WayPoints.Count > 0 )
        {
            if( BeginTrans( NAType.atMove ) )
            {
                Vector3 _dir = ( _way.m_WayPoints[ Index ] - Parent.position ).normalized;
                CheckToTurn( _dir );
                if( Mover != null )
                {
                    Mover.Move( _way.m_WayPoints[ Index ] );
                }
                Open();
                // A waypoint counts as reached within one frame's travel at the mover's speed. The
                // unit is then snapped onto the point, and the point is removed.
                while( Vector3.Distance( _way.m_WayPoints[ Index ], Parent.position ) > speed * Time.deltaTime )
                {
                    yield return 0;
                }
                Mover.Stop();
                Parent.position = _way.m_WayPoints[ Index ];
                _way.m_WayPoints.Remove( _way.m_WayPoints[ Index ] );
            }
            else
            {
                yield break;
            }
        }
        yield return 0;
    }

    public void Approach( NUnit _target )
    {
        // The approach point comes from the target's Mount for this Parent and is reached through
        // an agent move.
        Vector3 ApproachPos = _target.Mount.GetApproach( Parent );
        MoveTo( ApproachPos );
    }

    public void FaceTo( NUnit _target )
    {
        if( BeginTrans( NAType.atMove ) )
        {
            Vector3 _dir = ( _target.transform.position - Parent.position ).normalized;
            CheckToTurn( _dir );
            Open();
        }
    }

    private void FixedUpdate()
    {
        // While transing, the turner and the mover are stepped here; nothing else runs them.
        if( Turner != null && Turner.Turning )
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step.
            Turner.Run( Time.deltaTime );
        }
        if( Mover != null && Mover.Runing )
        {
            Mover.Run( Time.deltaTime );
        }
        if( Agent != null && agentMoving )
        {
            float currentDis = Vector3.Distance( targerPos, Parent.position );
            // The stop is accepted at 0.1 beyond the agent's own stopping distance. It is checked
            // every physics step while an agent move is active.
            if( currentDis <= Agent.stoppingDistance + 0.1f )
            {
                TransStop();
            }
        }
    }
}
