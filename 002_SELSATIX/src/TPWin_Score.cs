using UnityEngine;

public class TPWin_Score : TPUIWindow {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Both buttons open the same settings window.
    /// </summary>
    public void OnBut_ToClick()
    {
        print("OnBut_ToClick");
        UIManager.OpenWindow("UI_Setting_Window");
    }

    public void OnBut_NextClick()
    {
        print("OnBut_NextClick");
        UIManager.OpenWindow("UI_Setting_Window");
    }
}
