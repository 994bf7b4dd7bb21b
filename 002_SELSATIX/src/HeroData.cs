/// <summary>
/// Holds one hero's stats, icon and skill; BattleGroundLogic reads FightForce, IconName and
/// HeroSymbol by list position.
/// </summary>
public class HeroData
{
    public string ClassName = "HeroData";
    //heroData
    public int HeroID;
    public string HeroSymbol, HeroName, HeroShowName;
    public int HP, BackHealth,Force,FightForce;
    public float  AttackCDTime;

    public string IconName;
    public SkillData _SkillData;
    public string SkillName;

    public HeroData()
    { }

    public HeroData(int herono)
    {
    }
}
