using System;
using System.Collections.Generic;
using System.Linq;
using Norribex;
using UnityEngine;
using Xunit;

// Job N3: the Norribex utility classes (Range is a plain pair with no rule of its own).
public class NorribexUtilityTests
{
    [Serializable]
    class Node
    {
        public string Name;
        public Node Other;
        public List<int> Values = new List<int>();
    }

    class NotSerializable { }

    [Serializable]
    class HoldsNotSerializable { public NotSerializable Inner = new NotSerializable(); }

    public static int Twice(int x) { return x * 2; }
    public int Instance(int x) { return x; }

    class Animal { public virtual string Speak() { return "animal"; } public string Kind() { return "animal:" + Speak(); } }
    class Dog : Animal { public override string Speak() { return "dog"; } }

    [Flags]
    enum Bits { None = 0, A = 1, B = 2, C = 4 }

    [Fact]
    public void ObjectCopier_deep_copies_and_keeps_shared_references_shared()
    {
        var shared = new Node { Name = "shared" };
        var source = new Node { Name = "root", Other = shared, Values = { 1, 2 } };
        var pair = new List<Node> { source, shared };

        var copy = ObjectCopier.Clone(pair);

        Assert.NotSame(pair[0], copy[0]);
        Assert.Equal("root", copy[0].Name);
        Assert.Equal(new[] { 1, 2 }, copy[0].Values);
        Assert.Same(copy[1], copy[0].Other);
        Assert.Null(ObjectCopier.Clone<Node>(null));
    }

    [Fact]
    public void ObjectCopier_refuses_what_cannot_be_serialized()
    {
        Assert.Throws<ArgumentException>(() => ObjectCopier.Clone(new NotSerializable()));
        Assert.ThrowsAny<Exception>(() => ObjectCopier.Clone(new HoldsNotSerializable()));
    }

    [Fact]
    public void Mathy_compares_within_an_inclusive_absolute_tolerance()
    {
        Assert.True(Mathy.IsZero(Mathy.EPSILON));
        Assert.False(Mathy.IsZero(Mathy.EPSILON * 2));
        Assert.True(Mathy.IsSame(new Vector3(1, 2, 3), new Vector3(1, 2, 3.0000005f)));
        Assert.True(Mathy.IsNotSame(new Vector3(1, 2, 3), new Vector3(1, 2.1f, 3)));
        Assert.False(Mathy.IsSame(float.NaN, float.NaN));
        Assert.False(Mathy.IsNotSame(float.NaN, 1f));
        Assert.True(Mathy.IsNotSame(new Quaternion(0, 0, 0, 1), new Quaternion(0, 0, 0, -1)));
        Assert.True(Mathy.IsSame(new Color(1, 0, 0, 1), Color.red));
        Assert.True(Mathy.IsSame(new Rect(0, 0, 2, 2), new Rect(0, 0, 2, 2)));
    }

    [Fact]
    public void Mathy_divides_folds_and_rounds()
    {
        Assert.Equal(0.5f, Mathy.DivToFloat(1, 2));
        Assert.Equal(4, Mathy.DivCeling(7, 2));
        Assert.Equal(3, Mathy.DivCeling(6, 2));
        Assert.Equal(0, Mathy.DivCeling(0, 0));
        Assert.Throws<DivideByZeroException>(() => Mathy.DivCeling(1, 0));
        Assert.Equal(4, Mathy.FoldValue(-1, 5));
        Assert.Equal(1.5f, Mathy.FoldValue(-0.5f, 2f));
        Assert.Equal(1.23f, Mathy.Round(1.2345f, 2), 5);
        Assert.Equal(120f, Mathy.Round(123f, -1));
    }

    [Fact]
    public void StringUtil_tests_identities_repeats_and_parses()
    {
        Assert.True("_a1".IsIdentity());
        Assert.False("1a".IsIdentity());
        Assert.False("".IsIdentity());
        Assert.Equal("ababab", "ab".Repeat(3));
        Assert.Equal("", 'x'.Repeat(-1));
        Assert.Equal(Guid.Empty, "".ToGuid());
        Assert.Throws<FormatException>(() => "nope".ToGuid());
        Assert.Equal(42, "42".ParsePrimary<int>());
        Assert.Equal(Bits.A | Bits.C, "A, C".ParseEnum<Bits>());
        Assert.Throws<ArgumentException>(() => "Z".ParseEnum<Bits>());
        Assert.Equal("\t\tx" + Environment.NewLine, new System.Text.StringBuilder().Indent(2).FormatLine("{0}", "x").ToString());
    }

    [Fact]
    public void GuidUtil_knows_the_empty_guid()
    {
        Assert.True(Guid.Empty.IsEmpty());
        Assert.False(Guid.NewGuid().IsEmpty());
        Assert.Equal(GuidUtil.GUID_STRING_LENGTH, Guid.NewGuid().ToString().Length);
        Assert.Equal(GuidUtil.GUID_BYTE_LENGTH, Guid.NewGuid().ToByteArray().Length);
    }

    [Fact]
    public void SignalWave_evaluates_each_shape_then_folds_inverts_and_scales()
    {
        Assert.Equal(1f, new SignalWave(SignalWave.SignalType.Sine).Evaluate(0.25f), 4);
        Assert.Equal(-1f, new SignalWave(SignalWave.SignalType.Square).Evaluate(0.75f), 4);
        Assert.Equal(-1f, new SignalWave(SignalWave.SignalType.Triangle).Evaluate(0.75f), 4);
        Assert.Equal(0.5f, new SignalWave(SignalWave.SignalType.Sawtooth).Evaluate(0.25f), 4);
        Assert.Equal(1f, new SignalWave(SignalWave.SignalType.Pulse).Evaluate(0.75f), 4);
        Assert.Equal(0f, new SignalWave(SignalWave.SignalType.Pulse).Evaluate(0.1f), 4);

        var wave = new SignalWave(SignalWave.SignalType.Sine, 1f, 2f, 0f) { Absolute = true, Invert = true, Constant = 1f };
        Assert.True(wave.Invert);
        Assert.Equal(-1f, wave.Evaluate(0.75f), 4);
    }

    [Fact]
    public void Enumerably_builds_walks_and_pairs_sequences()
    {
        Assert.True(((int[])null).IsNullOrEmpty());
        Assert.Equal(new int[0], ((int[])null).EmptyIfNull());
        Assert.Equal(new string[] { null }, ((string)null).ToEnumerable());
        Assert.Equal(new[] { 1, 2, 3 }, Enumerably.Make(1, 2, new[] { 3 }));
        Assert.Equal(new[] { 1 }, Enumerably.Make(1, (IEnumerable<int>)null));
        Assert.Equal(new[] { 1, 2 }, Enumerably.Make((IEnumerable<int>)null, 1, 2));
        Assert.Equal(1, new[] { "a", "b" }.IndexOfFirst(s => s == "b"));
        Assert.Equal(-1, new string[0].IndexOfFirst(s => true));
        Assert.Equal(new[] { "a", "c" }, new[] { "a", "b", "c" }.RemoveAt(1));
        Assert.Equal(new[] { "a" }, new[] { "a" }.RemoveAt(5));
        // A second pass gives the same items.
        IEnumerable<string> removed = new[] { "a", "b", "c" }.RemoveAt(1);
        removed.ToList();
        Assert.Equal(new[] { "a", "c" }, removed);
        Assert.True(((int[])null).SequenceEqualNullable(new int[0]));
        Assert.False(((int[])null).SequenceEqualNullable(new[] { 1 }));
        Assert.Equal(3, Enumerably.MakePair(new[] { 1, 2, 3 }, new[] { 1, 2, 3, 4, 5 }).Count());
        var indexed = new[] { "a", "b" }.WithIndex();
        indexed.ToList();
        Assert.Equal(1, indexed.ToList()[1].Index);
        Assert.Equal(new[] { Bits.None, Bits.A, Bits.B, Bits.C }, Enumerably.EnumValues<Bits>());

        var seen = new List<string>();
        new[] { "a", "b" }.Execute((s, i) => seen.Add(s + i));
        Assert.Equal(new[] { "a0", "b1" }, seen);

        var set = new HashSet<int> { 1 };
        set.AddRange(new[] { 1, 2 });
        Assert.Equal(2, set.Count);
    }

    [Fact]
    public void Enumerably_MakeDictionary_refuses_a_repeated_key()
    {
        Assert.Equal(2, Enumerably.MakeDictionary(new[] { "a", "b" }, new[] { 1, 2, 3 }).Count);
        Assert.Throws<ArgumentException>(() => Enumerably.MakeDictionary(new[] { "a", "a" }, new[] { 1, 2 }));
    }

    [Fact]
    public void Extensions_check_types_bounds_flags_and_rects()
    {
        Assert.True(typeof(string).CanAssign(null));
        Assert.False(typeof(int).CanAssign(null));
        Assert.True(typeof(Dog).IsInheritOf(typeof(Animal)));
        Assert.False(typeof(Animal).IsConcreteInheritOf(typeof(IComparable)));
        Assert.Equal(new[] { typeof(int) }, typeof(List<int>).ExtractGenericArgument(typeof(List<>)));
        Assert.Null(typeof(int[]).ExtractGenericArgument(typeof(List<>)));
        Assert.Equal(new[] { 3, 2, 1 }, new[] { 1, 2, 3 }.Reverse());
        Assert.True(new int[2].OutOfRange(2));
        Assert.False(new List<int> { 1 }.InBounds(-1));
        Assert.True((Bits.A | Bits.B).AnyFlags(Bits.B | Bits.C));
        Assert.False((Bits.A | Bits.B).AllFlags(Bits.B | Bits.C));
        Assert.True(Bits.A.AllFlags(Bits.None));
        Assert.Equal(Bits.A | Bits.C, Bits.A.SetFlags(Bits.C));
        Assert.Equal(Bits.A, (Bits.A | Bits.C).ClearFlags(Bits.C));
        Assert.True(new Rect(5, 5, 0, 3).IsEmpty());
        Assert.True(Extensions.EmptyRect.IsEmpty());
    }

    [Fact]
    public void Methods_find_static_methods_and_bind_base_implementations()
    {
        var twice = typeof(NorribexUtilityTests).GetMethod("Twice", typeof(Func<int, int>));
        Assert.Equal(6, twice.Invoke(null, new object[] { 3 }));
        Assert.Null(typeof(NorribexUtilityTests).GetMethod("Instance", typeof(Func<int, int>)));
        Assert.Null(typeof(NorribexUtilityTests).GetMethod("Twice", typeof(Action<int>)));

        var kind = Methods.CreateBaseMethod<Func<string>>(new Dog(), typeof(Animal), "Kind", false);
        Assert.Equal("animal:dog", kind());
        Assert.Null(Methods.CreateBaseMethod<Func<string>>(new Dog(), typeof(Dog), "GetHashCode", false));
        Methods.EmptyMethod(1, 2);
    }

    [Fact]
    public void WeakReferenceEquality_matches_live_targets_by_identity_and_dead_ones_together()
    {
        var comparer = new WeakReferenceEquality();
        var target = new object();
        Assert.True(comparer.Equals(new WeakReference(target), new WeakReference(target)));
        Assert.False(comparer.Equals(new WeakReference(target), new WeakReference(new object())));
        Assert.True(comparer.Equals(new WeakReference(null), new WeakReference(null)));
        Assert.False(comparer.Equals(new WeakReference(null), new WeakReference(target)));
        Assert.Equal(0, comparer.GetHashCode(new WeakReference(null)));
        Assert.Equal(target.GetHashCode(), comparer.GetHashCode(new WeakReference(target)));
        GC.KeepAlive(target);
    }
}
