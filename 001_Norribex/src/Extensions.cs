/*
 * Static helpers, mostly extension methods: reflection checks on System.Type, null and range
 * tests, reverse iteration over arrays, bit-flag arithmetic on enums and integers, and an
 * emptiness test for Unity rects. The four flag methods share one path. Each operand is widened to
 * a UInt64 by _GetFlagBits and combined with a bitwise operator. SetFlags and ClearFlags then turn
 * the result back into T through Enum.ToObject. The other helpers stand alone and keep no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using SC = System.Collections;

namespace Norribex {
    public static class Extensions {
        /// <summary>
        /// A null value fits only reference types. Otherwise the runtime type of value must be type
        /// itself, derive from it or implement it.
        /// </summary>
        [PublicAPI, Pure]
        public static bool CanAssign([NotNull] this System.Type type, object value) {
            if (value == null)
                return !type.IsValueType;
            return type.IsInstanceOfType(value);
        }

        /// <summary>
        /// True when source equals target or derives from it. IsSubclassOf ignores interfaces, so
        /// an interface target matches only itself.
        /// </summary>
        [PublicAPI, Pure]
        public static bool IsInheritOf(this System.Type source, System.Type target) {
            System.Diagnostics.Debug.Assert(source != null);
            System.Diagnostics.Debug.Assert(target != null);
            return source == target || source.IsSubclassOf(target);
        }

        /// <summary>
        /// Same test as IsInheritOf, but an abstract class or an interface source always yields
        /// false.
        /// </summary>
        [PublicAPI, Pure]
        public static bool IsConcreteInheritOf(this System.Type source, System.Type target) {
            System.Diagnostics.Debug.Assert(source != null);
            System.Diagnostics.Debug.Assert(target != null);
            return !source.IsAbstract && !source.IsInterface && (source == target || source.IsSubclassOf(target));
        }

        /// <summary>
        /// Returns the type arguments when type is a closed construction of the given generic
        /// definition, e.g. List&lt;int&gt; with typeof(List&lt;&gt;) gives [int]. The definition
        /// itself, a non-generic type or a different definition gives null.
        /// </summary>
        [PublicAPI, Pure]
        public static System.Type[] ExtractGenericArgument(this System.Type type, System.Type generic_type) {
            if (type == null || type == generic_type || type.IsGenericType == false)
                return null;
            if (type.GetGenericTypeDefinition() != generic_type)
                return null;
            return type.GetGenericArguments();
        }

        [PublicAPI, Pure]
        public static bool IsNull(object value) {
            return value == null;
        }

        /// <summary>
        /// Overload chosen for value-type arguments: a struct can never be null, so it returns
        /// false without boxing.
        /// </summary>
        [PublicAPI, Pure]
        public static bool IsNull<T>(T value) where T : struct {
            return false;
        }

        /// <summary>
        /// Lazy iterator from the last element to the first; a null array yields an empty sequence
        /// instead of throwing.
        /// </summary>
        [PublicAPI, Pure]
        public static IEnumerable<T> Reverse<T>(this T[] array) {
            if (array != null) {
                for (int i = array.Length - 1; i >= 0; i--) {
                    yield return array[i];
                }
            }
        }

        /// <summary>
        /// Complement of InBounds for non-generic collections, e.g. with Count 3 it is true for -1
        /// and 3 and false for 0 to 2.
        /// </summary>
        [PublicAPI, Pure]
        public static bool OutOfRange([NotNull] this ICollection value, int index) {
            if (index < 0)
                return true;
            if (index >= value.Count)
                return true;
            return false;
        }

        [PublicAPI, Pure]
        public static bool InBounds<T>(this IList<T> list, int i) {
            return i > -1 && i < list.Count;
        }

        /// <summary>
        /// True when any bit of compare is set in flags, e.g. 0b0101 against 0b0110 shares 0b0100
        /// and gives true.
        /// </summary>
        [PublicAPI, Pure]
        public static bool AnyFlags<T>(this T flags, T compare) where T : IConvertible, IComparable {
            var flag_value = _GetFlagBits(flags);
            var compare_value = _GetFlagBits(compare);
            return (flag_value & compare_value) != 0;
        }

        /// <summary>
        /// True only when every bit of compare is set in flags. 0b0101 against 0b0110 gives 0b0100,
        /// not 0b0110, so false; a zero compare always gives true.
        /// </summary>
        [PublicAPI, Pure]
        public static bool AllFlags<T>(this T flags, T compare) where T : IConvertible, IComparable {
            var flag_value = _GetFlagBits(flags);
            var compare_value = _GetFlagBits(compare);
            return (flag_value & compare_value) == compare_value;
        }

        /// <summary>
        /// ORs the bits and rebuilds T with Enum.ToObject, which requires T to be an enum type,
        /// here and in ClearFlags.
        /// </summary>
        [PublicAPI, Pure]
        public static T SetFlags<T>(this T flags, T compare) where T : IConvertible, IComparable {
            var flag_value = _GetFlagBits(flags);
            var compare_value = _GetFlagBits(compare);
            return (T)Enum.ToObject(typeof(T), flag_value | compare_value);
        }

        /// <summary>
        /// Keeps the bits of flags that are not in compare, e.g. 0b0101 with 0b0100 leaves 0b0001.
        /// </summary>
        [PublicAPI, Pure]
        public static T ClearFlags<T>(this T flags, T compare) where T : IConvertible, IComparable {
            var flag_value = _GetFlagBits(flags);
            var compare_value = _GetFlagBits(compare);
            return (T)Enum.ToObject(typeof(T), flag_value &~ compare_value);
        }

        /// <summary>
        /// Widens any integral value or enum to 64 bits (an enum reports the type code of its
        /// underlying type), so one bitwise path serves every width. Signed values are
        /// sign-extended, e.g. (sbyte)-1 becomes all 64 bits set. Any other type code, such as
        /// Boolean or Single, yields 0.
        /// </summary>
        [PublicAPI, Pure]
        private static UInt64 _GetFlagBits<T>(T flags) where T : IConvertible, IComparable {
            switch (flags.GetTypeCode()) {
                case TypeCode.Char:
                    return Convert.ToChar(flags);
                case TypeCode.SByte:
                    return (UInt64)Convert.ToSByte(flags);
                case TypeCode.Byte:
                    return Convert.ToByte(flags);
                case TypeCode.Int16:
                    return (UInt64)Convert.ToInt16(flags);
                case TypeCode.UInt16:
                    return Convert.ToUInt16(flags);
                case TypeCode.Int32:
                    return (UInt64)Convert.ToInt32(flags);
                case TypeCode.UInt32:
                    return Convert.ToUInt32(flags);
                case TypeCode.Int64:
                    return (UInt64)Convert.ToInt64(flags);
                case TypeCode.UInt64:
                    return Convert.ToUInt64(flags);
            }
            return 0;
        }

        public static readonly Rect EmptyRect = new Rect(0,0,0,0);
        /// <summary>
        /// Zero or negative width or height counts as empty, so EmptyRect is empty too.
        /// </summary>
        public static bool IsEmpty(this Rect rect) {
            return (rect.width <= 0 || rect.height <= 0);
        }
    }
}
