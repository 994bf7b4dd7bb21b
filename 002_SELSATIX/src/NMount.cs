/*
 * Maps mount names to Transforms so other components can find attachment points, and gives
 * approach points around this object.
 */
using UnityEngine;
using System;

[AddComponentMenu("NFrame/NMount/NMount")]
public class NMount : MonoBehaviour {

    [SerializeField]
    [HideInInspector]
    public NLDictinary Mounts;

    public NMount()
    {
        Mounts = new NLDictinary();
    }

    /// <summary>
    /// 获取输入的 NMountType 对应的 Mount Transform 
    /// </summary>
    public Transform this[NMountType _type]
    {
        get
        {
            // Keys are enum member names taken from ToString; a missing key gives null.
            if(Mounts.Has(_type.ToString()))
            {
                return (Transform)(object)Mounts[_type.ToString()];
            }

            return null;
        }
    }

    public Transform this[string _mountname]
    {
        get
        {
            if(Mounts.Has(_mountname))
            {
                return (Transform)(object)Mounts[_mountname];
            }
            return null;
        }
    }

    /// <summary>
    /// 获取一个接近当前位置与 _from 转向的 位置。
    /// </summary>
    public Vector3 GetApproach(Transform _from)
    {
        Vector3 _lRotTo = (_from.position - transform.position).normalized;

        // Example: _from 10 units along +x gives the direction (1,0,0), which is turned by a
        // random -20 to 20 degrees about world up, so the point lands 2 units out.
        _lRotTo = Quaternion.AngleAxis(UnityEngine.Random.Range(-20.0f, 20.0f), Vector3.up) * _lRotTo;

        return transform.position + _lRotTo * 2.0f;
    }
}
