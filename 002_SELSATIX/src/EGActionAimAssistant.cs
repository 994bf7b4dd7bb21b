using UnityEngine;
using Norribex;

/// <summary>
/// 瞄准动作。
/// </summary>
public class EGActionAimAssistant : MonoBehaviour {
	/// <summary> 距离 </summary>
	public float _Distance;
	/// <summary> 角度 </summary>
	public float _Angle;
	
	/// <summary> 当前目标 </summary>
	private Transform CurrentTarget;
	
	/// <summary>
	/// Draws a unit cube at the current target in the editor. Nothing is drawn while there is no
	/// target.
	/// </summary>
	void OnDrawGizmos()
	{
		if(CurrentTarget != null) {
			Gizmos.DrawCube(CurrentTarget.position , Vector3.one);
		}
	}
}
