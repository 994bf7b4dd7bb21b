/*
 * Static helpers that turn config strings into vectors and numbers, compare directions and
 * positions, and test a number against a range string. Several vector tests ignore the y axis or
 * flatten it. A fixed vector at height 9999 marks an unset position. Every parser returns 0 when
 * its input fails to parse.
 */
using System;
using System.Globalization;
using UnityEngine;

public class CommonFunc
{
    /// <summary>
    /// 字符串转为向量 "x,y,z"
    /// </summary>
    public static Vector3 StrToVector(string s)
    {
        // Parts that are missing or fail to parse stay 0, e.g. "1,abc" gives (1,0,0). The parse
        // uses the invariant culture.
        string[] parts = s.Split(',');
        Vector3 re = Vector3.zero;
        if (parts.Length > 0)
            float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out re.x);
        if (parts.Length > 1)
            float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out re.y);
        if (parts.Length > 2)
            float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out re.z);
        return re;
    }

    /// <summary>
    /// Once both are normalized, their squared distance is 2 - 2cos(angle), so a value under 2
    /// means the angle is under 90 degrees. For example, (1,0,0) and (0,1,0) give exactly 2, which
    /// returns false. If either input is a zero vector, it counts as the same direction as
    /// anything.
    /// </summary>
    public static bool IsSameDir(Vector3 Dir1, Vector3 Dir2)
    {
        Dir1.Normalize();
        Dir2.Normalize();
        if (Dir1.magnitude * Dir2.magnitude == 0f)
            return true;
        float diff = (Dir1 - Dir2).sqrMagnitude;
        return diff < 2f;
    }

    public static bool PathNodeNear(Vector3 now, Vector3 target)
    {
        // The target's height is replaced with now's, so only x and z count. A squared distance
        // under 64 means the two points are within 8 units horizontally.
        target.y = now.y;
        return (target - now).sqrMagnitude < 64f;
    }

    public static bool IsIn(Vector3 P, Vector3 From, Vector3 End)
    {
        // P counts as inside when its projection onto the From–End line falls between the two
        // ends: both dot products are then positive. A zero dot counts as inside, which covers P
        // lying at either end, P offset at right angles from an end, and From equal to End.
        float fromDot = Vector3.Dot(P - From, End - From);
        if (fromDot == 0f)
            return true;
        float endDot = Vector3.Dot(P - End, From - End);
        if (endDot == 0f)
            return true;
        return fromDot > 0f && endDot > 0f;
    }

    public static bool IsIn(float P, float From, float End)
    {
        // Both ends are excluded, and a reversed range works. For example, IsIn(5, 10, 0) has
        // range -10 and offset -5, so it returns true. A zero range always returns false.
        float range = End - From;
        float offset = P - From;
        if (range > 0f)
        {
            if (offset > 0f && offset < range)
                return true;
        }
        else if (range < 0f && offset < 0f && offset > range)
        {
            return true;
        }
        return false;
    }

    public static Vector3 ProjectOntoPlane(Vector3 v, Vector3 normal)
    {
        return v - Vector3.Project(v, normal);
    }

    public static Vector3 ConstantSlerp(Vector3 _From, Vector3 _To, float _Angle)
    {
        // The vector turns at most _Angle degrees per call. For vectors 90 degrees apart with
        // _Angle 10, t is 1/9. When the gap is smaller than _Angle, t caps at 1 and the result is
        // _To.
        float t = Mathf.Min(1f, _Angle / Vector3.Angle(_From, _To));
        return Vector3.Slerp(_From, _To, t);
    }

    public static bool IsSamlarSame(Vector3 a, Vector3 b)
    {
        return (a - b).magnitude < 0.009f;
    }

    public static Vector3 VectorNull
    {
        get
        {
            // A new sentinel is built on every read. IsNull treats anything within about 0.32
            // units of it (squared distance under 0.1) as unset.
            return new Vector3(0f, 9999f, 0f);
        }
    }

    public static bool IsNull(Vector3 P)
    {
        return (P - VectorNull).sqrMagnitude < 0.1f;
    }

    public static uint UintFromHex(string hex)
    {
        uint re = 0u;
        // Every "0x" in the string is removed, not only a leading one. Input that fails to parse
        // gives 0.
        hex = hex.Replace("0x", string.Empty);
        CultureInfo culture = new CultureInfo("en-US");
        uint.TryParse(hex, NumberStyles.HexNumber, culture, out re);
        return re;
    }

    public static int FromStringToInt(string num)
    {
        int re = 0;
        // The current culture is used here, unlike the invariant-culture float parsers.
        int.TryParse(num, out re);
        return re;
    }

    public static float FromStringToFloat(string num)
    {
        float re = 0f;
        float.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out re);
        return re;
    }

    public static float CalcCosAngle(Vector3 Vec1, Vector3 Vec2)
    {
        // The y parts are dropped before normalizing, so the result is the cosine of the
        // horizontal angle. A vector that is vertical or zero becomes zero and adds 0 to the dot
        // product.
        Vec1.y = 0f;
        Vec2.y = 0f;
        Vec1.Normalize();
        Vec2.Normalize();
        return Vector3.Dot(Vec1, Vec2);
    }

    public static float ForceIn01(float factor)
    {
        if (factor < 0f)
            return 0f;
        if (factor > 1f)
            return 1f;
        return factor;
    }

    /// <summary>
    /// 数字是否在字符串描述中："n"、"min~max" 或 "a,b,c"
    /// </summary>
    public static bool IsNumInString(int num, string S)
    {
        // Three forms are accepted: a single integer, a range "min~max", and a comma list that can
        // mix numbers and ranges. For example, with num 5 and "1,3~6,9", the whole-string parse
        // fails and the range branch is skipped because of the commas. The part "3~6" is then
        // checked recursively and returns true.
        int value = 0;
        if (int.TryParse(S, out value))
            return num == value;

        string[] range = S.Split('~');
        if (range.Length > 1 && S.IndexOf(',') < 0)
        {
            // A bound that is missing or fails to parse leaves that side open, so "3~" accepts
            // every number of at least 3.
            if (range.Length >= 1 && int.TryParse(range[0], out value) && num < value)
                return false;
            if (range.Length >= 2 && int.TryParse(range[1], out value) && num > value)
                return false;
            return true;
        }
        foreach (string part in S.Split(','))
        {
            if (part.IndexOf('~') >= 0 && IsNumInString(num, part))
                return true;
        }

        // Wrapping the string and the number in commas makes only whole entries match, so 1 does
        // not match "11".
        S = "," + S + ",";
        return S.IndexOf("," + num.ToString() + ",") >= 0;
    }

    public static string NumToMinuteStr(int _seconds)
    {
        // Minutes are padded to three digits, so 125 seconds becomes "002:05".
        int minutes = _seconds / 60;
        int seconds = _seconds % 60;
        return minutes.ToString("D3") + ":" + seconds.ToString("D2");
    }
}
