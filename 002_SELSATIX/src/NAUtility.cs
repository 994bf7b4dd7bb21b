/*
 * Holds an action type with its director setting, and gives a bit-mask helper that maps an action
 * type to its parent group.
 */
using UnityEngine;

[System.Serializable]
public class NAAlbumNagivate 
{
	public NAType Type;
	public NADirectorType Director;
	public object Param;
	
	public NAAlbumNagivate (NAType album, NADirectorType director)
	{
		Type = album;
		Director = director;
	}

	public bool IsNone
	{
		get
		{
			return Type == NAType.atNone ;
		}
	}

	public void Default()
	{
		Type = NAType.atIdel;
		Director = NADirectorType.adtDirect;
	}
	public void Set(NAType _type, NADirectorType _director)
	{
		Type = _type;
		Director = _director;
	}
	public void Clear()
	{
		Type = NAType.atNone;
		Director = NADirectorType.adtDirect;
	}
}

public class NAUtilities
{
	public static NAType GetNATypeParent(NAType _Type)
	{
		// Keeps only the bits in the 0x7FF00000 mask, so types that differ only in other bits
		// share a parent.
		return _Type & (NAType)0x7FF00000;
	}
}
