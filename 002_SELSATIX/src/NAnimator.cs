using UnityEngine;

/// <summary>
/// Limits which up axis a turn may use.
/// </summary>
public enum NATurnAxis
{
    taAny,              // 没有约定
    taWorldUp,          // 仅世界Up
    taOwnerUp,          // 仅自身Up
}

/// <summary>
/// How a new action request joins the one already running.
/// </summary>
public enum NACallOpterator
{
    coStepIn,       // 继续原有步伐
    coRestart,      // 重头开始
    coAdditional,   // (辅助动作)原有步伐之上

}

/// <summary>
/// How playback advances from the current step.
/// </summary>
public enum NAStepModel
{
    asmNone,        // 将继续播放，不更改任何步伐
    asmNextStep,    // 完成当前步伐，继续下一步伐
    asmNextLoop,    // (技能专用)完成当前步伐所在循目标，继续下一循环
}

/// <summary>
/// Values skip ranges: the "next loop" variants start at 5 and adtCanno is 11. Keep them explicit
/// if values are stored.
/// </summary>
public enum NADirectorType
{
    adtNone,        // 无过渡动作
    adtDirect,      // 直接过渡
    adtFade,        // 混合
    adtNextDirect = 5,      // 直接过渡到下一循环
    adtNextFade,            // 混合到下一循环
    adtCanno = 11,          // 不允许过渡
}
