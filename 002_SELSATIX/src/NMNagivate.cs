/*
 * Path queries built on Unity's NavMesh. FindPath asks NavMesh for the corner points between two
 * positions, GetWay wraps those corners in an NFWay, and NavPos snaps a point onto the mesh. The
 * other two GetWay overloads are empty virtual hooks that subclasses override.
 */
using System.Collections.Generic;
using UnityEngine;
public class NMNagivate : NMSub
{
	public virtual NFWay GetWay(Vector3 _from, Vector3 _to)
	{
		List<Vector3> path = FindPath(_from, _to);
		NFWay res = new NFWay(path.ToArray());
		return res;
	}

	public virtual void GetWay(GameObject obj, Vector3 pos, Vector3 TagetPos)
	{
	}
	public virtual void GetWay(CallWayFunc WayCall, Vector3 pos, Vector3 TagetPos)
	{
	}

	public virtual List<Vector3> FindPath(Vector3 _from, Vector3 _to)
	{
		List<Vector3> res = new List<Vector3>();
		res.Clear();
		NavMeshPath navPath = new NavMeshPath();
		// Area mask -1 allows every area. The success flag this call returns is ignored, and only
		// navPath.corners is read, so the list can come back empty.
		NavMesh.CalculatePath(_from, _to, -1, navPath);
		res.AddRange(navPath.corners);
		return res;
	}

	public Vector3 NavPos(Vector3 pos)
	{
		NavMeshHit info;
		// -1 means all navigation areas are allowed; if no point is found, the input position is returned.
		if (!NavMesh.SamplePosition(pos, out info, 100, -1))
			return pos;
		return info.position;
	}
}
