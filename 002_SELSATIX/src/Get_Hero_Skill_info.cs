/*
 * Builds the global hero table from the static hero dictionary about two seconds after the
 * component starts. Update waits until Time.time is more than 2 seconds past the start time and
 * sets heroInfoOutput so the build runs once. OutputHeroInfo then appends one HeroData per
 * dictionary entry to BattleGroundLogic.HerosInfoList and loads the role's heroes. Finally it sets
 * TeamPVPLogic.CanGetTeamData, which releasing Space in OnGUI also does.
 */
using UnityEngine;

using LitJson;
using static SELSATIX.U3D.Frame.NFrame;
using SELSATIX.U3D.Utilities;
using System;


public class Get_Hero_Skill_info : MonoBehaviour {

    float starttime;

    bool heroInfoOutput;

	// Use this for initialization
	void Start () {
        starttime = Time.time;
	}

    void OutputHeroInfo()
    {
        foreach (string ts in ResourceManager.HeroStaticDic.Keys)
        {
            HeroData hd = new HeroData();

            hd.HeroSymbol = ResourceManager.HeroStaticDic[ts].hero_symbol;
            hd.HeroName = ResourceManager.HeroStaticDic[ts].hero_name;
            hd.HeroShowName = NLocalize.Text(hd.HeroName);

            string w0 = ResourceManager.HeroStaticDic[ts].c_props;

            hd.IconName = ResourceManager.HeroStaticDic[ts].icon;

            // c_props is read by position, each value taken from the text after the part's first
            // ':'. Part 0 gives HP, part 1 Force, part 2 the attack cooldown and part 5
            // BackHealth; a part "x:120" gives 120.
            string[] strS = w0.Split(';');

            string[] s1 = strS[0].Split(':');
            hd.HP = int.Parse(s1[1]);
            s1 = strS[1].Split(':');
            hd.Force = int.Parse(s1[1]);
            hd.FightForce = hd.HP + hd.Force;
            s1 = strS[2].Split(':');
            // Invariant culture makes "1.5" parse the same on every system locale.
            hd.AttackCDTime = float.Parse(s1[1], System.Globalization.CultureInfo.InvariantCulture);

            s1 = strS[5].Split(':');
            // The ']' becomes a space, and int.Parse accepts trailing whitespace, so "30]" yields
            // 30.
            string bh = s1[1].Replace (']',' ');
            hd.BackHealth = int.Parse(bh);

            hd.SkillName = ResourceManager.HeroStaticDic[ts].skill_symbol;


            // A hero's position in this list is what the 0-based hero indices and the 1-based IDs
            // minus one elsewhere point at.
            BattleGroundLogic.HerosInfoList.Add(hd);
        }

        foreach (string ts in ResourceManager.HeroSkillDic.Keys)
        {
        }

        BattleGroundLogic.HerosDataInRoleList = TP_HeroManager.GetAllHerosInRole();
        foreach (var hdinrole in BattleGroundLogic.HerosDataInRoleList)
        {
        }
        
        TeamPVPLogic .CanGetTeamData =true;

    }
	
	// Update is called once per frame
	void Update () {
        if (Time.time - starttime > 2.0f&&!heroInfoOutput)
        {
            heroInfoOutput = true;
            OutputHeroInfo();
        }
	}

    void OnGUI()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            TeamPVPLogic.CanGetTeamData = true;
        }
    }
}
