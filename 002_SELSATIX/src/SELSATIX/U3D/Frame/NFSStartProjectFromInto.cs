/*
 * When the framework is not done or has no scene manager, Awake loads the intro scene, so a scene
 * opened directly still starts through the intro.
 */
using UnityEngine;



namespace SELSATIX.U3D.Frame
{
    /// <summary>
    /// 启动游戏转移到Into界面，如果不是从这里启动，只能启动到此场景
    /// </summary>
    public class NFSStartProjectFromInto : MonoBehaviour
    {
        void Awake()
        {
            if (!NFrame.IsDone() || NFrame.SceneManager == null)
            {
                //文件系统未创建，从此界面启动
                Application.LoadLevel(NFSceneManager.GetSceneName(NFSceneManager.SceneNameMacro.sc_Intro));
            }
        }
    }
}
