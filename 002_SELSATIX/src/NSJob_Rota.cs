/*
 * Rotates OwnerTrans by the Euler angles in Rota, spread evenly over Duration seconds.
 */
using System.Collections.Generic;
using System.Collections;
using SELSATIX.U3D;
using UnityEngine;

[AddComponentMenu("NFrame/Flow/Job_Rota")]
public class NSJob_Rota : NSJob
{
    public Vector3 Rota = Vector3.zero;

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
        if (Duration <= 0.0f)
        {
            // A Duration of 0 or less becomes 0.1, which keeps the division below finite.
            Duration = 0.1f;
        }
        #region 计算总体差距


        float _initTime = Time.time;
        float _pass = Time.time - _initTime;

        Vector3 _d = (Rota) / Duration;
        while ((Time.time - _initTime) < Duration)
        {
            float _now = Time.time - _initTime;
            // Each step turns by the elapsed time times the rate, e.g. Rota (0,90,0) over 2 s
            // turns 45 degrees per second.
            OwnerTrans.Rotate((_now - _pass) * _d);
            _pass = _now;
            yield return new WaitForSeconds(0.03f);
        }
        // Turns the rest of Rota left after the last step.
        OwnerTrans.Rotate((Duration - _pass) * _d);
        #endregion 



        // One more yield before the job ends.
        yield return 1;



    }
    #endregion
}
