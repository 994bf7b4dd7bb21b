/*
 * Test component that, while A is held, turns Trans about its up axis toward a vector stored from
 * target at Start. While B is held, it logs the direction a Speed-degree turn about up would give,
 * flattened onto the plane of up.
 */
using UnityEngine;

/// <summary>
/// 根轴朝向目标
/// </summary>
public class JALNOVEX_Turner_Test : MonoBehaviour {

    public Transform Trans;
    public Transform target;
    private bool flg = false;   
    private bool flgb = false;   
    private Vector3 Destney = Vector3.zero;
    public float Speed = 0.1f;

    void Start()
    {
        // The target's position is read once here, so later movement of target is not followed.
        // The stored vector is then compared with forward as a direction, not as a point.
        Destney = target.position;
    }

    void Update()
    {
        if( Input.GetKeyDown( KeyCode.A ) )
        {
            flg = true;
        }
        if( Input.GetKeyUp( KeyCode.A ) )
        {
            flg = false;
        }
        if( flg )
        {          
            float Passtime = Time.fixedDeltaTime;            
            float AngleDest = Vector3.Angle( Trans.forward, Destney );                       
            Vector3 Cross = Vector3.Cross( Trans.forward, Destney );

            if( AngleDest < 0.01f )
            {             
                return;
            }
            // Each frame turns Passtime*Speed degrees, clamped to the remaining angle. With Speed
            // 0.1 and a 0.02 step time that is 0.002 degrees.
            float needangle = Passtime * Speed;
            Vector3 Axis = Trans.up;
            if( needangle > AngleDest )
            {
                needangle = AngleDest;
            }
            float Angle_CR_AX = Vector3.Angle( Cross, Axis );
            // A cross product pointing away from the up axis means the goal lies the other way
            // round, so the step is negated.
            if( Angle_CR_AX > 90 )
            {
                needangle *= -1;
            }
            
            Quaternion rq = Quaternion.AngleAxis( needangle, Axis );


            Trans.rotation *= rq;
        }

        if( Input.GetKeyDown( KeyCode.B ) )
        {
            flgb = true;
        }
        if( Input.GetKeyUp( KeyCode.B ) )
        {
            flgb = false;
        }
        if (flgb)
        {
            Vector3 r = Trans.up;
            float a = Speed;
            Turn( r, a );
        }
    }
    /// <summary>
    /// 转弯
    /// </summary>
    /// <param name="_Axis">弯轴</param>
    /// <param name="_angle">转弯角度</param>
    public void Turn( Vector3 _Axis, float _angle )
    {
        Quaternion rq = Quaternion.AngleAxis( _angle, _Axis );
        Vector3 RNewDir = rq * Trans.forward;
        Debug.Log( RNewDir ); 
        Debug.Log( SuitDest( RNewDir )+" == b" );
    }
    /// <summary>
    /// 根据轴向整理目标方向
    /// </summary>
    protected Vector3 SuitDest( Vector3 _dir )
    {
        return Vector3.ProjectOnPlane( _dir, Trans.up ).normalized;
    }
}
