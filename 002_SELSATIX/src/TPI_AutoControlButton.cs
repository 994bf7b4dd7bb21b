/*
 * MonoBehaviour whose Start and Update are empty, so it does nothing at runtime.
 */
using UnityEngine;

/// <summary>
/// 自动控制按钮
/// </summary>
public class TPI_AutoControlButton : MonoBehaviour
{

    private void Start()
    {

    }
    void Update()
    {

    }
}
