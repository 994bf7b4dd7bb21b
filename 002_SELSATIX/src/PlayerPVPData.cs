/*
 * Pairs a fixed class-name tag with a list of HeroData.
 */
using System.Collections.Generic;

public class PlayerPVPData
{
    public string ClassName = "PlayerPVPData";
    public List <HeroData> TeamDataList;
}
