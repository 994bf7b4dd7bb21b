using UnityEngine;

public class EGAssistantAim : MonoBehaviour {
	public float m_Distance;
	public float m_AimAngle;
	public int m_MaxCount;

	public void OnBattleSystemClose() {
		enabled = false;
	}
	/// <summary>
	/// 寻敌 (得到一个可以用来瞄准的目标)
	/// </summary>
	/// <returns>The aim target.</returns>
	public Transform GetAimTarget() {
		// Both overloads currently always return null, so callers must handle having no aim
		// target.
		Transform outTarget = null;
		return outTarget;
	}
	/// <summary>
	///  有距离和角度的寻敌
	/// </summary>
	/// <returns>The aim target.</returns>
	/// <param name="_Distance">Distance.</param>
	/// <param name="_Angle">Angle.</param>
	public Transform GetAimTarget(float _Distance, float _Angle) {
		Transform outTarget = null;
		return outTarget;
	}
}
