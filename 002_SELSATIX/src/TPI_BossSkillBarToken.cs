/*
 * Holds only a UI Image reference, PrograssBar, for other code to drive.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPI_BossSkillBarToken : MonoBehaviour
{
    //技能进度条
    public Image PrograssBar;

}
