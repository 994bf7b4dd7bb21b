/*
 * Extension and helper methods over sequences, hash sets and enums. They give null-tolerant
 * checks, builders that prepend or append items, forced enumeration for side effects, and lookup
 * or removal by position. Two helpers zip two sequences into pairs or a dictionary. Many methods
 * treat a null sequence as empty, while parameters marked NotNull are not checked. The
 * iterator-based builders are lazy, so their inputs are read only when the result is enumerated.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;

// ReSharper disable IteratorMethodResultIsIgnored

namespace Norribex
{
    public static class Enumerably
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            // Any reads at most one element, so a lazy sequence runs only up to its first item.
            return enumerable == null || !enumerable.Any();
        }

        [NotNull]
        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> enumerable)
        {
            return enumerable ?? Enumerable.Empty<T>();
        }

        [NotNull]
        public static IEnumerable<T> ToEnumerable<T>(this T @object)
        {
            // Yields the value as a one-element sequence, but only when the result is enumerated.
            yield return @object;
        }

        [NotNull]
        public static IEnumerable<T> Make<T>(params T[] items)
        {
            // Returns the params array itself rather than a copy, so the result and the caller's
            // array share storage.
            return items;
        }

        [NotNull]
        public static IEnumerable<T> Make<T>(T one, IEnumerable<T> enumerable)
        {
            yield return one;

            // A null tail still yields the leading item, so Make(1, null) gives [1].
            if (enumerable == null) yield break;

            foreach (var item in enumerable)
            {
                yield return item;
            }
        }

        [NotNull]
        public static IEnumerable<T> Make<T>(T one, T two, IEnumerable<T> enumerable)
        {
            yield return one;
            yield return two;

            if (enumerable == null) yield break;

            foreach (var item in enumerable)
            {
                yield return item;
            }
        }

        [NotNull]
        public static IEnumerable<T> Make<T>(T one, T two, T three, IEnumerable<T> enumerable)
        {
            yield return one;
            yield return two;
            yield return three;

            if (enumerable == null) yield break;

            foreach (var item in enumerable)
            {
                yield return item;
            }
        }

        [NotNull]
        public static IEnumerable<T> Make<T>(IEnumerable<T> enumerable, params T[] items)
        {
            // The sequence comes before the items, so Make([1,2], 3, 4) gives [1,2,3,4]; either
            // part may be null.
            if (enumerable != null)
            {
                foreach (var item in enumerable)
                {
                    yield return item;
                }
            }

            if (items != null)
            {
                foreach (var item in items)
                {
                    yield return item;
                }
            }
        }

        public static void Execute<T>(this IEnumerable<T> enumerable)
        {
            if (enumerable == null) return;
            // Advancing to the end is what runs a lazy sequence's side effects; the elements
            // themselves are discarded.
            var enumerator = enumerable.GetEnumerator();
            while (enumerator.MoveNext()) ;
        }

        public static void Execute<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            if (enumerable == null) return;
            // With no action the sequence is still drained, so its side effects happen either way.
            if (action == null)
            {
                var enumerator = enumerable.GetEnumerator();
                while (enumerator.MoveNext()) ;
            }
            else
            {
                foreach (var item in enumerable)
                {
                    action(item);
                }
            }
        }

        public static void Execute<T>(this IEnumerable<T> enumerable, Action<T, int> action)
        {
            if (enumerable == null) return;
            if (action == null)
            {
                var enumerator = enumerable.GetEnumerator();
                while (enumerator.MoveNext()) ;
            }
            else
            {
                var counter = 0;
                foreach (var item in enumerable)
                {
                    // The index is zero-based and post-incremented, so the third item receives 2.
                    action(item, counter++);
                }
            }
        }

        public static int IndexOfFirst<T>(
            [NotNull] this IEnumerable<T> enumerable,
            [NotNull] Func<T, bool> predicate)
        {
            // Stops at the first match, so [5,7,9] with x > 6 gives 1, and no match gives -1.
            var counter = 0;
            foreach (var item in enumerable)
            {
                if (predicate(item))
                    return counter;
                ++counter;
            }
            return -1;
        }

        public static IEnumerable<T> RemoveAt<T>(
            [NotNull] this IEnumerable<T> enumerable,
            int remove_index)
        {
            // A lazy filter by position: [a,b,c] with 1 gives [a,c], and an index outside the
            // range leaves the sequence unchanged.
            return enumerable.Where((i, index) => index != remove_index);
        }

        public static void AddRange<T>(
            [NotNull] this HashSet<T> set,
            IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (var item in items)
            {
                // HashSet.Add ignores items already present, so duplicates are skipped silently.
                set.Add(item);
            }
        }

        public static HashSet<T> ToSet<T>([NotNull]this IEnumerable<T> enumrable)
        {
            // Uses the default equality comparer, so duplicates in the source collapse to one
            // entry.
            var set = new HashSet<T>();
            foreach (var item in enumrable)
            {
                set.Add(item);
            }
            return set;
        }

        public static IEnumerable<T> EnumValues<T>()
            where T : IConvertible, IComparable
        {
            // The constraint also admits non-enum types, and for those Enum.GetValues throws
            // ArgumentException.
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static bool SequenceEqualNullable<T>(this IEnumerable<T> left, IEnumerable<T> right)
        {
            // Null counts as empty on either side, so null against [] is true and null against [1]
            // is false.
            if (left == null)
            {
                return right.IsNullOrEmpty();
            }
            if (right == null)
            {
                return !left.Any();
            }
            return left.SequenceEqual(right);
        }

        public struct IndexValue<T>
        {
            public int Index;
            public T Value;
        }

        public static IEnumerable<IndexValue<T>> WithIndex<T>(
            [NotNull] this IEnumerable<T> enumerable)
        {
            // Select supplies a zero-based index alongside each value.
            return enumerable.Select((value, index) => new IndexValue<T>
            {
                Index = index,
                Value = value
            });
        }

        public struct Pair<TFirst, TSecond>
        {
            public TFirst First;
            public TSecond Second;
        }

        public static IEnumerable<Pair<T1, T2>> MakePair<T1, T2>(
            [NotNull] IEnumerable<T1> first,
            [NotNull] IEnumerable<T2> second)
        {
            using (var fe = first.GetEnumerator())
            using (var se = second.GetEnumerator())
            {
                // Stops at the shorter sequence, so [1,2,3] and [a,b] give (1,a),(2,b). The first
                // enumerator advances before the second, so one extra element of the first is
                // read.
                while (fe.MoveNext() && se.MoveNext())
                {
                    yield return new Pair<T1, T2>()
                    {
                        First = fe.Current,
                        Second = se.Current
                    };
                }
            }
        }

        public static Dictionary<T1, T2> MakeDictionary<T1, T2>(
            [NotNull] IEnumerable<T1> first,
            [NotNull] IEnumerable<T2> second)
        {
            using (var fe = first.GetEnumerator())
            using (var se = second.GetEnumerator())
            {
                var dictionary = new Dictionary<T1, T2>();
                // Unlike MakePair this runs eagerly. A repeated key makes Dictionary.Add throw
                // ArgumentException, and in DEBUG builds the assert flags a null key before Add is
                // called.
                while (fe.MoveNext() && se.MoveNext())
                {
                    Debug.Assert(!ReferenceEquals(fe.Current, null));
                    dictionary.Add(fe.Current, se.Current);
                }
                return dictionary;
            }
        }
    }
}
