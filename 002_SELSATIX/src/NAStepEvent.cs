/*
 * Base class for step events. Start finds the NAStep on this object or on a parent and stores it
 * in Step, which subclasses use in their Do overrides; Do itself does nothing here.
 */
using UnityEngine;
using SELSATIX.U3D;

[AddComponentMenu("NFrame/NAction/StepEvent/NAStepEvent")]
public class NAStepEvent : MonoBehaviour
{
    /// <summary>
    /// 动作百分比
    /// </summary>
    public float Percent;

    /// <summary>
    /// 事件名
    /// </summary>
    public string EventName;

    protected NAStep Step;
    protected virtual void Start()
    {
        Step=transform.GetComponentInParent<NAStep>();
    }
    /// <summary>
    /// 进行延迟时执行
    /// </summary>
    public virtual void Do()
    {
    }
}
