using UnityEngine;

/// <summary>
/// 自动关闭动画功能模块
/// </summary>
public class TPI_AniNodeAutoColse : MonoBehaviour {
    /// <summary>
    /// 动画的类型
    /// CanBeActiveForOther：可以被其他组建激活
    /// CannotBeActiveForOther：不可被其他组件激活
    /// </summary>
    public enum AniNodeActiveTpye
    {
        CanBeActiveForOther=1,
        CannotBeActiveForOther=2,
    }
    /// <summary>
    /// 独立设置类型
    /// </summary>
    public AniNodeActiveTpye CurTpye;

    /// <summary>
    /// 隐藏
    /// </summary>
    public void CloseAniNode()
    {

        gameObject.SetActive(false);

    }

}
