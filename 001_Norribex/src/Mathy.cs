/*
 * Float and double tolerance comparisons, integer division helpers, wrap-around modulo and decimal
 * rounding. The zero tests use an absolute tolerance: EPSILON for float, DOUBLE_EPSILON for
 * double, or one the caller passes. Each scalar IsSame reduces to a zero test on the difference of
 * its two arguments. The Unity vector, color, rect and quaternion overloads apply that test one
 * component at a time. No state is kept.
 */
using UnityEngine;

namespace Norribex {
    public static class Mathy {
        public const float EPSILON = 0.000001F;
        public const double DOUBLE_EPSILON = 0.0000000001;

        /// <summary>
        /// Inclusive band: 0.000001 and -0.000001 count as zero, 0.0000011 does not. A NaN fails
        /// both IsZero and IsNotZero, so the pairs are not complements for NaN.
        /// </summary>
        public static bool IsZero(float value) {
            return value >= -EPSILON && value <= EPSILON;
        }

        public static bool IsZero(float value, float epsilon) {
            return value >= -epsilon && value <= epsilon;
        }

        public static bool IsNotZero(float value) {
            return value < -EPSILON || value > EPSILON;
        }

        public static bool IsNotZero(float value, float epsilon) {
            return value < -epsilon || value > epsilon;
        }

        public static bool IsZero(double value) {
            return value >= -DOUBLE_EPSILON && value <= DOUBLE_EPSILON;
        }

        public static bool IsZero(double value, double epsilon) {
            return value >= -epsilon && value <= epsilon;
        }

        public static bool IsNotZero(double value) {
            return value < -DOUBLE_EPSILON || value > DOUBLE_EPSILON;
        }

        public static bool IsNotZero(double value, double epsilon) {
            return value < -epsilon || value > epsilon;
        }

        /// <summary>
        /// The tolerance is absolute, not scaled to magnitude: 1.0000005 and 1 are the same,
        /// 1.000002 and 1 are not.
        /// </summary>
        public static bool IsSame(float left, float right) {
            return IsZero(left - right);
        }

        public static bool IsNotSame(float left, float right) {
            return IsNotZero(left - right);
        }

        public static bool IsSame(double left, double right) {
            return IsZero(left - right);
        }

        public static bool IsNotSame(double left, double right) {
            return IsNotZero(left - right);
        }

        /// <summary>
        /// Every component must match within tolerance. The IsNotSame overloads return true as soon
        /// as any single component differs.
        /// </summary>
        public static bool IsSame(Vector2 left, Vector2 right) {
            return IsSame(left.x, right.x) &&
                   IsSame(left.y, right.y);
        }

        public static bool IsNotSame(Vector2 left, Vector2 right) {
            return IsNotSame(left.x, right.x) ||
                   IsNotSame(left.y, right.y);
        }

        public static bool IsSame(Vector3 left, Vector3 right) {
            return IsSame(left.x, right.x) &&
                   IsSame(left.y, right.y) &&
                   IsSame(left.z, right.z);
        }

        public static bool IsNotSame(Vector3 left, Vector3 right) {
            return IsNotSame(left.x, right.x) ||
                   IsNotSame(left.y, right.y) ||
                   IsNotSame(left.z, right.z);
        }

        public static bool IsSame(Vector4 left, Vector4 right) {
            return IsSame(left.x, right.x) &&
                   IsSame(left.y, right.y) &&
                   IsSame(left.z, right.z) &&
                   IsSame(left.w, right.w);
        }

        public static bool IsNotSame(Vector4 left, Vector4 right) {
            return IsNotSame(left.x, right.x) ||
                   IsNotSame(left.y, right.y) ||
                   IsNotSame(left.z, right.z) ||
                   IsNotSame(left.w, right.w);
        }

        public static bool IsSame(Color left, Color right) {
            return IsSame(left.r, right.r) &&
                   IsSame(left.g, right.g) &&
                   IsSame(left.b, right.b) &&
                   IsSame(left.a, right.a);
        }

        public static bool IsNotSame(Color left, Color right) {
            return IsNotSame(left.r, right.r) ||
                   IsNotSame(left.g, right.g) ||
                   IsNotSame(left.b, right.b) ||
                   IsNotSame(left.a, right.a);
        }

        public static bool IsSame(Rect left, Rect right) {
            return IsSame(left.x, right.x) &&
                   IsSame(left.y, right.y) &&
                   IsSame(left.width, right.width) &&
                   IsSame(left.height, right.height);
        }

        public static bool IsNotSame(Rect left, Rect right) {
            return IsNotSame(left.x, right.x) ||
                   IsNotSame(left.y, right.y) ||
                   IsNotSame(left.width, right.width) ||
                   IsNotSame(left.height, right.height);
        }

        public static bool IsSame(Quaternion left, Quaternion right) {
            return IsSame(left.x, right.x) &&
                   IsSame(left.y, right.y) &&
                   IsSame(left.z, right.z) &&
                   IsSame(left.w, right.w);
        }

        public static bool IsNotSame(Quaternion left, Quaternion right) {
            return IsNotSame(left.x, right.x) ||
                   IsNotSame(left.y, right.y) ||
                   IsNotSame(left.z, right.z) ||
                   IsNotSame(left.w, right.w);
        }

        /// <summary>
        /// Both operands become float before dividing, so 1 and 2 give 0.5 instead of integer 0. A
        /// zero divisor yields infinity or NaN rather than an exception.
        /// </summary>
        public static float DivToFloat(int value1, int value2) {
            return (float)value1 / (float)value2;
        }

        public static float DivToFloat(uint value1, int value2) {
            return (float)value1 / (float)value2;
        }

        public static float DivToFloat(int value1, uint value2) {
            return (float)value1 / (float)value2;
        }

        public static float DivToFloat(uint value1, uint value2) {
            return (float)value1 / (float)value2;
        }

        /// <summary>
        /// Rounds the quotient up for a positive divisor: 7 and 2 give 1 + 6 / 2 = 4, and 6 and 2
        /// give 1 + 5 / 2 = 3. A zero numerator returns 0 without dividing.
        /// </summary>
        public static int DivCeling(int value1, int value2) {
            return value1 == 0 ? 0 : 1 + (value1 - 1) / value2;
        }

        public static uint DivCeling(uint value1, uint value2) {
            return value1 == 0 ? 0U : 1U + (value1 - 1U) / value2;
        }

        /// <summary>
        /// Wraps value into [0, range) for a positive range. The C# remainder keeps the sign of the
        /// dividend, so -3 % 5 is -3, and adding 5 gives 2; 7 gives 2 directly.
        /// </summary>
        public static int FoldValue(int value, int range) {
            value %= range;
            return value >= 0 ? value : value + range;
        }

        /// <summary>
        /// Unsigned values are never negative, so the plain remainder already lies in [0, range).
        /// </summary>
        public static uint FoldValue(uint value, uint range) {
            return value % range;
        }

        /// <summary>
        /// Same wrap for floats: -0.25 with range 1 gives -0.25 from the remainder, then 0.75.
        /// </summary>
        public static float FoldValue(float value, float range) {
            value %= range;
            return value >= 0f ? value : value + range;
        }

        public static double FoldValue(double value, double range) {
            value %= range;
            return value >= 0 ? value : value + range;
        }

        /// <summary>
        /// Scales by 10^digits, rounds to an integer and scales back, e.g. 3.14159 with 2 digits
        /// becomes 314.159, then 314, then 3.14. A negative digits value rounds to tens, hundreds
        /// and so on.
        /// </summary>
        public static float Round(float value, int digits) {
            float v = Mathf.Pow(10, digits);
            return Mathf.Round(value * v) / v;
        }

        /// <summary>
        /// Rounds each axis on its own with the scalar overload.
        /// </summary>
        public static Vector3 Round(Vector3 value, int digits) {
            return new Vector3(Round(value.x, digits),
                               Round(value.y, digits),
                               Round(value.z, digits));
        }
    }
}
