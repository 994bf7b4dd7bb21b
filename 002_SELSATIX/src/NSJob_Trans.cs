/*
 * Moves OwnerTrans in local space from From to To over Duration seconds, with Curve mapping the
 * elapsed fraction to progress.
 */
using System.Collections.Generic;
using System.Collections;
using SELSATIX.U3D;
using UnityEngine;


[AddComponentMenu("NFrame/Flow/Job_trans")]
public class NSJob_Trans : NSJob
{
    public Vector3 From;
    public Vector3 To;
    public AnimationCurve Curve;

    #region Override
    public override void Begin()
    {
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
        OwnerTrans.localPosition = From;


        Vector3 _dist = To - From;


        #region 计算总体差距


        float _initTime = Time.time;
        float _x = (Time.time - _initTime) / Duration;
        float _y = 0.0f;

        while((Time.time - _initTime) < Duration)
        {
            _x = (Time.time - _initTime) / Duration;

            _y = Curve.Evaluate(_x);

            // Example: From (0,0,0), To (10,0,0), Duration 2, 0.5 s in: the fraction is 0.25, and
            // a linear curve puts the object at (2.5,0,0).
            OwnerTrans.localPosition = From + _dist * _y;

            yield return new WaitForSeconds(0.03f);
        }
        #endregion 

        // Snaps to To; with a Duration of 0 or less the loop never runs and only this step
        // applies.
        OwnerTrans.localPosition = To;

        yield return 1;



    }
    #endregion
}
