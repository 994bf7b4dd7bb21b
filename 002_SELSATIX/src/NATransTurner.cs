/*
 * Turns the NATranser's Parent toward a direction at Speed degrees per second, about an axis
 * chosen by TurnAxis. Each Turn overload ends by storing a goal in Destney, flattened onto the
 * turn plane and normalized, and enabling the component when the goal is valid. The enabled flag
 * is the turning state, NATranser calls Run while it is set, and disabling clears the goal.
 */
using UnityEngine;

public class NATransTurner : MonoBehaviour
{
    public static Vector3 UnvailibleDesty = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );

    public float Speed = 360;

    protected NATranser Owner;
    protected Transform Trans;
    protected Vector3 Destney = UnvailibleDesty;

    public NATurnAxis TurnAxis = NATurnAxis.taOwnerUp;
    protected bool InClock = true;
    protected bool UnitReach = false;

    public bool HasDesty
    {
        get
        {
            // The sentinel overflows to infinity, and a zero vector falls under 0.03, so neither
            // counts as a goal. A zero vector can come from a direction parallel to the axis after
            // projection. Normalized goals have a squared length of 1.
            return Destney.sqrMagnitude < 99999f && Destney.sqrMagnitude > 0.03f;
        }
    }

    public Vector3 DestOnPanel
    {
        get
        {
            return Destney;
        }
    }

    protected void Awake()
    {
        Owner = transform.GetComponentInParent<NATranser>();
        if( Owner != null )
        {
            Trans = Owner.Parent;
        }

        // Starts disabled, so Turning stays false until a valid goal arrives.
        enabled = false;
    }

    public bool Turning
    {
        get
        {
            return enabled;
        }
    }

    /// <summary>
    /// 按照Transform.Up轴旋转。
    /// </summary>
    /// <param name="_inClock">顺转还是逆转</param>
    public void Turn( bool _inClock )
    {
        // With the default Speed of 360, this asks for a 108 degree turn from the current facing.
        float angle = Speed * 0.3f;
        if( !_inClock )
        {
            angle *= -1f;
        }
        UnitReach = false;
        Turn( Trans.up, angle );
    }

    /// <summary>
    /// 向目标方向旋转
    /// </summary>
    /// <param name="_faceto">目标方向</param>
    public void Turn( Vector3 _faceto )
    {
        Destney = SuitDest( _faceto );
        if( HasDesty )
        {
            enabled = true;
        }
    }

    /// <summary>
    /// 按照给定的转轴和旋转角度
    /// </summary>
    public void Turn( Vector3 _Axis, float _angle )
    {
        Quaternion rq = Quaternion.AngleAxis( _angle, _Axis );
        Vector3 RNewDir = rq * Trans.forward;
        Turn( RNewDir );
    }

    /// <summary>
    /// 停止转弯
    /// </summary>
    public void Stop()
    {
        enabled = false;
    }

    protected bool OnTurning( Vector3 _new )
    {
        return true;
    }

    protected void OnEnable()
    {
    }

    protected void OnDisable()
    {
        Destney = UnvailibleDesty;
    }

    protected Vector3 GetAxis()
    {
        switch( TurnAxis )
        {
            case NATurnAxis.taAny:
                // With taAny, the axis is derived from the current destination. SuitDest does not
                // call it for taAny, because a new direction already lies in that plane.
                return Vector3.Cross( Trans.forward, Destney );
            case NATurnAxis.taOwnerUp:
                return Trans.up;
            case NATurnAxis.taWorldUp:
                return Vector3.up;
        }
        return Vector3.up;
    }

    protected Vector3 SuitDest( Vector3 _dir )
    {
        if( TurnAxis == NATurnAxis.taAny )
        {
            return _dir.normalized;
        }
        return Vector3.ProjectOnPlane( _dir, GetAxis() ).normalized;
    }

    public void Run( float _pass )
    {
        if( !HasDesty )
        {
            Stop();
            return;
        }
        if( Trans != null )
        {
            float AngleDest = Vector3.Angle( Trans.forward, Destney );
            Vector3 Cross = Vector3.Cross( Trans.forward, Destney );

            if( AngleDest < 0.01f )
            {
                Stop();
                return;
            }
            // The step is clamped to what remains. At Speed 360 and a 0.02 second step, a 90
            // degree turn takes 13 steps of 7.2 degrees, with the last one 3.6.
            float needangle = _pass * Speed;
            Vector3 Axis = GetAxis();
            if( needangle > AngleDest )
            {
                needangle = AngleDest;
            }
            float Angle_CR_AX = Vector3.Angle( Cross, Axis );
            // Cross points along the axis for one turning sense and against it for the other, so
            // over 90 degrees means the goal lies the negative way round.
            if( Angle_CR_AX > 90 )
            {
                needangle *= -1;
            }

            Quaternion rq = Quaternion.AngleAxis( needangle, Axis );

            Trans.rotation *= rq;
        }
    }
}
