using SELSATIX.U3D.Frame;
using UnityEngine;
using Xunit;

/// <summary>The battle rules the jobs rest on: damage, buffs, revive and the dead list.</summary>
public class BattleRuleTests
{
    /// <summary>
    /// A hit takes (ATK - DEF) x restrain rate: the warrior (prof 1) cuts the wolf (prof 2, rate 1.5) by
    /// (20 - 1) x 1.5; the wolf's 10 against the warrior's 10 defence (rate 0.8) takes nothing. The raid's
    /// stop and continue commands (55002) pause and resume the battle's AI.
    /// </summary>
    [Fact]
    public void HitsTakeAttackLessDefenceTimesTheRestrainRate()
    {
        using (GameBoot boot = new GameBoot())
        {
            BattleScene.EnterWorld(boot, "rule1", "h_warrior1a");
            NBattle battle = Scenes.World.Battle.m_Battle;
            TPWorldGameManager.EnterBattle("s1:2#m_wolf");
            Assert.True(StandIn.RunUntil(() => BattleScene.Unit("m_wolf") != null && BattleScene.Unit("m_wolf").Attribute.NowHP < 60f, 1500), "no hit");
            NUnit wolf = BattleScene.Unit("m_wolf");
            NUnit warrior = BattleScene.Unit("h_warrior1a");
            Assert.Equal(60f - 28.5f, wolf.Attribute.NowHP, 3);

            // The group command as TPIWin_GroupOrder sends it: stop holds the AI, continue lets it go on.
            NFrame.MessagePool.Add((int)MESSAGE.CM_RTS_BATTLE_GROUP_COMMAND, "GroupOrder", NObject.IDALL, TPBattleController.RaidCommond_StopAttack);
            StandIn.Step(150);
            Assert.Equal(60f - 28.5f, wolf.Attribute.NowHP, 3);
            NFrame.MessagePool.Add((int)MESSAGE.CM_RTS_BATTLE_GROUP_COMMAND, "GroupOrder", NObject.IDALL, TPBattleController.RaidCommond_ContinueAttack);
            Assert.True(StandIn.RunUntil(() => battle.m_State == NBattle.BattleState.End, 1500), "the wolf still stands");
            Assert.Equal(NCLifeState.lsDead, wolf.UnitLifeState());
            Assert.Equal(300f, warrior.Attribute.NowHP);
        }
    }

    /// <summary>
    /// The mage's poison skill hits for (30 - 2) x 0.8 x 0.8 and leaves a dot that takes 5 as it begins, 5 at
    /// once and 5 a second after; the dots go with the goblin's death.
    /// </summary>
    [Fact]
    public void PoisonSkillLeavesADotThatTicksUntilTheTargetDies()
    {
        using (GameBoot boot = new GameBoot())
        {
            BattleScene.EnterWorld(boot, "rule2", "h_mage1a");
            NBattle battle = Scenes.World.Battle.m_Battle;
            TPWorldGameManager.EnterBattle("s1:2#m_goblin");
            Assert.True(StandIn.RunUntil(() => BattleScene.Unit("m_goblin") != null && BattleScene.Unit("m_goblin").Attribute.NowHP < 80f, 1500), "no hit");
            NUnit goblin = BattleScene.Unit("m_goblin");
            Assert.Equal(80f - 17.92f, goblin.Attribute.NowHP, 3);

            Assert.True(StandIn.RunUntil(() => goblin.BuffManager.HasBuffOfType(NBufferType.dot), 20), "no dot");
            float afterHit = goblin.Attribute.NowHP;
            // 5 as the dot begins, its first tick at once, the next a second later.
            Assert.True(StandIn.RunUntil(() => goblin.Attribute.NowHP < afterHit, 20), "the dot did not begin");
            Assert.Equal(afterHit - 5f, goblin.Attribute.NowHP, 3);
            Assert.True(StandIn.RunUntil(() => goblin.Attribute.NowHP < afterHit - 5f, 5), "no first tick");
            Assert.Equal(afterHit - 10f, goblin.Attribute.NowHP, 3);
            StandIn.Step(40);
            Assert.Equal(afterHit - 10f, goblin.Attribute.NowHP, 3);
            Assert.True(StandIn.RunUntil(() => goblin.Attribute.NowHP < afterHit - 10f, 20), "no tick a second later");
            Assert.Equal(afterHit - 15f, goblin.Attribute.NowHP, 3);

            Assert.True(StandIn.RunUntil(() => battle.m_State == NBattle.BattleState.End, 1500), "the goblin still stands");
            Assert.True(StandIn.RunUntil(() => !goblin.BuffManager.HasBuffOfType(NBufferType.dot), 10), "the dots outlived the goblin");
        }
    }

    /// <summary>
    /// Two heroes fall in a won battle: the free revive brings back half (one, picked at random), and on
    /// "next" the battle sends the one still dead from the team to the dead list.
    /// </summary>
    [Fact]
    public void FreeReviveBringsBackHalfAndTheRestGoToTheDeadList()
    {
        using (GameBoot boot = new GameBoot())
        {
            BattleScene.EnterWorld(boot, "rule3", "h_warrior1a", "h_mage1a", "h_mage1a");
            NBattle battle = Scenes.World.Battle.m_Battle;
            TPIWin_HexgonWorldMap map = BattleScene.BuildMapWindow();
            TPWorldGameManager.EnterBattle("s1:2#m_goblin");
            Assert.True(StandIn.RunUntil(() => battle.m_State == NBattle.BattleState.Normal, 1500), "the battle did not start");

            // Both mages take a mortal blow as the battle begins.
            foreach (Transform t in NFUnitManager.Instance.GetAllUnit().ToArray())
            {
                if (t.GetComponent<NBAliving>().UnitSymbol == "h_mage1a")
                {
                    ObteTia.TPHurt hurt = new ObteTia.TPHurt();
                    hurt.isHited = true;
                    hurt.DamgeBase = -1000f;
                    t.GetComponent<NUnit>().Attribute.Effect(hurt);
                }
            }

            Transform ui = map.transform.parent;
            Assert.True(StandIn.RunUntil(() => BattleScene.Find<TPIWIN_UIBattleResult>(ui) != null, 2000), "no result window");
            StandIn.Step(2);
            TPIWIN_UIBattleResult result = BattleScene.Find<TPIWIN_UIBattleResult>(ui);
            BattleScene.Click(result, "Button_FreeCure");
            int alive = 0;
            foreach (NBTeamMember m in battle.m_HeroCreater.Team.m_Members)
            {
                alive += m.MemberState() ? 1 : 0;
            }
            Assert.Equal(2, alive);
            Assert.Equal(0, NFrame.Account.Role.GetDeadHeroCount("h_mage1a"));

            BattleScene.Click(result, "Button_FreeCure");
            StandIn.Step(2);
            Assert.Equal(1, NFrame.Account.Role.GetDeadHeroCount("h_mage1a"));
            Assert.Equal(1, NFrame.Account.Role.RoleExpeditionTeamPacket.TakeHero["h_mage1a"].m_Count);
            Assert.Equal(2, NFrame.Account.Role.RoleExpeditionTeamPacket.CurrentTakeMemberNum);
        }
    }
}
