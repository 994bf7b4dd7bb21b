/*
 * On the first entry into the game only, clears that flag, hides the UI root, waits m_Delay
 * seconds and plays the camera animation, then shows the UI again when it finishes.
 */
using UnityEngine;
using System.Collections;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D;

/// <summary>
///  专门触发镜头动画的类别 
/// </summary>
public class TT_PlayCameraFX : MonoBehaviour
{
	public NCameraFXDriver m_Driver;
	public GameObject m_UIRoot;

	public float m_Delay = 1.2f;

	private IEnumerator Start()
	{
		if (NFrame.FirstInGame)
		{
			//关闭主界面的显示
			NFrame.FirstInGame = false;
			if (m_UIRoot != null) { m_UIRoot.SetActive(false); }

			//等待更新后启动
			yield return new WaitForSeconds(m_Delay);
			m_Driver.PlayCameraAnim(OnAnimFinish);
		}
	}

	private void OnAnimFinish()
	{
		if (m_UIRoot != null) { m_UIRoot.SetActive(true); }
	}

}
