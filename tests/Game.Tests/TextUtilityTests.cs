/*
 * Exercises the SELSATIX text and utility classes the way the game's table readers use them.
 * Comma-separated tables become key/value ini objects and then typed rows filled by field name. It
 * also covers the string and ini helpers, the dice and random pickers, argument hashing, the
 * number codec with its own alphabet, sectioned text files and the probability control. Tests that
 * depend on random draws assert ranges, distinct counts or large majorities rather than exact
 * sequences, so they pass for any seed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SELSATIX;
using Xunit;

// Job F5: the text and utility classes of 002_SELSATIX/src/SELSATIX, used as the table readers use them.
public class TextUtilityTests
{
    /// <summary>
    /// The numbers match the kind column of the test table, so DeSerial has to map 1 to Weapon and
    /// 2 to Food.
    /// </summary>
    public enum Kind { None = 0, Weapon = 1, Food = 2 }

    /// <summary>
    /// The field names match the header cells, and the test relies on that match to fill a string,
    /// an int, a float, an enum and a second string.
    /// </summary>
    public class Row
    {
        public string symbol;
        public int count;
        public float rate;
        public Kind kind;
        public string note;
    }

    static NLTable ReadTable(string _text)
    {
        // The game's readers set the shared separator to a comma before each parse.
        NLTable.CharSplit = ',';
        // Rows are split on '\n' only, so each line of the "\r\n" test data keeps a trailing '\r'.
        // The "sharp" and ToString assertions show that it never reaches a value.
        return new NLTable(_text, '\n');
    }

    [Fact]
    public void Table_rows_become_ini_and_fill_an_object_by_field_name()
    {
        // Trace: there is a header and five lines. The all-empty ",,,," row and the blank line are
        // dropped, leaving sword and bread, so Rows.Count is 2 and index 2 returns null instead of
        // throwing.
        NLTable table = ReadTable("symbol,count,rate,kind,note\r\nsword,2,1.5,1,sharp\r\n,,,,\r\n\r\nbread,,,2,\r\n");

        Assert.Equal(2, table.Rows.Count);
        Assert.Null(table[2]);
        NLIni ini = table[0].ToIni();
        Assert.Equal("sword", ini["symbol"].AsString);
        Assert.Equal(2, ini["count"].AsInt);

        Row sword = NLSerialer.DeSerial<Row>(ini);
        Assert.Equal("sword", sword.symbol);
        Assert.Equal(2, sword.count);
        Assert.Equal(1.5f, sword.rate);
        Assert.Equal(Kind.Weapon, sword.kind);
        Assert.Equal("sharp", sword.note);

        // Empty cells come back as empty text, and an int that does not parse is int.MinValue.
        Row bread = NLSerialer.DeSerial<Row>(table[1].ToIni());
        Assert.Equal(Kind.Food, bread.kind);
        Assert.Equal(int.MinValue, bread.count);
        Assert.Equal(string.Empty, bread.note);

        // ToString rejoins the header and the kept rows, putting '#' after each one. Empty cells
        // stay as empty fields, and the dropped rows do not come back.
        Assert.Equal("symbol,count,rate,kind,note#sword,2,1.5,1,sharp#bread,,,2,#", table.ToString());
    }

    [Fact]
    public void Ini_reads_key_value_lines_and_writes_them_back()
    {
        // Trace: "a=1" is overwritten by the later "a=2". "b = x = y" splits at its first '=' and
        // is trimmed to "x = y". "=z" with no key and "no pair" with no '=' are both skipped,
        // which leaves exactly two entries.
        NLIni ini = new NLIni("a=1#b = x = y#a=2#=z#no pair", '#');

        Assert.Equal(2, ini["a"].AsInt);
        Assert.Equal("x = y", ini["b"].AsString);
        Assert.Equal(2, ini.AsDictionary.Count);
        // A missing key gives an empty value rather than an exception.
        Assert.True(ini["missing"].IsEmpty);

        // Writing the ini out and parsing it again must keep both the winning duplicate and the
        // inner '=' of b.
        NLIni copy = new NLIni(ini.ToString('#'), '#');
        Assert.Equal("2", copy["a"].AsString);
        Assert.Equal("x = y", copy["b"].AsString);
    }

    [Fact]
    public void String_helpers_split_and_mix_text()
    {
        Assert.Equal("Count=2", NLString.Between("[Count=2]", "[", "]").AsString);
        // When the closing marker comes before the opening one, Between gives empty text.
        Assert.Equal(string.Empty, NLString.Between("]x[", "[", "]").AsString);
        // The outer spaces are trimmed and only the first '=' splits, so the value keeps "a=b".
        KeyValuePair<string, string> pair = NLString.KeyValue(" key = a=b ");
        Assert.Equal("key", pair.Key);
        Assert.Equal("a=b", pair.Value);

        nill left, right;
        NLString.LeftAndRight("gold:100", ":", out left, out right);
        Assert.Equal("gold", left.AsString);
        Assert.Equal(100, right.AsInt);
        // A nill built from 2.5 reads back as 2 through AsInt.
        Assert.Equal(2, new nill(2.5).AsInt);

        Assert.Equal("cba", NLString.SwapChar("abc", 0, 2));
        // An index past the end leaves the string unchanged instead of throwing.
        Assert.Equal("abc", NLString.SwapChar("abc", 0, 9));

        // Each character of the second string is put into the first, both keeping their order.
        string mixed = NLString.WeedUpDirect("abcdef", "XYZ");
        // The length is 6 + 3. Filtering by case then shows that each string's characters keep
        // their own order, and the last char shows that the first string ends the mix.
        Assert.Equal(9, mixed.Length);
        Assert.Equal("abcdef", new string(mixed.Where(char.IsLower).ToArray()));
        Assert.Equal("XYZ", new string(mixed.Where(char.IsUpper).ToArray()));
        Assert.Equal('f', mixed[mixed.Length - 1]);
        Assert.Equal("XYZ", NLString.WeedUpDirect("", "XYZ"));
    }

    [Fact]
    public void Dice_reads_its_text_and_rolls_indexes_by_model()
    {
        // The text is bracketed Key=Value pairs with semicolon-separated factors, and Model=0 maps
        // to pmTopestInSet. Two draws over three factors come back as two different indexes.
        NLDice inSet = new NLDice("[Count=2,Model=0,FactorsString=10;20;5]");
        Assert.Equal(2, inSet.Count);
        Assert.Equal(NLDiceModel.pmTopestInSet, inSet.Model);
        int[] two = inSet.Dice();
        Assert.Equal(2, two.Distinct().Count());
        Assert.All(two, i => Assert.InRange(i, 0, 2));

        // Free model: weighted picks with repeats. A roll of exactly the total falls through to
        // index 0, so only most picks land on the weighted index.
        int[] free = new NLDice("[Count=40,Model=2,FactorsString=0;5;0]").Dice();
        // Index 2 weighs zero, so it never appears among the 40 picks.
        Assert.Equal(40, free.Length);
        Assert.DoesNotContain(2, free);
        Assert.True(free.Count(i => i == 1) > 30);
        // By-own model: each index passes on its own chance; 200% always passes, 0% never.
        Assert.Equal(new[] { 0 }, new NLDice("[Count=1,Model=1,FactorsString=200;0]").Dice());
        // When every chance fails, the result is null rather than an empty array.
        Assert.Null(new NLDice("[Count=1,Model=1,FactorsString=0;0]").Dice());
        // No count, no roll; a factor that does not parse weighs nothing.
        Assert.Null(new NLDice("[Count=0,Model=2,FactorsString=5]").Dice());
        // "x" counts as zero weight, so index 1 with weight 4 takes nearly all the picks.
        Assert.True(new NLDice("[Count=40,Model=2,FactorsString=x;4]").Dice().Count(i => i == 1) > 30);
    }

    [Fact]
    public void Random_helpers_stay_in_range_and_follow_weights()
    {
        for (int i = 0; i < 200; i++)
        {
            // The two-bound overload is checked with its upper bound excluded, giving 0 or 1. The
            // one-argument int overload is checked against 0..10 inclusive.
            Assert.InRange(NLRandom.Rand(0, 2), 0, 1);
            Assert.InRange(NLRandom.Rand(), 0f, 1f);
            Assert.InRange(NLRandom.Rand(10), 0, 10);
        }
        Assert.Equal(5, NLRandom.Rand(5, 5));

        // The false argument asks for picks without repeats: four distinct values within 0..5.
        // Asking for 9 out of 3 is capped at 3.
        int[] picks = NLRandom.Rand(4, 5, false);
        Assert.Equal(4, picks.Distinct().Count());
        Assert.All(picks, p => Assert.InRange(p, 0, 5));
        Assert.Equal(3, NLRandom.Rand(9, 3, false).Length);

        // DartIn picks an index by weight, so the zero-weight index 2 never comes up. An all-zero
        // array or null gives -1.
        int[] darts = Enumerable.Range(0, 200).Select(i => NLRandom.DartIn(new[] { 0, 3, 0 })).ToArray();
        Assert.DoesNotContain(2, darts);
        Assert.True(darts.Count(d => d == 1) > 150);
        Assert.Equal(-1, NLRandom.DartIn(new[] { 0, 0 }));
        Assert.Equal(-1, NLRandom.DartIn(null));
        Assert.False(NLRandom.Bingo(0f));
        Assert.True(NLRandom.Bingo(1.01f));
    }

    [Fact]
    public void Hash_pairs_arguments_and_refuses_too_few()
    {
        // Arguments pair up as key then value, and the unpaired last one is dropped. A single
        // argument gives null, and a repeated key throws.
        var hash = NLHash.Hash("time", 1f, "path", "p", "dangling");
        Assert.Equal(2, hash.Count);
        Assert.Equal("p", hash["path"]);
        Assert.Null(NLHash.Hash("alone"));
        Assert.Throws<ArgumentException>(() => NLHash.Hash("a", 1, "a", 2));
    }

    [Fact]
    public void OXNum_writes_numbers_in_its_alphabet_and_reads_them_back()
    {
        NLOXNum ox = new NLOXNum();
        // Worked numbers: 52 gives "Ps", so the alphabet has 52 digits with 's' as zero and 'P' as
        // one. Padding to width 3 adds a leading 's', "PP" is 52 + 1 = 53, and Max(2) is 52² =
        // 2704.
        Assert.Equal("Ps", ox.NumToStr(52));
        Assert.Equal("sPs", ox.NumToStr(52, 3));
        Assert.Equal(53, ox.StrToNum("PP"));
        Assert.Equal(123456, ox.StrToNum(ox.NumToStr(123456)));
        Assert.Equal(0, ox.StrToNum(string.Empty));
        Assert.Equal(2704, ox.Max(2));
        string random = ox.Random(6);
        Assert.Equal(6, random.Length);
        Assert.All(random, c => Assert.True(ox.IsOXChar(c)));

        // With the alphabet {'0','1'}, the codec becomes plain binary: 5 gives "101".
        NLOXNum binary = new NLOXNum(new[] { '0', '1' });
        Assert.Equal("101", binary.NumToStr(5));
    }

    [Fact]
    public void Section_file_gives_the_lines_between_its_tags()
    {
        // Lines between [name] and [/name] form that section. An empty section has no lines, and
        // an unknown name throws.
        NLSectTextFile file = new NLSectTextFile("[ini]\na=1\nb=2\n[/ini]\n[table]\n[/table]", '\n');

        Assert.Equal(new[] { "a=1", "b=2" }, file["ini"].Lines);
        Assert.Empty(file["table"].Lines);
        Assert.ThrowsAny<Exception>(() => file["missing"]);
        Assert.Empty(new NLTextFile(string.Empty, '\n').Lines);
        // Reading from disk is left empty in this code, so a path gives no lines.
        Assert.Empty(new NLTextFile("Config/GameText_CN").Lines);
    }

    [Fact]
    public void Probability_control_picks_indexes_by_weight_and_model()
    {
        // With no weights set, the control cannot pick: the index is -1 and CanUse is false.
        NProbabilityControl control = new NProbabilityControl();
        Assert.Equal(-1, control.GenaratorNewIndex());
        Assert.False(control.CanUse);

        control.ProbabilityPoints = new[] { 0f, 5f, 0f };
        control.MaxCount = 3;
        Assert.True(control.CanUse);
        Assert.Equal(5f, control.MaxPoint);
        // Only index 1 has weight, so it is always the pick, and MaxPoint is that largest weight.
        Assert.Equal(1, control.GenaratorNewIndex());

        control.Model = NProbabilityControl.NProbabilityModel.pmFree;
        // pmFree allows repeats, so all three picks land on the only weighted index.
        Assert.Equal(new[] { 1, 1, 1 }, control.Genrator());

        control.ProbabilityPoints = new[] { 2f, 3f, 4f };
        control.MaxCount = 2;
        control.Model = NProbabilityControl.NProbabilityModel.pmTopestInSet;
        int[] top = control.Genrator();
        Assert.Equal(2, top.Distinct().Count());

        // Own chance in percent: 200 always passes; more hits than MaxCount are dropped at random.
        control.ProbabilityPoints = new[] { 200f, -1f, 200f };
        control.MaxCount = 1;
        control.Model = NProbabilityControl.NProbabilityModel.pmByOwn;
        int[] own = control.Genrator();
        Assert.Single(own);
        Assert.Contains(own[0], new[] { 0, 2 });

        // Only the allowed indexes keep their weight.
        control.ProbabilityPoints = new[] { 0f, 0f, 1f };
        // Index 7 lies outside the array and is ignored. Index 2 is the only allowed index with
        // weight.
        Assert.Equal(2, control.GenaratorNewIndex(new[] { 2, 7 }));
        // An empty weight array gives index 0 rather than -1.
        Assert.Equal(0, NProbabilityControl.RandIndex(new float[0]));
    }
}
