using SELSATIX;
using UnityEngine;
using System.Collections.Generic;
using SELSATIX.U3D.Frame;
using System;

/// <summary>
/// Returns whether a new position is accepted, with _new passed by ref so the handler can change
/// it.
/// </summary>
public delegate bool NewPostionRequest(Vector3 _now, ref Vector3 _new);
/// <summary>
/// 单轮机制枚举类别
/// </summary>
public enum NRoundFreshRhythm
{
    rfrByPlayer,        // 玩家手动控制器时钟控制器状态(默认)
    rfrByTime,          // 根据时间自行控制器状态
}
/// <summary>
/// 复活模式枚举
/// </summary>
public enum NRoundHatchModel
{
    rhmEach,                // 单个循环，例如：循环创建碰撞器包含的所有区域
    rhmOneByOne,            // 逐个返回，例如：如果碰撞器包含的区域是1，2，3，那么循环结果为1次返回1，2次返回2，3次返回3次返回，最后一次返回所有碰撞区内区域
    rhmRandomOne,           // 随机返回，例如：返回所有碰撞器内部区域的随机一个
}

/// <summary>
/// 编辑器管理接口中，相关控制单元接口。
/// </summary>
public interface NRoundManagerControlInterface
{
    /// <summary>
    /// Callbacks from units and rounds back to the round manager.
    /// </summary>
    GameObject UnitMangerNode { get; set; }// 怪兽管理器对象
    void BattleSucceed(); // 战斗胜利
    void OnRoundChanged(NRound Round, bool State); // 一轮结束，包括怪兽死亡/逃离/经过指定时间
    void AddUnit(GameObject Obj, bool State); // 添加一个工具
    void NotifyUnitDeadNum(int UnitNum);
    void NotifyUnitFleedNum(int UnitNum);
}
/// <summary>
/// 唤醒怪兽接口,在此定义单个怪兽单元对应行为
/// </summary>
public interface NUnitHatchInterface
{
    void InitProp();
    void InitDrop();
}
/// <summary>
/// Sort layers are spaced by 5 around zero, which leaves room for values in between.
/// </summary>
public enum NIOrderLayer
{
    olLow = -5,
    olNormal = 0,
    olHigh = 5,
}

public enum NICloseModel
{
    cmNone,         // 不对窗口进行销毁处理
    cmDestroy,      // 关闭窗口后销毁
}

/// <summary>
/// Window stacking rule applied when a window opens.
/// </summary>
public enum NIShowModel
{
    smNone,         // 不进行任何模式限定
    smOCC,          // 遮挡模式(消除掉之前已经在打开状态的其他窗口)
    smOnlyOne,      // 唯一模式(不持有开启窗口，只显示当前窗口)
}

/// <summary>
/// 窗口委托
/// </summary>
/// <param name="_Sender"></param>
public delegate void EventForNI(NIWindow _Sender);
/// <summary>
/// 流程节点委托
/// </summary>
public delegate void EventFlowNode(NSFlowNode _Sender);
/// <summary>
/// 任务委托
/// </summary>
public delegate void EventForJob(NSJob _Sender);
/// <summary>
/// 单元生成回调
/// </summary>
public delegate void GenaraterUnitCallBack(List<GameObject> _Units);
/// <summary>
/// 接口绑定,任务定义标准接口
/// </summary>
public interface IProgress
{
    System.Collections.IEnumerator Shower();

    System.Collections.IEnumerator Closer();
}
/// <summary>
/// 冷却时间查看接口
/// </summary>
public interface ICompontCDViewer
{
    float GetManaualCD();
    float GetAutoCD();
    float GetCDViaID(int _ID);
}
/// <summary>
/// 路径驱动目标接口
/// </summary>
public interface IIPathDriveTarget
{
    Transform GetTrans();
    void MoveToWayPoint(Vector3 _Pos);
    bool IsReach(Vector3 _Pos, float _OffSet);
    void OnReachWayEnd(int _Integer, float _Float, string _String, UnityEngine.Object _Object);
    bool IsMoving();
    void Stop();
}
public interface ReciverInterface
{
    void OnTestReciver();
}
/// <summary>
/// 路径回退方式
/// </summary>
public enum RoutePahtBackTpyes
{
    /// <summary>
    /// Value 2 is NoSet, a route with no back mode. Keep the numbers fixed if they are saved or configured.
    /// </summary>
    ToLastNode = 0,
    ToNextNode = 1,
    NoSet = 2,
    ToLeaveNode = 3,
}
/// <summary>
/// 保存模式
/// </summary>
public enum SaveModle
{
    STable = 0,
    SString = 1,
}
/// <summary>
/// 物品类型索引
/// <remarks>
/// AUTOSHOW(获得后直接显示掉落)
/// const .是该枚举类型的位移数值
/// </remarks>
/// </summary>
public enum ItemFlag
{
    IFT_AUTOSHOW = 0,       // IF:ItemFlag
    IFT_ADDWAREHOUSE = 1,
    IFT_EDITEXPLORE = 2,
    IFT_USEBAGONLY = 3,
    IFT_CANNOTDESTROY = 4,
    IFT_MUSTCOLLECT = 5

}

/// <summary>
/// 武将类型
/// </summary>
public enum GridType
{
    GarrisionSubWin_Train,       //练兵控件系列会用
    ExpeditionSubWin_Hero,       //远征界面上方英雄下方指定英雄空格会用
    ExpeditionBagList,           //远征背包列表会用
    TPWin_HeroDetail,            //上阵英雄详情 

    /// <summary>
    /// Placed far from the real values so that added entries never collide with it.
    /// </summary>
    None = 99999        //无类型
}
public enum DetailType
{
    Recruit,
    Upgrade,
}
/// <summary>
/// 窗口控件标题类型
/// </summary>
public enum StoreTpye
{
    LeftShow = 1,
    RightShow = 2,
    MiddleShow = 3
}
/// <summary>
/// 窗口控件显示真实数据形式
/// </summary>
public enum StoreShowTpye
{
    Sprite = 1,
    RenderTex = 2
}
/// <summary>
/// 飘起类型
/// </summary>
public enum FlyType
{
    /// <summary>
    /// The sign gives the direction, so the value can scale a vertical offset directly.
    /// </summary>
    FT_DOWN = -1,
    FT_NONE = 0,
    FT_UP = 1
}
/// <summary>
/// 模糊的读取位置,用于弄色
/// </summary>
public enum Control_Pos
{
    POS_NULL = 0,
    POS_LEFT = 1,
    POS_RIGHT = 2
}
/// <summary>
/// Jw控件显示时排布方式
/// </summary>
public enum Jw_Show_Type
{
    Horizontal = 0,
    Vertical = 1
}
/// <summary>
/// NPC选项:根据此选项,判定门口的行为.可继续扩展
/// </summary>
public enum NPC_Option
{
    None = 0,
    gotoDung = 1,
    gotoSingle = 2
}

/// <summary>
/// Sequential states. bsInit comes before normal play and bsBattleEnd is last.
/// </summary>
public enum NBattleState
{
    bsInit,             // 初始化状态
    bsNormal,           // 正常状态
    bsPrepareForFight,  // 准备战斗状态，玩家在此进行战斗配置(布阵)
    bsStartFight,       // 战斗！
    bsBattleEnd,        // 战斗结束
}

/// <summary>
/// 道具属性类型
/// </summary>
public enum TP_IPropType
{
    IPT_NONE = 0,
    IPT_PROF = 1,
    IPT_COLOR = 2,
}

/// <summary>
/// 水面质量
/// </summary>
public enum WaterQuality
{
    High = 2,
    Medium = 1,
    Low = 0,
}
