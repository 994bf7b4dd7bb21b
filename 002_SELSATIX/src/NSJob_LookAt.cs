/*
 * Turns OwnerTrans from facing along From to facing along To over Duration seconds, with Curve
 * shaping the blend between the two directions.
 */
using System.Collections.Generic;
using System.Collections;
using SELSATIX.U3D;
using UnityEngine;

public class NSJob_LookAt : NSJob
{
    public Vector3 To;
    public AnimationCurve Curve;

    public Vector3 From = Vector3.forward;

    #region Override
    public override void Begin()
    {
        // Without OwnerTrans it calls End, which acts only when the job is already running.
        if (OwnerTrans != null)
        {
            base.Begin();

        }
        else
        {
            End();
        }


    }

    public override IEnumerator JobRuner()
    {
        Vector3 _from = OwnerTrans.position + From;
        Vector3 _to = OwnerTrans.position + To;

        OwnerTrans.LookAt(_from,OwnerTrans.up);

        Vector3 _dist = To - From;


        #region 计算总体差距


        float _initTime = Time.time;
        float _x = (Time.time - _initTime) / Duration;
        float _y = 0.0f;

        Vector3 _dir = Vector3.one;


        while ((Time.time - _initTime) < Duration)
        {
            _x = (Time.time - _initTime) / Duration;

            _y = Curve.Evaluate(_x);

            // Example: From (0,0,1), To (1,0,0) and a curve value of 0.5 give (0.5,0,0.5),
            // normalised to a facing halfway between the two.
            _dir = From + _dist * _y;
            _dir.Normalize();


            OwnerTrans.LookAt(OwnerTrans.position + _dir, OwnerTrans.up);
            yield return new WaitForSeconds(0.03f);
        }
        #endregion 

        // Snaps to To at the end, since the last loop step can stop short of a fraction of 1.
        OwnerTrans.LookAt(_to,OwnerTrans.up);

        yield return 1;



    }
    #endregion
}
