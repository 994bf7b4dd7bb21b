/*
 * Pulses an Animator's isIn or isOut bool to start an in or out transition, and records the last
 * direction in the static NowStateIsIn flag.
 */
using UnityEngine;
using System.Collections;

public class AccountInfoInputAnimatorControl : MonoBehaviour {
    public Animator animator;

    public static bool NowStateIsIn = false;
    public void In()
    {
        NowStateIsIn = true;
        animator.SetBool("isIn", true);
        animator.SetBool("isOut", false);
        StartCoroutine(DefaultState());
    }
    public void Out()
    {
        NowStateIsIn = false;
        animator.SetBool("isIn", false);
        animator.SetBool("isOut", true);
        StartCoroutine(DefaultState());
    }
    /// <summary>
    /// Waits two frames so the Animator can see the set bool, then clears both bools, so each In or
    /// Out call acts as a one-shot trigger.
    /// </summary>
    public IEnumerator DefaultState()
    {
        yield return 0;
        yield return 0;
        animator.SetBool("isIn", false);
        animator.SetBool("isOut", false);
    }
}
