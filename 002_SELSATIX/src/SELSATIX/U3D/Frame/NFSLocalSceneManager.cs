/*
 * Base class for per-scene managers that provides virtual hooks for setup, level-load completion,
 * sub-scene entry, the last scene and scene entry. Init is an int iterator so an override can
 * yield while it waits. Each hook is empty by default, and EnterSubScene returns false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SELSATIX.U3D.Frame
{
    /// <summary>
    /// NSceneManger 游戏关卡管理器.
    /// 
    /// 1. 利用Init()方法进行关卡的前置初始化，可内嵌yield操作在Init内部进行等待.
    /// 2. 利用OnLevelLoadFinish()来处理关卡加载过后，需要做的跳转操作，如subsc,map,以及剧情播放.
    /// 3. 利用OnEnterCurrentScene()，进行创建新的对象，加载资源，分配内存，创建，进行加载过后的角色初始化
    /// 
    /// </summary>
    public class NFSLocalSceneManager : MonoBehaviour
    {


        public virtual IEnumerator<int> Init()
        {
          yield return 0;
        }

        public virtual void OnLevelLoadFinish()
        {

        }

        /// <summary>
        /// 进入当前场景的入口函数.
        /// </summary>
        /// <param name="_Index"></param>
        /// <returns></returns>
        public virtual bool EnterSubScene(int _Index)
        {
            return false;
        }


        public virtual void OnLevelLastScene()
        {

        }

        public virtual void OnEnterCurrentScene()
	    {
		  
	    }

    }
}
