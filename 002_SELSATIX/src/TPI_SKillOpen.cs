/*
 * Hooks a button in Awake to post message 11720, with two string arguments, to the frame's message
 * pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPI_SKillOpen : MonoBehaviour {

	public Button OpenSkillWindowButton;
	// Use this for initialization
	void Awake () {
		OpenSkillWindowButton.onClick.AddListener(OpenSKillWindow);
	}

	public void OpenSKillWindow()
	{
		SELSATIX.U3D.Frame.NFrame.MessagePool.Add(11720,"OpenButton","NO_ALL");
	}	

}
