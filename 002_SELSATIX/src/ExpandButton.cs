/*
 * Toggles the SkillLab panel: MoveIn when explandState is true, MoveOut otherwise, and nothing
 * when no SkillLab is assigned.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExpandButton : MonoBehaviour
{
    public SkillLab skillLab;

    public void ExplandButton()
    {
        
        if(skillLab)
        {
            if (skillLab.explandState)
            {
                skillLab.MoveIn();
            }
            else
            {
                skillLab.MoveOut();
            }
        }
    } 
}
