/*
 * Fades every UI Graphic under this object, gathered once in Awake, toward a target alpha, running
 * one coroutine per graphic. Each coroutine fixes its rate at the start, so the change takes about
 * DurationTime seconds.
 */
using SELSATIX.U3D.Frame;
 
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TPI_AllAphalControl : MonoBehaviour {

    public Graphic[] UIGraphicComment;

    public float DurationTime;
    public void Awake()
    {
       UIGraphicComment= GetComponentsInChildren<Graphic>();
    }
    /// <summary>
    /// 改变透明度
    /// </summary>
    /// <param name="Alpha">透明度</param>
    public void UpDateAlpha(float Alpha)
    {
       foreach(var item in UIGraphicComment)
       {
           StartCoroutine(ChangingAplpa(item, Alpha));
       }
    }
    /// <summary>
    /// 逐渐改变单个UGUI的透明度
    /// </summary>
    /// <param name="G">UI（Graphic）</param>
    /// <param name="TagetAlpha">目标透明度</param>
    /// <returns></returns>
    public  IEnumerator ChangingAplpa(Graphic G, float TagetAlpha)
    {
        // E.g. alpha 1 to 0 with DurationTime 0.5 gives speed -2, a step of 2 per second; a
        // DurationTime of zero makes the step infinite, so the alpha jumps to the target on the
        // first frame.
        float Speed = (TagetAlpha - G.color.a) / DurationTime;
        Color color = G.color;
        // Stops within 0.01 of the target.
        while (Mathf.Abs(TagetAlpha - color.a) > 0.01f)
        {
            color.a = Mathf.MoveTowards(color.a, TagetAlpha, Mathf.Abs(Speed) * Time.deltaTime);
            G.color = color;
            yield return 0;
        }
        yield return 0;
    }
}
