/*
 * Moves the NATranser's Parent transform in a straight line toward a destination at Speed units
 * per second, advancing once per Run call. Destney holds the goal, and the all-MaxValue sentinel
 * means idle; Move sets the goal, while Stop or arrival resets it. Each step's position passes
 * through an optional requester callback, and repeated refusals end the move.
 */
using UnityEngine;

public class NATransMover : MonoBehaviour
{
    public static Vector3 UnvailibleDesty = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );

    protected NATranser Owner;
    protected Transform Trans;

    public float Speed = 5;
    protected Vector3 Destney = UnvailibleDesty;

    protected NewPostionRequest mNewPostion;

    protected int _FailedCount = 0;

    public bool Runing
    {
        get
        {
            // The sentinel's squared components overflow to infinity, so its magnitude is not
            // below float.MaxValue and Runing reads false.
            return Destney.magnitude < float.MaxValue;
        }
    }

    public Vector3 DestneyDir
    {
        get
        {
            if( Runing )
                return ( Destney - Trans.position ).normalized;
            return Trans.forward;
        }
    }

    protected void Awake()
    {
        Owner = transform.GetComponentInParent<NATranser>();
        if( Owner != null )
        {
            Trans = Owner.Parent;
        }
    }

    /// <summary>
    /// 设定位置请求回调
    /// </summary>
    /// <param name="_newpos"></param>
    public void SetRequester( NewPostionRequest _newpos )
    {
        mNewPostion = _newpos;
    }

    protected bool BeginMove( Vector3 _dest )
    {
        _FailedCount = 0;
        Destney = _dest;
        return true;
    }

    protected bool OnMove( Vector3 _now, Vector3 _new )
    {
        bool IsSet = true;
        if( mNewPostion != null )
        {
            IsSet = mNewPostion( _now, ref _new );
        }

        // The position is set even when the requester refuses; a refusal only counts toward
        // FailedMove.
        Trans.position = _new;

        return IsSet;
    }

    protected void FailedMove()
    {
        // Post-increment: the first six failures compare 0 to 5 and pass, and the seventh compares
        // 6 and ends the move.
        if( _FailedCount++ > 5 )
        {
            EndMove();
        }
    }

    protected bool EndMove()
    {
        Destney = UnvailibleDesty;
        return true;
    }

    /// <summary>
    ///  向 Transform.Position + Transform.forward 直线匀速移动 
    /// </summary>
    public void Move()
    {
        Move( Trans.position + Trans.forward );
    }

    /// <summary>
    /// 向某位置直线匀速移动。
    /// </summary>
    /// <param name="_pos">目的地</param>
    public void Move( Vector3 _pos )
    {
        if( BeginMove( _pos ) )
        {
        }
    }

    public void Stop()
    {
        if( Runing )
            EndMove();
    }

    public void Run( float _pass )
    {
        if( Runing )
        {
            Vector3 TransSchdule = Trans.position + DestneyDir * Speed * _pass;
            bool Stop = false;
            float curr = Vector3.Distance( Destney, TransSchdule );
            // If the point one more step on is farther from the goal than the scheduled point,
            // this step reaches or passes the goal. For example, 0.04 left with a 0.1 step gives
            // curr 0.06 and fod 0.16, so the mover snaps to Destney and stops.
            float fod = Vector3.Distance( Destney, TransSchdule + DestneyDir * Speed * _pass );
            if( fod > curr )
            {
                TransSchdule = Destney;
                Stop = true;
            }

            if( !OnMove( Trans.position, TransSchdule ) )
            {
                FailedMove();
            }

            if( Stop )
            {
                EndMove();
            }
        }
    }

    private void OnDrawGizmos()
    {
        if( Runing )
        {
            Gizmos.DrawSphere( Destney, 0.1f );
        }
    }
}
