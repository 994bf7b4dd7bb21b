using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 主城界面根节点
/// </summary>
public class TPMainCityModural_Root : MonoBehaviour {
    /// <summary>
    /// 单例
    /// </summary>
    private static TPMainCityModural_Root m_Instance;

    /// <summary>
    /// 炼金台
    /// </summary>
    public TPMain_Alchemy m_Alchemy;

    /// <summary>
    /// 建筑
    /// </summary>
    public TP_BuildingSystem m_Building;

    /// <summary>
    /// 生产
    /// </summary>
    public TP_ResProduction m_Production;

    /// <summary>
    /// 商店
    /// </summary>
    public TP_Store m_Store;

    /// <summary>
    /// 工坊
    /// </summary>
    public TP_WorkShop m_WordShop;

    /// <summary>
    /// 成就
    /// </summary>
    public TP_AchievementSystem m_Achievement;

    #region 属性
    /// <summary>
    /// 单例
    /// </summary>
    public static TPMainCityModural_Root Instance
    {
        get { return m_Instance; }
    }
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // Only the first instance becomes the singleton; later instances stay alive but are not
        // reachable through Instance.
        if (m_Instance == null)
        {
            m_Instance = this;
        }
    }

    /// <summary>
    /// Start
    /// </summary>
    /// <returns></returns>
    IEnumerator Start()
    {
        // Init is broadcast only after a fixed two second delay and once the formula system
        // reports ready, because the store and workshop query it when they build their lists.
        yield return new WaitForSeconds(2.0f);
        while (NFormulaSystem.Instance == null || NFormulaSystem.Instance.IsReady == false)
        {
            yield return null;
        }
        yield return null;
        // Reaches every child component with an Init method, so the store and workshop start from
        // here; missing receivers are not an error.
        BroadcastMessage("Init",  SendMessageOptions.DontRequireReceiver);
    }
    #endregion
}
