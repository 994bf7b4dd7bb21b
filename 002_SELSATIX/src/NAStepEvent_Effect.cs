/*
 * Step event that starts an NEffect, passing the owner's first component that implements
 * ISpriteOwner and the action type as an int. The owner lookup runs on the first Do and its result
 * is cached.
 */
using SELSATIX;
using SELSATIX.U3D;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NFrame/NAction/StepEvent/NAStepEvent_Effect")]
public class NAStepEvent_Effect : NAStepEvent
{
	public NEffect Effect;

	private ISpriteOwner SpriteOwner = null;

	public override void Do()
	{
		base.Do();
		// If no component matches, the lookup runs again on the next Do, and null is passed to
		// Begin meanwhile.
		if (SpriteOwner == null)
		{
			GameObject _owner = Step.Action.Manager.Owner.gameObject;
			List<Component> _comps = new List<Component>();
			_owner.GetComponents(_comps);
			foreach (var com in _comps)
			{
				if (com is ISpriteOwner)
				{
					this.SpriteOwner = com as ISpriteOwner;
					break;
				}
			}
		}
		if (Effect != null)
		{
			Effect.Begin(SpriteOwner, (int)Step.Action.Type);
		}
	}
}
