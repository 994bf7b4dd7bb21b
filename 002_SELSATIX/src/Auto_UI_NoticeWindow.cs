/*
 * Opens a notice window once, after scene index 1 has loaded. Each frame it looks for a
 * UI_Notice_Window child under the TestUIRoot object. The first time both exist, it activates the
 * window and sets haveShow, which stops the search. OpenNoticeWindow opens the same window after a
 * delay in seconds.
 */
using UnityEngine;
using System.Collections;

public class Auto_UI_NoticeWindow : MonoBehaviour {
    public GameObject NoticeWindow;
    public bool haveShow = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (!haveShow && Application.loadedLevel == 1)
        {
            if (GameObject.Find("TestUIRoot") && GameObject.Find("TestUIRoot").transform.FindChild("UI_Notice_Window"))
            {
                NoticeWindow = GameObject.Find("TestUIRoot").transform.FindChild("UI_Notice_Window").gameObject;
                if (NoticeWindow)
                {
                    NoticeWindowOpen();
                    haveShow = true;
                }
            }
        }
	}

    public IEnumerator OpenNoticeWindow(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        NoticeWindowOpen();
    }

    public void NoticeWindowOpen()
    {
        if (NoticeWindow)
        {
            NoticeWindow.SetActive(true);
        }
        else
        {
            Debug.Log("Error");
        }
    }
}
