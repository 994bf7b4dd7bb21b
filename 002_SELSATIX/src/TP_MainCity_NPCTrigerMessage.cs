/*
 * Opens a named window from a main-city NPC once the hero is within m_MinDistance of it.
 * OnPointHit either acts at once or, when the hero is too far, starts WaitForProcess and enables
 * the component so FixedUpdate steps that iterator. On arrival the iterator calls back into
 * OnPointHit through to_Point_Ex, and the distance check then passes. The shortcut buttons set the
 * window name; only the garrison button goes through the distance check, while the others post the
 * open message directly.
 */
using UnityEngine;
using System.Collections;

public class TP_MainCity_NPCTrigerMessage : MonoBehaviour 
{
    #region 内部变量

    // 触发的窗口名称
	public string m_OpenWindowName;

    // 条件点
    public float m_MinDistance = 1.0f;
    public delegate void To_Point_Ex();
    public To_Point_Ex to_Point_Ex;

    // viaGuide寻路结果
    public Transform m_Hero;
    public  NAType m_TalkAction;
    IEnumerator m_PorcessIT;
    float m_StartTime;

    #endregion

    #region 功能接口

    // 到达点
    public void OnPointHit()
    {
        if (m_Hero == null)
        {
            return;
        }
        if (Vector3.Magnitude(m_Hero.position - transform.position) > m_MinDistance)
        {
            m_PorcessIT = WaitForProcess();
            enabled = true;
            // Re-enters this method after arrival, so the talk action and the window open run only
            // once the hero is close.
            to_Point_Ex = OnPointHit;
            return;
        }
        if (m_TalkAction != NAType.atNone)
        {
            NUnit hero = m_Hero.GetComponent<NUnit>();
            if (hero != null)
            {
                hero.AM.Play(m_TalkAction);
            }
            NUnit thisUnit = GetComponent<NUnit>();
            if (thisUnit != null && thisUnit.AM != null)
            {
                thisUnit.AM.Play(m_TalkAction);
            }
        }
        SELSATIX.U3D.Frame.NFrame.MessagePool.Add((int)NSMainCitytMessage.LoadTargetWindow, "OpenWindow", ReceiverKey.NO_ALL, 0, 0, m_OpenWindowName);
    }
    // 小镇左侧功能指引-兵营——为防止远程导表问题，临时加上的材质指引
    public void But_Win_Garrison()
    {
        m_OpenWindowName = "UI_Garrison_Window";
        OnPointHit();
    }
    // 小镇左侧功能指引-商店——为防止远程导表问题，临时加上的材质指引
    public void But_Win_Shop()
    {
        m_OpenWindowName = "UI_Shop_Window";
        SELSATIX.U3D.Frame.NFrame.MessagePool.Add((int)NSMainCitytMessage.LoadTargetWindow, "OpenWindow", ReceiverKey.NO_ALL, 0, 0, m_OpenWindowName);
    }
    // 小镇左侧功能指引-兑换所——为防止远程导表问题，临时加上的材质指引
    public void But_Win_Diamonds()
    {
        m_OpenWindowName = "UI_DiamondShop_Window";
        SELSATIX.U3D.Frame.NFrame.MessagePool.Add((int)NSMainCitytMessage.LoadTargetWindow, "OpenWindow", ReceiverKey.NO_ALL, 0, 0, m_OpenWindowName);
    }
    // 小镇左侧功能指引-斗技场——为防止远程导表问题，临时加上的材质指引
    public void But_Win_Recomend()
    {
        m_OpenWindowName = "UI_Recomend_Window";
        SELSATIX.U3D.Frame.NFrame.MessagePool.Add((int)NSMainCitytMessage.LoadTargetWindow, "OpenWindow", ReceiverKey.NO_ALL, 0, 0, m_OpenWindowName);
    }
    // 小镇左侧功能指引-签到——为防止远程导表问题，临时加上的材质指引
    public void But_Win_Sign()
    {
        m_OpenWindowName = "UI_Sign_Window";
        SELSATIX.U3D.Frame.NFrame.MessagePool.Add((int)NSMainCitytMessage.LoadTargetWindow, "OpenWindow", ReceiverKey.NO_ALL, 0, 0, m_OpenWindowName);
    }
    #endregion

    #region 内部实现

    IEnumerator WaitForProcess()
    {
        // 目标对话创建需要一定时间，故此处交还一帧确保可以重试
        m_StartTime = Time.time;
        yield return null;

        // 寻路
        NUnit HeroUnit = m_Hero.GetComponent<NUnit>();
        Vector3 Pos = (m_Hero.position - transform.position).normalized;
        Pos.y = 0;
        // The target lies on the line from the NPC toward the hero, at m_MinDistance - 1 from the
        // NPC. A distance of 3.0 gives a point 2 units out, inside the 3-unit radius, while the
        // default 1.0 targets the NPC's own position.
        Pos = transform.position + Pos * (m_MinDistance - 1.0f);
        HeroUnit.AM.Play(NAType.stMoveTo, Pos);

        // 交还一帧确保寻路开始
        yield return null;

        // 等待到达目的地，或失败
        bool Res = false;
        // Gives up 10 seconds after the iterator's first step; Res stays false and the callback is
        // skipped.
        while (Time.time - m_StartTime < 10.0f)
        {
            float distance = Vector3.Magnitude(m_Hero.position - transform.position);
            if (distance < m_MinDistance)
            {
                Res = true;
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        if (Res && to_Point_Ex!=null)
        {
            to_Point_Ex();
        }
    }

    void FixedUpdate()
    {
        if (m_PorcessIT != null)
        {
            // Each physics step runs the iterator to its next yield without inspecting the yielded
            // object. The component disables itself once the iterator ends or when there is none.
            if (!m_PorcessIT.MoveNext())
            {
                m_PorcessIT = null;
                enabled = false;
            }
        }
        else
        {
            enabled = false;
        }
    }

    #endregion
}
