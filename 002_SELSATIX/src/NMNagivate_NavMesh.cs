/*
 * Overrides the callback form of GetWay: it computes the NavMesh path at once and passes it to the
 * callback as an NFWay before returning.
 */
using UnityEngine;
using System.Collections.Generic;
public class NMNagivate_NavMesh : NMNagivate
{
	public override void GetWay(CallWayFunc WayCall, Vector3 pos, Vector3 TagetPos)
	{
		base.GetWay(WayCall, pos, TagetPos);
		List<Vector3> path = FindPath(pos, TagetPos);
		NFWay res = new NFWay(path.ToArray());
		WayCall(res);
	}
}
