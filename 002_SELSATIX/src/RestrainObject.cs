/// <summary>
/// Restraint rate for one pair of attacker and defender professions.
/// </summary>
public class RestrainObject  {
    public int atk_prof;
    public int def_prof ;
    public float restrain_rate;
}
