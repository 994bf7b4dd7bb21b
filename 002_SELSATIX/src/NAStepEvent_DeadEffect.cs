/*
 * Step event that re-initialises every DeadEffect component on mTrans. The components are cached
 * once in Start, so components added afterwards are not seen.
 */
using UnityEngine;

public class NAStepEvent_DeadEffect : NAStepEvent
{
	public Transform mTrans;

	private DeadEffect[] DeadEffectArray = null;

	/// <summary>
	/// base.Start is not called, so Step stays unset in this subclass.
	/// </summary>
	protected override void Start()
	{
		if (mTrans != null)
		{
			DeadEffectArray = mTrans.GetComponents<DeadEffect>();
		}
	}

	public override void Do()
	{
		if (mTrans != null)
		{
			if (DeadEffectArray == null)
				return;

			for (int i = 0; i < DeadEffectArray.Length; ++i)
            {
				DeadEffectArray[i].Init();
            }
		}
	}
}
