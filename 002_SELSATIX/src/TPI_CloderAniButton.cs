/*
 * Cooldown button that, on an accepted click, activates each child animation node marked
 * CanBeActiveForOther; if none are assigned, Awake collects them from children, inactive ones
 * included.
 */
using UnityEngine;

/// <summary>
/// 此组件放在conner（可冷却的物体）上
/// </summary>
public class TPI_CloderAniButton : TPI_CloderButton
{
    [SerializeField]
    TPI_AniNodeAutoColse[] Anis;
    protected override void Awake ()
    {
        base.Awake();
        //加载显示制定的的预设动画
        if (Anis == null || Anis.Length < 1)
        {
            Anis = GetComponentsInChildren<TPI_AniNodeAutoColse>(true);
         
        }      
    }
    /// <summary>
    /// 被点击事件
    /// </summary>
    public override void UIControlOnClick()
    {
        base.UIControlOnClick();
        // During cooldown the base click has just set CanEnvent false, so no animation starts.
        if (!CanEnvent)
        {
            return;
        }
        //激活特效
        if (Anis != null)
        {
            foreach (var ani in Anis)
            {
                if (ani.CurTpye == TPI_AniNodeAutoColse.AniNodeActiveTpye.CanBeActiveForOther)
                {
                    ani.gameObject.SetActive(true);
                }
            }
        }
    }
}
