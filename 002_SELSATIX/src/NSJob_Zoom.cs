/*
 * Scales OwnerTrans in local space from From to To over Duration seconds, with Curve mapping the
 * elapsed fraction to progress.
 */
using System.Collections.Generic;
using System.Collections;
using SELSATIX.U3D;
using UnityEngine;


[AddComponentMenu("NFrame/Flow/Job_Zoom")]
public class NSJob_Zoom : NIWindowJob
{
    public Vector3 From;
    public Vector3 To;
    public AnimationCurve Curve;
    #region Override
    public override void Begin()
    {
        if (OwnerTrans != null)
        {
            // Without OwnerTrans it calls End instead of starting.
            base.Begin();

        }
        else
        {
            End();
        }
    }

    public override IEnumerator JobRuner()
    {
        OwnerTrans.localScale = From;
        Vector3 _dist = To - From;

        #region 计算总体差距
        float _initTime = Time.time;
        float _x = (Time.time - _initTime) / Duration;
        float _y = 0.0f;

        while ((Time.time - _initTime) < Duration)
        {
            _x = (Time.time - _initTime) / Duration;
            _y = Curve.Evaluate(_x);
            // Example: From (1,1,1), To (2,2,2) and a curve value of 0.5 give (1.5,1.5,1.5).
            OwnerTrans.localScale = From + _dist * _y;
            yield return new WaitForSeconds(0.03f);
        }
        #endregion 
        // Ends exactly at To; with a Duration of 0 or less only this step runs.
        OwnerTrans.localScale = To;
        yield return 1;
    }
    #endregion
}
