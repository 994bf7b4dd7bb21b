/*
 * Turns a detector's normalised target position into a world-space camera point inside this
 * object's local area. It stays disabled until SetCamera gives it a detector, and Release disables
 * it again.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class NCameraPosControler : MonoBehaviour 
{
	public float DectRangeX;
	public float DectRangeZ;

	private Transform mTrans;
	private NCameraTargetDector mDector;

	void Awake()
	{
		mTrans = transform;
		enabled = false;
	}

	public void SetCamera(NCameraTargetDector _Dector, NPCameraFollow _Camera)
	{
		if(_Dector == null || _Camera == null)
		{
			return ;
		}
		mDector = _Dector;
		if(!enabled)
		{
			enabled = true;
		}
	}

	public void Release()
	{
		enabled = false;
		mDector = null;
	}

	public Vector3 GetCameraPos()
	{
		Vector3 MovePos = Vector3.one;
		if(mDector!=null)
		{
			Vector2 Dect = mDector.GetTargetPos();
			// Each unit covers half the range: with DectRangeX 10 and a detector value of 0.5, the
			// local x is 2.5. Without a detector, Vector3.one is returned.
			float TargetX = DectRangeX * Dect.x / 2.0f;
			float TargetZ = DectRangeZ * Dect.y / 2.0f;
			MovePos = mTrans.TransformPoint(new Vector3(TargetX,0,TargetZ));

		}
		return MovePos;
	}
	
}
