/*
 * Provides a buff whose OnEffect returns true at most once per Interval seconds.
 */
using UnityEngine;

/// <summary>
/// 重复型Buff
/// </summary>
public class NRepeatingBuff : NBuff
{
    #region NRepeatingBuff
    public float Interval;

    /// <summary>
    /// Starts at 0, so the first FixedUpdate check passes once Time.time reaches Interval.
    /// </summary>
    float m_LastEffectTime;
    #endregion
    protected override bool OnEffect()
    {
        if (Time.time - m_LastEffectTime < Interval)
            return false;

        m_LastEffectTime = Time.time;
        return true;
    }
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        // A non-positive interval ends the buff, possibly after base.Start has already ended it.
        if (Interval <= 0) End();
    }

    protected override void OnBegin()
    {
        base.OnBegin();
    }
}
