/*
 * Step event that shows every object in visiable and then hides every object in invisiable, so an
 * object listed in both ends up hidden.
 */
using UnityEngine;

public class TPAction_StepEvent_ChgShape : NAStepEvent
{
    public GameObject[] visiable;
    public GameObject[] invisiable;
    public override void Do()
    {
        foreach (GameObject item in visiable)
        {
            item.SetActive(true);
        }
        foreach (GameObject item in invisiable)
        {
            item.SetActive(false);
        }
    }
}
