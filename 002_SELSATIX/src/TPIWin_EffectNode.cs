/*
 * On start, hands NI.Instance.camera to the touch effect's m_Camea, looking the effect up among
 * children when none is assigned.
 */
using UnityEngine;

/// <summary>
/// 按钮特效界面
/// </summary>
public class TPIWin_EffectNode : TPIWindow
{
    public TP_TouchEffect Effect;

    protected override void Start()
    {
        base.Start();
        if (Effect == null)
        {
            Effect = GetComponentInChildren<TP_TouchEffect>() as TP_TouchEffect;
        }
        if (Effect != null)
        {
            Effect.m_Camea = NI.Instance.camera;
        }
        
    }

}
