/*
 * Main-city scene manager that chooses which of two object sets to show on entry. Init registers
 * it with the message pool and, after one yield, uses the first-entry layout when the previous
 * scene was the intro; otherwise OnSecondEnter decides from the stored HeroBattleRes value. It
 * implements the message receiver contract but handles no messages and requests none, and it
 * unregisters when destroyed.
 */
using UnityEngine;
using SELSATIX.U3D.Frame;
using SELSATIX.Message;
using System.Collections.Generic;
using System.Collections;

public class TP_scMainCity_ProcedureSequence : NFSLocalSceneManager, IMessageReceiver
{
    #region	字符常量
    /// <summary>
    /// Key under which the first entry stores "-1", and from which OnSecondEnter reads the value
    /// back.
    /// </summary>
    public const string HeroBattleRes = "HeroBattleRes";
    #endregion

    #region		编辑器可配置数值
    // 首次登入需要显示的目标场景物件
    public GameObject[] FirstActiveObjects;

    // 非首次登入需要显示的目标场景物件
    public GameObject[] SecondActiveObejcts;
    #endregion

    void Start()
	{
		if (NFrame.MessagePool != null)
		{
			NFrame.MessagePool.Register(this);
		}
	}

	public override IEnumerator<int> Init()
	{
		// 初始化阶段，将自己注册到MessagePool中
		if (NFrame.MessagePool != null)
        {
			NFrame.MessagePool.Register(this);
		}
        yield return 0;
		
        if(NFrame.SceneManager.GetLastScene() == NFSceneManager.SceneNameMacro.sc_Intro)
        {
            OnFirstEnter();
        }
        else
        {
            OnSecondEnter();
        }
	}
    // 首次登入
    void OnFirstEnter()
    {
        // 隐藏非首次登入场景
        if (SecondActiveObejcts != null && SecondActiveObejcts.Length > 0)
        {
            foreach (GameObject item in SecondActiveObejcts)
            {
                if (item != null)
                {
                    item.SetActive(false);
                }
            }
        }

        // 显示首次登入场景物件
        if (FirstActiveObjects != null && FirstActiveObjects.Length > 0)
        {
            foreach (GameObject item in FirstActiveObjects)
            {
                if (item != null)
                {
                    item.SetActive(true);
                }
            }
        }

        // Resets the stored result, so later non-intro entries keep the first-entry layout until
        // it becomes 0.
        NSavingManager.SaveString(HeroBattleRes, "-1");
    }

    // 非首次登入
    void OnSecondEnter()
    {
        // A missing key reads as "-1"; a stored value that is not an integer makes int.Parse
        // throw.
        int HeroBattleResValue = int.Parse(PlayerPrefs.GetString(HeroBattleRes, "-1"));
        // Any value but 0, including the "-1" default, repeats the first-entry layout; only 0
        // switches to the second set.
        if (HeroBattleResValue != 0)
        {
            // 隐藏非首次登入场景
            if (SecondActiveObejcts != null && SecondActiveObejcts.Length > 0)
            {
                foreach (GameObject item in SecondActiveObejcts)
                {
                    if (item != null)
                    {
                        item.SetActive(false);
                    }
                }
            }

            // 显示首次登入场景物件
            if (FirstActiveObjects != null && FirstActiveObjects.Length > 0)
            {
                foreach (GameObject item in FirstActiveObjects)
                {
                    if (item != null)
                    {
                        item.SetActive(true);
                    }
                }
            }
            return;
        }

        // 显示非首次登入场景
        if (SecondActiveObejcts != null && SecondActiveObejcts.Length > 0)
        {
            foreach (GameObject item in SecondActiveObejcts)
            {
                if (item != null)
                {
                    item.SetActive(true);
                }
            }
        }

        // 隐藏首次登入场景物件
        if (FirstActiveObjects != null && FirstActiveObjects.Length > 0)
        {
            foreach (GameObject item in FirstActiveObjects)
            {
                if (item != null)
                {
                    item.SetActive(false);
                }
            }
        }
    }

	#region 信息管理器相关
	public void OnHandleMSG(int _ID, string _Sender, string _Reciver, int _LParam, int _HParam, System.Object _Data)
	{

	}

	public List<int> GetInterestMSGsID()
	{
		// Returns a new empty list on each call, so no message IDs are requested.
		List<int> List = new List<int>();
		return List;
	}

	public void OnDestroy()
	{
		if (NFrame.MessagePool != null)
		{
			NFrame.MessagePool.Unregister(this);
		}
	}

	#endregion
}
