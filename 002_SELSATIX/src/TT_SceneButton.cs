/*
 * Button handler that asks NFrame to load the scene selected in m_ToScene.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using SELSATIX.Message;

public class TT_SceneButton : MonoBehaviour 
{
    public NFSceneManager.SceneNameMacro m_ToScene;

    public void OnButtonClick()
    {
        NFrame.LoadScene(m_ToScene);
    }
}
