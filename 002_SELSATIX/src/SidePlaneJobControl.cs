/*
 * Toggles a side panel open or closed by starting one of two jobs. Every child Button stays
 * disabled until the started job reports done, and then isClose flips and the buttons come back.
 * JobDoing blocks a second toggle while a job runs.
 */
using UnityEngine;
using UnityEngine.UI;
public class SidePlaneJobControl : MonoBehaviour 
{
    public NSJob OpenJob;
    public NSJob CloseJob;
    /// <summary>
    /// 按下后
    /// </summary>
    public Image Tip;
    Button [] InPlaneButtons;
    public bool isClose = false;
    public bool JobDoing = false;
    void Awake()
    {
        // Passing true also collects buttons on inactive children, so the whole panel is locked.
        InPlaneButtons = GetComponentsInChildren<Button>(true);
    }
    /// <summary>
    /// 执行开关操作
    /// </summary>
    public void DoJob()
    {
        if (JobDoing)
            return;
        if (isClose)
        {
            if (OpenJob != null)
                OpenJob.Begin(OnJobEnd);
        }
        else
        {
            if (CloseJob != null)
                CloseJob.Begin(OnJobEnd);
        }
        // The buttons lock and JobDoing is set whether or not a job was started; only a done job
        // reported to OnJobEnd unlocks them.
        CloseButtons();
        JobDoing = true; 

    }
    void CloseButtons()
    {
        foreach (Button btn in InPlaneButtons)
        {
            btn.enabled = false;
        }

    }
    void OpenButttons()
    {
        foreach (Button btn in InPlaneButtons)
        {
            btn.enabled = true;
        }
    }
    /// <summary>
    /// 创建介绍的按钮
    /// </summary>
    public void CreatTip(Button Btn)
    {
        if (Btn == null)
            return;
        Image tImage = (Image)Instantiate(Tip);
        // The tip goes under the button's first child and is reset to its local origin, with no
        // rotation and unit scale.
        tImage.rectTransform.SetParent(Btn.transform.GetChild(0));
        tImage.transform.localPosition = Vector3.zero;
        tImage.transform.localRotation = Quaternion.identity;
        tImage.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// 执行完按键处理
    /// </summary>
    /// <param name="job"></param>
    public void OnJobEnd(NSJob job)
    {
        // Only a job in the jsDone state flips the open/closed flag and unlocks the panel; any
        // other state leaves it locked.
        if (job.State == SELSATIX.U3D.NLDoingState.jsDone)
        {
            if (isClose)
                isClose = false;
            else
                isClose = true;
            JobDoing = false;
            OpenButttons();
        }
    }
    
}
