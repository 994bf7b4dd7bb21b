/*
 * Holds the world rotation at identity every frame, whatever the parent does.
 */
using UnityEngine;

public class IgnoeRotate : MonoBehaviour
{
    #region  组件
    void Update () {
        transform.rotation = Quaternion.identity;
    }
    #endregion
}
