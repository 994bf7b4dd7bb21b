using UnityEngine;

/// <summary>
/// 地图子系统要继承的基类
/// </summary>
public class NMSub : MonoBehaviour
{
    /// <summary>
    /// 所属的地图对象
    /// </summary>
    protected NMap Owner;

    protected virtual void Awake()
    {
        // Searches this object and its parents, so a subsystem placed outside a map gets null.
        Owner = transform.GetComponentInParent<NMap>();
    }
}
