/*
 * Marks one formation slot and hides its GameObject on Awake.
 */
using UnityEngine;



/// <summary>
/// 位置节点
/// </summary>
public class NTPosNode : MonoBehaviour 
{
    public int Index;

    void Awake()
    {
        gameObject.SetActive(false);
    }
}
