/*
 * Scene-wide access point to one map's subsystems. The NMap that most recently ran Awake becomes
 * Instance. The static Nav, RouteMan and Terrain properties return that map's navigator, route
 * manager and terrain, and each property returns null while no NMap has awoken.
 */
using UnityEngine;

/// <summary>
/// 地图
/// </summary>
public class NMap : MonoBehaviour
{
    protected static NMap m_Instance;

    /// <summary>
    /// 导航器
    /// </summary>
    public NMNagivate m_Nav;
    /// <summary>
    /// 路线管理器
    /// </summary>
    public NMRouteManager m_RouteMan;

    public NMTerrain m_Terrain;

    public static NMap Instance
    {
        get { return m_Instance; }
    }

    // Use this for initialization
    void Awake()
    {
        // Set unconditionally, so with several maps the last one to awake is the one used.
        m_Instance = this;
        // 寻找路径管理器
        if (m_RouteMan == null)
        {
            // A reference assigned in the inspector is kept. Otherwise the first match on this
            // object or its active children is used.
            m_RouteMan = GetComponentInChildren<NMRouteManager>();
        }
        // 寻找导航器
        if (m_Nav == null)
        {
            m_Nav = GetComponentInChildren<NMNagivate>();
        }
        // 寻找地形
        if (m_Terrain == null)
        {
            m_Terrain = GetComponentInChildren<NMTerrain>();
        }
    }

    /// <summary>
    /// 导航器
    /// </summary>
    public static NMNagivate Nav
    {
        get
        {
            if (m_Instance == null)
                return null;

            // While the reference is still unset, the children are searched again on every access,
            // so a navigator added after Awake is still found.
            if (m_Instance.m_Nav == null)
                m_Instance.m_Nav = m_Instance.gameObject.GetComponentInChildren<NMNagivate>();
            return m_Instance.m_Nav;
        }
    }

    /// <summary>
    /// 路线管理
    /// </summary>
    public static NMRouteManager RouteMan
    {
        get
        {
            if (m_Instance == null)
                return null;

            if ( m_Instance.m_RouteMan == null )
                m_Instance.m_RouteMan = m_Instance.gameObject.GetComponentInChildren<NMRouteManager>();
            return m_Instance.m_RouteMan;
        }
    }

    /// <summary>
    /// 地形管理
    /// </summary>
    public static NMTerrain Terrain
    {
        get
        {
            if (m_Instance == null)
                return null;

            if (m_Instance.m_Terrain == null)
                m_Instance.m_Terrain = m_Instance.gameObject.GetComponentInChildren<NMTerrain>();
            return m_Instance.m_Terrain;
        }
    }

}
