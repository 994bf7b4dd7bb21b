/*
 * Holds GUID size constants (36 characters in hyphenated text form, 16 bytes) and an extension
 * that compares a Guid with Guid.Empty.
 */
using System;
using JetBrains.Annotations;

namespace Norribex {
    public static class GuidUtil {
        public const int GUID_STRING_LENGTH = 36;
        public const int GUID_BYTE_LENGTH = 16;

        public static bool IsEmpty(this Guid guid) {
            return guid == Guid.Empty;
        }
    }
}
