using UnityEngine;
using System;
using SELSATIX;

#region Fight

/// <summary>
/// 单元备选动作
/// </summary>
public enum NAType
{
    atNone = 0,		        //什么也不做
    NT_None = atNone,
    atIdel = 1,		        //默认
    atMove = 11,		        //跑动
    atBorn = 20,		        //出生
    atDead = 21,		        //死亡 ps: 不同于尸体，死亡只是死亡的动作和效果
    atDizzy = 22,		        //晕
    atFrozen = 23,		        //冰冻
    atState2 = 24,              // 状态2
    atState3 = 25,              // 状态3
    atHited = 31,		    //受击
    atHitback = 32,		    //击退
    atAttack = 41,		    //普通攻击
    atAttack_Ex = 42,           //扩展普通攻击
    /// <summary>
    /// Skill slots use 51 to 59. Only A to F are defined.
    /// </summary>
    atSkillA = 51,		    //技能攻击1(技能攻击从51-59)
    atSkillB = 52,		    
    atSkillC = 53,		    
    atSkillD = 54,		    
    atSkillE = 55,		    
    atSkillF = 56,		    

    /// <summary>
    /// Boundary value that separates animation actions from movement commands.
    /// </summary>
    stTrans = 1001,		// 图层分割
    stBegin = stTrans,
    stStop = 1002,              // 停止当前动作中的移动
    /// <summary>
    /// Takes a destination point, as in TPMainCity_NPCTrigerMessage's hero walk.
    /// </summary>
    stMoveTo = 1011,            // 移动到(模拟走寻路)
    stApproach = 1012,          // 接近(直线移动无寻路)
    stAloof = 1013,             // 逃离(直线移动无寻路)
    stBlink = 1015,             // 闪现(瞬间)
    stPunch = 1016,             // 击退物体
    stFaceTo = 1021,            // 调整朝向  
};
#endregion
/// <summary>
/// 接口设置持有类(表现目标)的具名坐标点对于的属性,目标持有类需要注册真实实现的对象类型,ID,此处含其中预定义的坐标绑定ID.
/// </summary>
public enum EGMountPoint
{
    /// <summary>
    /// -1 means that only a position is given, with no bone.
    /// </summary>
    mpThisPostion = -1,	//表示挂载点只由位置定义;
    mpFoot = 0,
    mpCenter = 1,
    mpHeader = 2,
    mpHand = 3,
    mpForword = 4,
    mpChest = 5,
    mpBack = 6,
    mpWeapon = 7,
    mpHouBei = 8,
    mpWeaponEdgeR = 9,
    mpWeaponEdgeL = 10,
    mpTargetPos = 21,
    mpTargetCenter = 22,
    mpRandPos = 51,

    mpFootByMap = 101,
    mpCenterByMap = 102,
    mpForwardByMap = 103,
    mpHeaderByMap = 104,
    mpHandByMap = 105,
    mpChestMap = 106,
    mpBackMap = 107,
    mpWeaponMap = 108,
    mpSkeletonCenter = 201,
}
/// <summary>
/// 关系定义
/// </summary>
public enum EGMountRelation
{
    mrWorld = 0,
    mrChild = 1,
}
/// <summary>
/// 界面锚点类型
/// </summary>
public enum NMountType
{
    mtFoot = 0,
    mtCenter = 1,
    mtLeftWeapon = 11,
    mtRightWeapon = 12,
    mtHead = 13,
    mtLeftSH = 14,        // 左肩膀
    mtRightSH = 15,        // 右肩膀
    mtBack = 16,        // 后背节点

    // 射击类武器额外建议挂载点,需要节点配置才会成功挂载
    mtShootFront = 21,
    mtShootTop = 22,

    mtFocus = 81,

    mtWing = 31,
    mtSP1 = 100,
    mtSP2 = 101,
    mtSP3 = 102,
    mtSP4 = 103,
    mtSP5 = 104,
    mtSP6 = 105,
    mtSP7 = 106,
    mtSP8 = 107,
    mtSP9 = 108,
    mtSP10 = 109,
    mtInfoRoot = 1001
}
#region 技能相关

/// <summary>
/// 指定技能无法释放选项,确定召唤文件的执行方案(优先级已经不确定)
/// </summary>
public enum NKSkillFailedOption
{
    sfoNone,		            // 无效位移
    sfoNoCold = 1,              // 无视CD
    sfoCanCast = 5,             // 角色可用
    sfoInterrup = 11,            // 中断当前技能(不会对战斗连击产生影响)
    sfoNoSelection = 21,          // 目标不会参与
    sfoNotionToLaunch = 31,             // 发动此失败选项者符合执行优先级

}

/// <summary>
/// 射线坐标选择器
/// </summary>
public enum NKCoordinaterType
{
    ctNone,
    ctContinue = 11,        // 连续状态

}

/// <summary>
/// 目标执行模式
/// </summary>
public enum NKExecuteModel
{
    klmEach,                // 个体处理，集合内部元素无关联
    klmOneByOne = 11,       // 逐个处理，集合内部存在关系
    klmIterative = 21,          // 迭代处理,主目标迭代影响,一般用于范围任务优先范围，次优先重复目标，最后第一个

}
#endregion
#region Buffer 相关
#endregion
#region +Battle

public enum NBattleModel
{
    bmNone,             // 没有特殊模式规则
    bmGroup,            // 群体模式
    bmSingle,           // 单体模式
    bmTeam,             // 挑战模式
};
#endregion

#region +Battle/Round control

/// <summary>
/// 冷系统模式枚举
/// </summary>
public enum NRoundState
{
    rsNone,
    rsInited,
    rsRun,
    rsEnd,
    rsUnavailable,			//不应该被调用的混乱状态
}
/// <summary>
/// 回合状态
/// </summary>
public enum NBRoundState
{
    rsNone,
    rsWaiting = rsNone,
    rsInited,
    rsFreshing,
    rsDone,
}
/// <summary>
/// 攻防状态枚举
/// </summary>
enum NTFightState
{
    fsNone,
    fsStart,
    fsFighting,
    fsEnd,
    fsNextRound,
};
/// <summary>
/// 回合启动模式
/// </summary>
public enum NBRoundBeginModel
{
    rbmByPlayer,            //需要玩家触发
    rbmNone = rbmByPlayer,
    rbmImmediately,         //刚刚开始就可以操作

}

/// <summary>
/// 复活模式枚举
/// </summary>
public enum NBHatchModel
{
    rhmEach,                // 单个循环，例如：循环创建碰撞器包含的所有区域
    rhmOneByOne,            // 逐个返回，例如：如果碰撞器包含的区域是1，2，3，那么循环结果为1次返回1，2次返回2，3次返回3次返回，最后一次返回所有碰撞区内区域
    rhmRandomOne,           // 随机返回，例如：返回所有碰撞器内部区域的随机一个
    hmNone,                 // no delay between spawns (NBGenarater)
}
/// <summary>
/// 结束模式枚举
/// </summary>
public enum NBRoundEndModel
{
    remKillAll,             // 所有怪兽死亡会结束
    remBornAll,             // 所有怪兽都创建出来会结束
    remTime,                // 规定时间的模式
}
#endregion
#region Jiu Jitsu

public enum NTPostionType
{
    ptDefault = 0,
};
#endregion

#region Grid Module

/// <summary>
/// 事件关卡类型
/// </summary>
namespace NHexagonMapData
{
    public enum HexagonMapState
    {
        msNone = 0,
        msInit = 1,
        msReady = 2
    }

    /// <summary>
    /// Read state of map data. Only hmrSuccess means the data can be used.
    /// </summary>
    public enum HMapReadMapDataState
    {
        hmrNone = 0,            // 没有读取或者没有开始读取
        hmrReading = 1,         // 已经开始读取，未完成读取
        hmrFail = 2,            // 读取失败
        hmrSuccess = 3          // 读取成功
    }

    /// <summary>
    /// 临近格子类型
    /// </summary>
    public enum MapNearGridTpye
    {
        None = 0,
        ADir = 1,
        BDir = 2,
        CDir = 3,

        RADir = -1, // 反向A方向
        RBDir = -2, // 反向B方向
        RCDir = -3 // 反向C方向
    }
    /// <summary>
    /// 点类型
    /// </summary>
    public enum emPointTpye
    {
        PT_NONE = 0, 								//第一种，无特定事件，主要做提示，区分挡格子连线的
        PT_DOOR = 1, 								//第二种，大门事件
        PT_BATTLE = 2, 								//第三种，断头台
        PT_INN = 3, 								//第四种，避风港
        PT_ARENA = 4, 								//第五种，游戏大厅
        PT_SHOP = 5, 								//第六种，黑市集现象
        PT_RESOURCE = 6, 							//第七种，资源矿场
        PT_PROTAL = 7, 								//第八种，虚空之门
        PT_HOME = 8,                                //第九种，早烛起点
        PT_RANDOMBATTLE = 9,                        //第十种，污异区
        PT_VOIDPROTAL = 10,                         //第十一种，虚空之门
		PT_CHAPTERGOAL = 11,                        //第十二种，章末点
    };
    public delegate void OnMapEventTrigerCall(NHexagonMapEventGrid _MapGird, int _State);
}

#endregion

#region NpcTask
/// <summary>
/// 主城NPCTask提示类型
/// </summary>
public enum TipsTpye
{
    BossSkill = 0, 	// BOSS技能
    Order = 1 	//命令
}
#endregion
