/*
 * Drives a boss HP bar and number from the unit passed to Init. FixedUpdate sets the bar to NowHP
 * over MaxHP and the label to NowHP. With mDebug set, the bar keeps the last stored ratio, which
 * starts at 1.
 */
using UnityEngine;
using System;

public class TPI_BossMessageControl : MonoBehaviour
{

    public TPI_StateBarWithLightSpot m_BarSpot;
    public TPI_RollingNuber HPLabel;

    protected NUnit Owner;


    protected Vector3 SourcePos;
    protected Vector3 YchangePos;
    protected Vector3 XchangePos;

    protected bool Lighting;

    public bool mDebug;
    public float mDebugValue;



    float HPRatio = 1;

    protected virtual void Awake()
    {

    }

    public void Init(NUnit _Owner)
    {
        Owner = _Owner;
    }

    protected virtual void FixedUpdate()
    {
        if (mDebug)
        {
            m_BarSpot.SetValue(HPRatio);
            float Change = 1 - HPRatio;
            HPLabel.SetNumber(Owner.Attribute.NowHP);
            // Lighting turns on once the bar has dropped by at least one percent; for example, a
            // ratio of 0.98 gives a change of 0.02. Nothing here turns it off again.
            if (!Lighting && Change >= 0.01f)
            {
                Lighting = true;
            }
        }
        else
        {
            if (Owner != null)
            {
                HPRatio = Owner.Attribute.NowHP / Owner.Attribute.MaxHP;
                m_BarSpot.SetValue(HPRatio);
                float Change = 1 - HPRatio;
                HPLabel.SetNumber(Owner.Attribute.NowHP);
                if (!Lighting && Change >= 0.01f)
                {
                    Lighting = true;
                }
            }
        }
    }
}
