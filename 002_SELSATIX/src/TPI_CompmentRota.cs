/*
 * A job that rotates its owner transform about one local axis from StartAngle to EndAngle over
 * Duration seconds, eased by RotaCurve. Both Begin overloads end the job at once when OwnerTrans
 * is missing, so JobRuner can rely on it being set.
 */
using UnityEngine;
using System.Collections;

public class TPI_CompmentRota : NSJob
{
	public enum RotaAixs
	{
		X=1,
		Y,
		Z

	}
	public float StartAngle;
	public float EndAngle;
	public AnimationCurve RotaCurve;
	public RotaAixs Aixs;

	public override void Begin(EventForJob _event)
	{
		if( OwnerTrans !=null)
		{
			base.Begin(_event);
		}
		else
		{
			End();
		}
	}

	public override void Begin()
	{
		if( OwnerTrans !=null)
		{
			base.Begin();
		}
		else
		{
			End();
		}
	}


	public override void End()
	{
		base.End();
	}

	public override IEnumerator JobRuner ()
	{
		Vector3 CurAxi = Vector3.up;
		switch(Aixs)
		{
			case RotaAixs.X:
				CurAxi = Vector3.right;
				break;
			case RotaAixs.Y:
				CurAxi = Vector3.up;
				break;
			case RotaAixs.Z:
				CurAxi = Vector3.forward;
				break;
		}
		// Only the chosen axis gets an angle, so the other two local Euler angles are set to zero;
		// for example Z with StartAngle 90 gives (0, 0, 90).
		OwnerTrans.localEulerAngles = CurAxi*StartAngle;
		float _initTime = Time.time;
		float p_x = (Time.time - _initTime) / Duration;
		float p_y = 0f;
		float AngleDist = EndAngle - StartAngle;
		while (Time.time - _initTime < Duration)
		{
			p_x = (Time.time - _initTime) / Duration;
			p_y = RotaCurve.Evaluate(p_x);
			OwnerTrans.localEulerAngles = CurAxi*(StartAngle + (AngleDist*p_y));
			yield return 0;
		}
		OwnerTrans.localEulerAngles = CurAxi*EndAngle;
		
		yield return 0;
	}
}
