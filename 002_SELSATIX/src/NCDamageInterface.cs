/*
 * Serializable attack and defence holders that each wrap one float. Each can copy from another
 * instance and be added or subtracted to give a new instance. NCCombat is an empty class.
 */
using UnityEngine;
using SELSATIX.U3D;

[System.Serializable]
public class NCAttk
{
	public float Att = 0;
	
	/// <summary>
	/// Overwrites this value with the other instance's value. A null source leaves this instance
	/// unchanged.
	/// </summary>
	public void Clone( NCAttk _other )
	{
		if( _other == null )
		{
			return ;
		}
		this.Att = _other.Att;
	}
    
    /// <summary>
    /// Builds a new instance, so neither operand changes. A null operand throws
    /// NullReferenceException when its field is read.
    /// </summary>
    public static NCAttk operator +(NCAttk _L, NCAttk _R)
    {
        NCAttk Result = new NCAttk();
        Result.Att = _L.Att + _R.Att;
        return Result;
    }
    
    public static NCAttk operator -(NCAttk _L, NCAttk _R)
    {
        NCAttk Result = new NCAttk();
        Result.Att = _L.Att - _R.Att;
        return Result;
    }
}

[System.Serializable]
public class NCDenf
{
	public float Denfence = 0;
	
	public void Clone(NCDenf _other )
	{
		if( _other == null )
		{
			return ;
		}
		this.Denfence = _other.Denfence;
	}
    
    /// <summary>
    /// Same pattern as the attack operators: the result is a fresh object, and a null operand
    /// throws.
    /// </summary>
    public static NCDenf operator +(NCDenf _L, NCDenf _R)
    {
        NCDenf Result = new NCDenf();
        Result.Denfence = _L.Denfence + _R.Denfence;
        return Result;
    }
    
    public static NCDenf operator -(NCDenf _L, NCDenf _R)
    {
        NCDenf Result = new NCDenf();
        Result.Denfence = _L.Denfence - _R.Denfence;
        return Result;
    }
}

public class NCCombat
{
	
}
