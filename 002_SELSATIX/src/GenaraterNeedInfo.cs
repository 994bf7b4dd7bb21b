/*
 * Serializable settings passed to unit generation: a delay and hatch model.
 */
using System;

[Serializable]
public class GenaraterNeedInfo
{
    public float DelayTime; 
    public NBHatchModel m_HatchM;
   
}
