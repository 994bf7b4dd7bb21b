/*
 * String and StringBuilder extension helpers: null-or-empty tests, repetition, ASCII identifier
 * checks, parsing into Guid, primitive and enum values, and appending indents or formatted lines.
 */
using System;
using System.Text;
using JetBrains.Annotations;

namespace Norribex {
    public static class StringUtil {
        [PublicAPI, Pure]
        public static bool IsNullOrEmpty(this string value) {
            return string.IsNullOrEmpty(value);
        }

        [PublicAPI, Pure]
        public static bool HasValue(this string value) {
            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Builds the result by repeated concatenation; a count of zero or less returns the empty
        /// string.
        /// </summary>
        public static string Repeat(this char c, int count) {
            string s = string.Empty;
            for (int i = 0; i < count; i++)
                s += c;
            return s;
        }

        public static string Repeat(this string c, int count) {
            string s = string.Empty;
            for (int i = 0; i < count; i++)
                s += c;
            return s;
        }
        
        [PublicAPI, Pure]
        public static bool IsWhiteSpace(this char value) {
            return char.IsWhiteSpace(value);
        }
        
        /// <summary>
        /// ASCII-only identifier rule: a letter or underscore first, then letters, digits or
        /// underscores. "_a1" passes; "1a", "a-b" and non-ASCII letters fail.
        /// </summary>
        [PublicAPI, Pure]
        public static bool IsIdentity(this string value) {
            if (string.IsNullOrEmpty(value))
                return false;
            char c = value[0];
            if (!(c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c == '_'))
                return false;
            for (var i = 1; i < value.Length; ++i) {
                c = value[i];
                if (!(c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c >= '0' && c <= '9' || c == '_'))
                    return false;
            }
            return true;
        }

        [PublicAPI, Pure]
        public static bool IsFirstIdentity(this char value) {
            return ((value >= 'a' && value <= 'z') || (value >= 'A' && value <= 'Z') || value == '_');
        }

        [PublicAPI, Pure]
        public static bool IsIdentity(this char value) {
            return ((value >= 'a' && value <= 'z') || (value >= 'A' && value <= 'Z') || (value >= '0' && value <= '9') || value == '_');
        }
        
        [PublicAPI, Pure]
        public static Guid ToGuid(this string value) {
            // Null or empty maps to Guid.Empty. Any other text must be in a valid GUID format, or
            // the constructor throws FormatException.
            if (string.IsNullOrEmpty(value)) return Guid.Empty;
            return new Guid(value);
        }

        public static T ParsePrimary<T>([NotNull] this string text) {
            // Convert.ChangeType parses with the current culture, so decimal separators follow it.
            return (T)Convert.ChangeType(text, typeof(T));
        }

        public static T ParseEnum<T>([NotNull] this string text) where T : IConvertible, IComparable {
            // Case-sensitive; accepts a member name, a numeric string or comma-separated names.
            return (T)Enum.Parse(typeof(T), text);
        }

        public static StringBuilder Indent([NotNull] this StringBuilder text, int indent) {
            // Appends indent tab characters; zero adds nothing.
            return text.Append('\t', indent);
        }

        public static StringBuilder FormatLine([NotNull] this StringBuilder text, [NotNull] string format,params object[] args) {
            return text.AppendLine(string.Format(format, args));
        }
    }
}
