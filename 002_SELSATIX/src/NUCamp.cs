/// <summary>
/// Decides camp relations between units or camp types, with camps used as bit flags. Negative
/// relations test only the second side: ciAll always matches, and ciHero or ciMonster match when
/// adding the value gives zero, as camp 2 plus -2. Friendly means equal camps, opposed means no
/// shared bit, as hero 2 and monster 4, and neutral means shared bits but different camps, as guard
/// 3 and hero 2. The unit overload returns false for a null second unit, and for friendly or
/// opposed with a null first unit; the type overload has no identity, so self and other are false.
/// </summary>
public class NUCamp
{
	public enum CAMPTYPE
	{
		ciLocal		        = 0x0001,
		ciHero		        = 0x0002,
		ciMonster	        = 0x0004,
		ciGuard			    = 0x0003,
		ciNPC		        = 0x001F,
	}

	public enum CAMPRELATION
	{
		ciAll               = -999,
		ciHero              = -2,
		ciMonster	        = -4,
		crOppose		    = 0,
		crFriendly		    = 1,
		crNeture		    = 2,
		crSelf			    = 3,
		crOther		        = 4,
	}

	public static bool Relation(NUnit Me, NUnit You, CAMPRELATION Relation){
		if(You == null) return false;
        if ((int)Relation < 0)
        {
            if (Relation == CAMPRELATION.ciAll)
                return true;
            return You.m_Camp + (int)Relation == 0;
        }
		switch(Relation){
            case  CAMPRELATION.crSelf:
                    return Me == You;
            case CAMPRELATION.crOther:
                    return Me != You;
            case CAMPRELATION.crFriendly:
                    if (Me != null)
                        return Me.m_Camp == You.m_Camp;
                    else
                        return false;
            case CAMPRELATION.crOppose:
                    if (Me != null)
                        return (Me.m_Camp & You.m_Camp) == 0;
                    else
                        return false;
            case CAMPRELATION.crNeture:
                    return (Me.m_Camp & You.m_Camp) != 0 && Me.m_Camp != You.m_Camp;
            default: return false;
		}
	}

    public static bool Relation(CAMPTYPE _A, CAMPTYPE _B, CAMPRELATION _Relation)
    {
        if ((int)_Relation < 0)
        {
            if (_Relation == CAMPRELATION.ciAll)
                return true;
            return _B + (int)_Relation == 0;
        }
        switch (_Relation)
        {
            case CAMPRELATION.crSelf:
                return false;
            case CAMPRELATION.crOther:
                return false;
            case CAMPRELATION.crFriendly:
                return _A == _B;
            case CAMPRELATION.crOppose:
                return (_A & _B) == 0;
            case CAMPRELATION.crNeture:
                return (_A & _B) != 0 && _A != _B;
            default: return false;
        }
    }
}
