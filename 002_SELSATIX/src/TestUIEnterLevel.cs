/*
 * On click, the default sc_Intro target switches to sub-level m_SubLevelIndex within the current
 * level; any other target loads that scene instead.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;

public class TestUIEnterLevel : MonoBehaviour 
{
    public int m_SubLevelIndex;    
    public NFSceneManager.SceneNameMacro m_TargetScene = NFSceneManager.SceneNameMacro.sc_Intro;
    
    public void OnButtonClick()
    {
        if(m_TargetScene == NFSceneManager.SceneNameMacro.sc_Intro)
        {
            NFrame.SwitchSceneInLevel(m_SubLevelIndex);
        }
        else
        {
            NFrame.LoadScene(m_TargetScene);
        }
    }
}
