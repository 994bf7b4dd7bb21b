/*
 * Tracks tutorial progress as a counter that only moves forward, with one global instance
 * registered in Awake. Awake resets the counter to 0 and creates the point queue if none exists;
 * GoNextProcess adds one to the counter with no upper bound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 新手引导流程控制
/// </summary>
public class TT_GameProcessControl : MonoBehaviour
{
	/// <summary>
	/// 单例对象
	/// </summary>
	public static TT_GameProcessControl m_Instance;
	/// <summary>
	/// 游戏流程类型枚举
	/// </summary>
	public enum emProcessTpye
	{
		HelloWorld = 0,
		GotoSingleBattle,
		GotoSingleBattleDoor,
		GotoGroupBattle,
		ProcessFinish,
		/// <summary>
		/// Over shares the value 4 with ProcessFinish.
		/// </summary>
		Over = ProcessFinish,
	}
    /// <summary>
    /// 当前进行到某一个引导阶段的标志
    /// </summary>
    public int CurrentProcess;
    /// <summary>
    /// 用列表记录创建的点
    /// </summary>
    public Queue<Vector3> SavePoint;

    void Awake()
    {
        m_Instance = this;
        CurrentProcess = 0;
        if (SavePoint == null)
        {
            SavePoint = new Queue<Vector3>();
            SavePoint.Clear();
        }               
    }

    public void GoNextProcess()
    {
        CurrentProcess++;
    }
    
}
