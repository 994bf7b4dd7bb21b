using UnityEngine;

/// <summary>
/// Each AI sub-behaviour is active only in the battle state it is set up for.
/// The order is used by &gt;= comparisons such as TPWorld_Battle.InitFinish, so do not reorder it.
/// </summary>
public enum BDBattleState  // Battle state
{
    bsPrepare,      //战斗开始前的布阵阶段,可以布置怪兽和英雄地点
    bsFighting,     //战斗阶段,已经不允许布置地点,如果可以,进行布置的英雄或怪兽则会立即出现战场上
    bsEnd,          //战斗已经结束
    bsRevive,
}
