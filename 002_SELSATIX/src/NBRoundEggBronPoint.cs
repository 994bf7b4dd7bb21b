using UnityEngine;

/// <summary>
/// The NPC bornpoint class.
/// 计划NPC出生的点
/// </summary>
public class NBRoundEggBronPoint : MonoBehaviour
{
}
