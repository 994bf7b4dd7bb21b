/*
 * Checks formula lookup, costs and visibility, and the progress-log collector, each test against a
 * freshly booted game that its using block disposes. Start boots the game, waits for the formula
 * tree and hands back the account's role, so every test calls it first. Formula costs are read
 * from and paid into the role's save data. Visibility conditions are answered from the collector's
 * logs, and those logs persist in PlayerPrefs under a key built from the role name, which is why a
 * restart can read them back.
 */
using System.Collections.Generic;
using System.Reflection;
using SELSATIX.U3D.Frame;
using UnityEngine;
using Xunit;

/// <summary>Caller jobs F3 (NFormulaSystem, NFormulaFactory) and F4 (NGameDataCollector) on the booted game.</summary>
public class FormulaAndLogTests
{
    /// <summary>Boot; the formula tree is built and the collector has read its settings and saves.</summary>
    static NRole Start(GameBoot boot)
    {
        boot.Boot();
        // Polls until the formula system exists and reports ready, failing the test if that does
        // not happen within 300.
        Assert.True(StandIn.RunUntil(() => NFormulaSystem.Instance != null && NFormulaSystem.Instance.IsReady, 300), "formulas not built");
        // A few more steps after the ready flag, for the collector to finish reading its settings
        // and saves.
        StandIn.Step(5);
        // Sets NFormulaFactory's private static m_Role to null through reflection, so the factory
        // calls below start from that field empty whatever the boot left in it.
        typeof(NFormulaFactory).GetField("m_Role", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        return NFrame.Account.Role;
    }

    /// <summary>
    /// Turns formulas into their sorted symbols, so the list assertions do not depend on the order
    /// the finders return.
    /// </summary>
    static List<string> Symbols(NFormula[] formulas)
    {
        List<string> list = new List<string>();
        foreach (NFormula f in formulas)
        {
            list.Add(f.m_Symbol.Original);
        }
        list.Sort();
        return list;
    }

    // ---- F3 formulas ----

    [Fact]
    public void FormulasAreFoundBySymbolTypeParentAndSave()
    {
        using (GameBoot boot = new GameBoot())
        {
            Start(boot);
            NFormulaSystem fs = NFormulaSystem.Instance;
            Assert.Equal("b_house", fs.FindFormula("b_workshop").m_Parent.m_Symbol.Original);
            Assert.Null(fs.FindFormula("no_such_formula"));
            // NFormula.m_AllParent matches any parent, so both buildings come back, root and child
            // alike.
            Assert.Equal(new[] { "b_house", "b_workshop" }, Symbols(fs.FindFormulas(string.Empty, -1, NFormula.m_AllParent, "buildinglist")));
            Assert.Equal(new[] { "w_baker", "w_woodcutter" }, Symbols(fs.FindFormulas(string.Empty, -1, "b_house", "typeofwork")));
            // An empty parent asks for roots only.
            Assert.Equal(new[] { "b_house" }, Symbols(fs.FindFormulas(string.Empty, -1, string.Empty, "buildinglist")));
            // A parent filter keeps a formula only under its own parent: h_warrior2a is found
            // under h_warrior1a but not under h_mage1a.
            Assert.NotNull(fs.FindFormula("h_warrior2a", -1, "h_warrior1a", "herolist"));
            Assert.Null(fs.FindFormula("h_warrior2a", -1, "h_mage1a", "herolist"));

            // With b_house saved: what is built on it, not b_house itself.
            List<KeyValuePair<string, int>> saved = new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("b_house", 0) };
            // The saved pair names b_house as held, and the result is the formulas whose parent it
            // is.
            Assert.Equal(new[] { "b_workshop" }, Symbols(fs.FindCurrentFormulas(saved, string.Empty, "buildinglist")));
            Assert.Equal(new[] { "w_baker", "w_woodcutter" }, Symbols(fs.FindCurrentFormulas(saved, string.Empty, "typeofwork")));
        }
    }

    [Fact]
    public void CostsRoundUpAndNothingIsTakenWhenShort()
    {
        using (GameBoot boot = new GameBoot())
        {
            NRole role = Start(boot);
            NFormula plank = NFormulaSystem.Instance.FindFormula("material_1_1");
            string shortOf;

            // 3 wood at 1.5 times needs ceil(4.5) = 5.
            role.SetSaveDataValue("material_0_1", 4);
            // Cost 3 times 1.5 gives 4.5, which rounds up to 5, so holding 4 fails.
            Assert.False(NFormulaFactory.CheckFormulasCost(plank, role, 1.5f));
            Assert.False(NFormulaFactory.CheckFormulaShort(plank, role, 1.5f, out shortOf));
            Assert.Equal("material_0_1", shortOf);
            // A failed pay leaves the holding untouched, checked next as still 4.
            Assert.False(NFormulaFactory.DoFormulasCost(plank, role, 1.5f));
            Assert.Equal(4, role.CheckDataInSave("material_0_1"));
            role.SetSaveDataValue("material_0_1", 5);
            Assert.True(NFormulaFactory.CheckFormulaShort(plank, role, 1.5f, out shortOf));
            Assert.Equal(string.Empty, shortOf);
            // With exactly 5 the pay succeeds and takes all 5, leaving 0.
            Assert.True(NFormulaFactory.DoFormulasCost(plank, role, 1.5f));
            Assert.Equal(0, role.CheckDataInSave("material_0_1"));

            // The first short material in cost order is named: the workshop wants 50 gold, then 10 wood.
            NFormula workshop = NFormulaSystem.Instance.FindFormula("b_workshop");
            role.SetSaveDataValue("gold", 49);
            role.SetSaveDataValue("material_0_1", 9);
            // Gold is short by 1 and wood by 1, yet only gold is named, because it comes first in
            // the cost order.
            NFormulaFactory.CheckFormulaShort(workshop, role, 1f, out shortOf);
            Assert.Equal("gold", shortOf);
            role.SetSaveDataValue("gold", 50);
            NFormulaFactory.CheckFormulaShort(workshop, role, 1f, out shortOf);
            Assert.Equal("material_0_1", shortOf);

            // Making by symbol pays and returns the rewards; short, it returns nothing.
            role.SetSaveDataValue("material_0_1", 3);
            // At rate -1 the cost is the plain 3 wood, so holding 3 pays it down to 0 and yields
            // one plank.
            NBaseItem[] made = NFormulaFactory.CreateItemViaFormula("material_1_1", -1, role);
            Assert.Single(made);
            Assert.Equal("material_1_1", made[0].Symbol);
            Assert.Equal(1, made[0].Count);
            Assert.Equal(0, role.CheckDataInSave("material_0_1"));
            // The second make finds 0 wood and returns null rather than an empty array.
            Assert.Null(NFormulaFactory.CreateItemViaFormula("material_1_1", -1, role));

            // Prop changes set the role's property.
            NFormulaFactory.UseFormulaToChangeProp(NFormulaSystem.Instance.FindFormula("b_house"), role);
            // b_house's property change sets IPT_WORKERMAX to 2.
            Assert.Equal(2, role.GetProperty(NRole.RolePropTpye.IPT_WORKERMAX).Value);
        }
    }

    [Fact]
    public void ShowAndHideConditionsDecideAFormulasVisibility()
    {
        using (GameBoot boot = new GameBoot())
        {
            Start(boot);
            // The house hides once it is built (hide: HAVE_BUILDING[b_house] have).
            NFormula house = NFormulaSystem.Instance.FindFormula("b_house");
            Assert.True(NFormulaFactory.CheckFormulaCond(house));
            // Logging the house as built is enough to flip its hide condition.
            NGameDataCollector.AddLog("HAVE_BUILDING", "b_house", 1);
            Assert.False(NFormulaFactory.CheckFormulaCond(house));

            // The key shows once gold was ever had (show: HAVE_ITEM[gold] have).
            NFormula key = NFormulaSystem.Instance.FindFormula("door_key");
            // Gold may already have been logged by the boot, so the visibility is checked against
            // the log rather than a fixed value.
            Assert.Equal(NGameDataCollector.GetLogData("HAVE_ITEM", "gold") > 0, NFormulaFactory.CheckFormulaCond(key));
            // Adding gold to the save also logs HAVE_ITEM for gold, which the next assertion
            // depends on.
            NFrame.Account.Role.AddSaveData("gold", 1);
            Assert.True(NFormulaFactory.CheckFormulaCond(key));
        }
    }

    // ---- F4 progress logs ----

    [Fact]
    public void LogsCountAsSetUpAndAreReadBackNextRun()
    {
        using (GameBoot boot = new GameBoot())
        {
            Start(boot);
            // DO_TAX_OK adds its parameter; HAVE_BUILDING only records that it happened.
            NGameDataCollector.AddLog("DO_TAX_OK", "a", 3);
            NGameDataCollector.AddLog("DO_TAX_OK", "a", 2);
            // 3 plus 2 gives 5.
            Assert.Equal(5, NGameDataCollector.GetLogData("DO_TAX_OK", "a"));
            NGameDataCollector.AddLog("HAVE_BUILDING", "x", 7);
            NGameDataCollector.AddLog("HAVE_BUILDING", "x", 7);
            // Two HAVE_BUILDING logs of 7 still read 1.
            Assert.Equal(1, NGameDataCollector.GetLogData("HAVE_BUILDING", "x"));
            // A log with no setting counts as recorded; empty info is its own key.
            NGameDataCollector.AddLog("ODD_LOG", string.Empty, 9);
            // Info stored as empty is read back with null, so the two reach the same entry.
            Assert.Equal(1, NGameDataCollector.GetLogData("ODD_LOG", null));
            // An info never logged under a known log reads -100, the same as an unknown log.
            Assert.Equal(-100, NGameDataCollector.GetLogData("DO_TAX_OK", "b"));
            Assert.Equal(-100, NGameDataCollector.GetLogData("NO_LOG", "a"));
            // Each entry is saved as log, tab, info, dollar sign, count and a closing hash.
            Assert.Contains("DO_TAX_OK\ta$5#", PlayerPrefs.GetString("AchieveSavePath" + NFrame.Account.m_CurData.RoleName));

            // Restart and boot again, so the value below must come from the PlayerPrefs save
            // rather than from memory.
            boot.Restart();
            boot.Boot();
            StandIn.Step(5);
            Assert.Equal(5, NGameDataCollector.GetLogData("DO_TAX_OK", "a"));
            Assert.Equal(1, NGameDataCollector.GetLogData("ODD_LOG", string.Empty));
        }
    }

    [Fact]
    public void CheckCondCoversEverySign()
    {
        using (GameBoot boot = new GameBoot())
        {
            Start(boot);
            // Adding 0 keeps the count at 4, so every sign below compares 4 with its parameter.
            NGameDataCollector.AddLog("DO_TAX_OK", "b", 4);
            NGameDataCollector.AddLog("DO_TAX_OK", "b", 0);
            Assert.True(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "have", 0));
            Assert.False(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "not_have", 0));
            Assert.True(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "equal", 4));
            Assert.False(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "equal", 3));
            Assert.True(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "not_equal", 3));
            Assert.True(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "greater", 3));
            Assert.False(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "greater", 4));
            Assert.True(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "not_greater", 4));
            Assert.False(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "not_greater", 3));
            Assert.True(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "less", 5));
            Assert.False(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "less", 4));
            Assert.True(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "not_less", 4));
            Assert.False(NGameDataCollector.CheckCond("DO_TAX_OK", "b", "not_less", 5));
            // An unknown sign such as ">" is false.
            Assert.False(NGameDataCollector.CheckCond("DO_TAX_OK", "b", ">", 0));
            // Nothing logged reads as -100.
            Assert.False(NGameDataCollector.CheckCond("NO_LOG", "b", "have", 0));
            Assert.True(NGameDataCollector.CheckCond("NO_LOG", "b", "not_have", 0));
            // -100 is less than -99.
            Assert.True(NGameDataCollector.CheckCond("NO_LOG", "b", "less", -99));

            // Without a collector every condition passes and nothing is counted.
            Object.DestroyImmediate(Object.FindObjectOfType<NGameDataCollector>().gameObject);
            // With the collector destroyed, even have on a log never made passes.
            Assert.True(NGameDataCollector.CheckCond("NO_LOG", "b", "have", 0));
            NGameDataCollector.AddLog("DO_TAX_OK", "b", 1);
            // The AddLog above had no collector to count it, so the read gives -100.
            Assert.Equal(-100, NGameDataCollector.GetLogData("DO_TAX_OK", "b"));
        }
    }

    [Fact]
    public void LogEventsFireOnceAndTheListenerHearsEveryLog()
    {
        using (GameBoot boot = new GameBoot())
        {
            Start(boot);
            List<string> fired = new List<string>();
            List<string> heard = new List<string>();
            Assert.True(NGameDataCollector.RegisterLogEvent("PRODUCE_ITEM", "plank", (l, i, n) => fired.Add(l + "/" + i + "/" + n)));
            // "*" matches any info, but the event still fires only once, on the first match.
            Assert.True(NGameDataCollector.RegisterLogEvent("BUY_ITEM", "*", (l, i, n) => fired.Add("any " + l + "/" + i)));
            // A null info matches a log made with empty info.
            Assert.True(NGameDataCollector.RegisterLogEvent("DO_COLLECT_OK", null, (l, i, n) => fired.Add("empty " + l)));
            // The overload without log or info takes a listener that is called for every log.
            Assert.True(NGameDataCollector.RegisterLogEvent((l, i, n) => heard.Add(l + "/" + i)));
            // A null callback is refused with false.
            Assert.False(NGameDataCollector.RegisterLogEvent("PRODUCE_ITEM", "plank", null));

            NGameDataCollector.AddLog("PRODUCE_ITEM", "plank", 2);
            NGameDataCollector.AddLog("PRODUCE_ITEM", "plank", 2);
            NGameDataCollector.AddLog("BUY_ITEM", "bread", 1);
            NGameDataCollector.AddLog("BUY_ITEM", "key", 1);
            NGameDataCollector.AddLog("DO_COLLECT_OK", string.Empty, 1);
            // Fired once each; an Add log's first count reports 0.
            Assert.Equal(new[] { "PRODUCE_ITEM/plank/0", "any BUY_ITEM/bread", "empty DO_COLLECT_OK" }, fired);
            // The listener hears all five logs in order, repeats included, while each event above
            // fired once.
            Assert.Equal(new[] { "PRODUCE_ITEM/plank", "PRODUCE_ITEM/plank", "BUY_ITEM/bread", "BUY_ITEM/key", "DO_COLLECT_OK/" }, heard);
            // A fired event takes no more callbacks, and its state is saved.
            Assert.False(NGameDataCollector.RegisterLogEvent("PRODUCE_ITEM", "plank", (l, i, n) => fired.Add("late")));
            // Fired events are saved under the role's key with a "_LogEvent" suffix, in the same
            // entry format as the logs.
            Assert.Contains("PRODUCE_ITEM\tplank$1#", PlayerPrefs.GetString("AchieveSavePath" + NFrame.Account.m_CurData.RoleName + "_LogEvent"));
        }
    }
}
