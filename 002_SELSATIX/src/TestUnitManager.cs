/*
 * Component with empty Start and Update; it holds no state.
 */
using UnityEngine;
using DG.Tweening;

//将剧情和Round联系起来的桥梁类
public class TestUnitManager : MonoBehaviour
{
    //unity3d生命周期相关的函数
    void Start()
    {

    }


    void Update()
    {

    }

}
