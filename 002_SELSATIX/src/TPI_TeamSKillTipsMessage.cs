/*
 * Holds the icon Image that TPWIN_BattleGroup_ReleaseSkill fills with a skill icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPI_TeamSKillTipsMessage : MonoBehaviour
{
    public Image Icon;
}
