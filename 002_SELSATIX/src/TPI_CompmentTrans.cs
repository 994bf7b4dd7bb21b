/*
 * A job that moves its owner from From's local position to To's over Duration seconds, eased by
 * Curve, and ends at once if OwnerTrans is missing. If From or To is unset, the runner yields
 * nothing and the owner stays where it is.
 */
using UnityEngine;
using System.Collections;

public class TPI_CompmentTrans : NSJob {

	public RectTransform From;
	public RectTransform To;
	public AnimationCurve Curve;


	public override void Begin(EventForJob _event)
	{
		if(OwnerTrans !=null)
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
		if(OwnerTrans !=null)
		{
			base.Begin();
		}
		else
		{
			End();
		}
	}

	public override IEnumerator JobRuner ()
	{
		if(From !=null && To !=null)
		{
			OwnerTrans.localPosition = From.localPosition;
			Vector3 reFrom = To.localPosition - From.localPosition; 
			float _initTime = Time.time;
			float p_x = (Time.time - _initTime) / Duration;
			float p_y = 0f;
			while (Time.time - _initTime < Duration)
			{
				p_x = (Time.time - _initTime) / Duration;
				p_y = Curve.Evaluate(p_x);
				// The curve value scales the whole offset, so 0.5 places the owner halfway.
				OwnerTrans.localPosition = From.localPosition + reFrom*p_y;
				yield return 0;
			}
			OwnerTrans.localPosition = To.localPosition;
			yield return 1;
		}
	}
}
