/*
 * Base component that caches the NKSkill on its own GameObject.
 */
using UnityEngine;

public class NKSub : MonoBehaviour {
    protected NKSkill Owner;

    //刷新对象关系
    protected virtual void Awake()
    {
        Owner = transform.GetComponent<NKSkill>();
    }
}
