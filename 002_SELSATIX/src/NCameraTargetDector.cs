/*
 * Reports where the followed target sits within this object's local detection area, with x and z
 * each scaled to [-1, 1].
 */
using UnityEngine;

[ExecuteInEditMode()]
public class NCameraTargetDector : MonoBehaviour 
{
	public float DectRangeX;		//空间区域内的检测范围
	public float DectRangeZ;
	private Transform mTarget;		//镜头跟随的目标对象
	private Transform mTrans;		//检测器自身对象

	void Awake()
	{
		mTrans = transform;
	}
	public void SetTarget(Transform _Target)
	{
		if(_Target == null)
		{
			return ;
		}
		mTarget = _Target;
	}

	public void Release()
	{
		mTarget = null;
	}

	//该坐标是无单位的，区间为[-1到1]
	public Vector2 GetTargetPos()
	{
		if(mTarget == null)
		{
			return Vector2.zero;
		}
		Vector3 Dect = mTrans.InverseTransformPoint(mTarget.position);
		// Local coordinates are divided by half the range and clamped: with DectRangeX 8, local x
		// 2 gives 0.5 and local x 6 gives 1. With no target, zero (the centre) is returned.
		return new Vector2(Mathf.Clamp(2.0f * Dect.x / DectRangeX,-1.0f,1.0f),Mathf.Clamp(2.0f * Dect.z / DectRangeZ,-1.0f,1.0f));
	}
}
