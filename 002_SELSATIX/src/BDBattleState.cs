using UnityEngine;

/// <summary>
/// Each AI sub-behaviour is active only in the battle state it is set up for.
/// </summary>
public enum BDBattleState {bsPrepare, bsFighting, bsEnd, bsRevive };  // Battle state
