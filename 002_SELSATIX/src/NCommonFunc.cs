/*
 * Static helpers for a Unity game that parse strings into vectors, numbers and hex values, test
 * and adjust Vector3 directions and positions (mostly on the xz plane), and mark "no position"
 * with a sentinel vector. Each method is independent and no state is shared. The parsers use
 * TryParse, so bad text yields zero instead of an exception. IsNumInString reads a small
 * list-and-range syntax and calls itself for each comma-separated range.
 */
using Norribex;
using System;
using System.Globalization;
using System.IO.Compression;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

//=================================================
public class NCommonFunc
{
    //目前设计 的方向都是 x，y，z的三维，但是实际中却可以只在 x，z 所属的面上进行移动
    //基于这个 原理，我们将所有的 向量移动换成平面移动，忽略掉 y 方向
    //这样所有的角色方向移动计算，就在 xz 平面上实现，不受 向量z值不为1的影响
    public static Vector3 StrToVector(string s)
    {
        // Missing or unparsable parts stay 0, so "1.5,2" gives (1.5, 2, 0); InvariantCulture makes
        // '.' the decimal separator whatever the device locale.
        string[] b = s.Split(',');
        Vector3 v = Vector3.zero;
        if (b.Length > 0)
        {
            float.TryParse(b[0], NumberStyles.Float, CultureInfo.InvariantCulture, out v.x);
        }
        if (b.Length > 1)
        {
            float.TryParse(b[1], NumberStyles.Float, CultureInfo.InvariantCulture, out v.y);
        }
        if (b.Length > 2)
        {
            float.TryParse(b[2], NumberStyles.Float, CultureInfo.InvariantCulture, out v.z);
        }
        return v;
    }

    public static bool IsSameDir(Vector3 Dir1, Vector3 Dir2)
    {
        Dir1.Normalize();
        Dir2.Normalize();
        // Unity's Normalize turns a near-zero vector into zero, so a zero input makes the product
        // 0 and counts as the same direction.
        if (Dir1.magnitude * Dir2.magnitude == 0.0f)
        {
            return true;
        }
        // For unit vectors |a-b|² = 2 - 2cosθ, so below 2 means under 90 degrees apart;
        // perpendicular vectors give exactly 2 and return false.
        float AfSide = (Dir1 - Dir2).sqrMagnitude;
        return (AfSide < 2f);
    }

    public static bool PathNodeNear(Vector3 now, Vector3 target)
    {
        // Height is ignored; 64 is 8 squared, so the node counts as reached within 8 units
        // horizontally.
        target.y = now.y;
        return ((target - now).sqrMagnitude < 64.0f);
    }

    
    /// <summary>
    /// 判断点P是否在项量 From->End 之间
    /// </summary>
    /// <param name="P"></param>
    /// <param name="From"></param>
    /// <param name="End"></param>
    /// <returns></returns>
    public static bool IsIn(Vector3 P, Vector3 From, Vector3 End) {
        // A and B are projections from each end toward the other, so both positive means P
        // projects strictly inside the segment; zero means it projects onto an endpoint, which
        // counts as inside. Distance from the line is not checked.
        float A = Vector3.Dot(P - From, End - From);
        if (A == 0) {
            return true;
        }
        float B = Vector3.Dot(P - End, From - End);
        if (B == 0) {
            return true;
        }
        return A > 0 && B > 0;
    }

    /// <summary>
    /// Endpoints are excluded and either order works: P=3, From=5, End=1 gives BD=-4, SD=-2, so
    /// true. From equal to End always returns false.
    /// </summary>
    public static bool IsIn(float P, float From, float End) {
        float BD = End - From;
        float SD = P - From;
        if (BD > 0) {
            if (SD > 0 && SD < BD) {
                return true;
            }
        } else if (BD < 0) {
            if (SD < 0 && SD > BD) {
                return true;
            }
        }
        return false;
    }

    //将方向向量映射到平面上
    /// <summary>
    /// 将设计向量映射到平面上，返沪映射后的向量
    /// </summary>
    /// <param name="v">设计的向量</param>
    /// <param name="normal">投射物可以朝向的向量</param>
    /// <returns></returns>
    public static Vector3 ProjectOntoPlane(Vector3 v, Vector3 normal)
    {
        return v - Vector3.Project(v, normal);
    }


    //当前位置向目标位置移动
    /// <summary>
    /// 从当前位置向目标位置移动，如果有偏差，会偏差
    /// </summary>
    /// <param name="_From">移动起始位置向量</param>
    /// <param name="_To">移动目标向量</param>
    /// <param name="_Angle">偏角</param>
    /// <returns></returns>
    public static Vector3 ConstantSlerp(Vector3 _From, Vector3 _To, float _Angle)
    {
        // For 30 degrees apart and _Angle 10, t = 1/3, a step of 10 degrees. Coinciding vectors
        // give an angle of 0, and the ratio for a positive _Angle is infinite, which Min caps at
        // 1.
        float AngleBetween_And_Target = Vector3.Angle(_From, _To);

        float max = Mathf.Min(1, _Angle / AngleBetween_And_Target);
        return Vector3.Slerp(_From, _To, max);
    }

    //判断两个向量是近似相等
    public static bool IsSamlarSame(Vector3 a, Vector3 b) {
        return (a - b).magnitude < 0.009f;
    }

    public static Vector3 VectorNull {
        get {
            // Built fresh on each read; IsNull accepts anything within about 0.316 units (sqrt
            // 0.1) of it.
            return new Vector3(0.0f, 9999f, 0.0f);
        }
    }
    public static bool IsNull(Vector3 P) {
        return (P-VectorNull).sqrMagnitude<0.1f;
    }

    //把16进制的字串 转换成uint
    public static uint UintFromHex(string hex) {
        uint hVal = 0;
        // HexNumber does not accept a prefix, so every "0x" is removed; "0xFF" gives 255, and
        // failure gives 0.
        hex = hex.Replace("0x", string.Empty);

        //替换为 使用 特定于文化的方式进行运算
        System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
        uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, provider, out hVal);
        return hVal;
    }

    //把 带符号类型数 转换成 int
    public static int FromStringToInt(string num) {
        int iVal = 0;
        // Uses the current culture; failure gives 0.
        int.TryParse(num, out iVal);
        return iVal;
    }

    //把带浮点的字符串 转换成 float
    public static float FromStringToFloat(string num) {
        float iVal = 0;
        float.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out iVal);
        return iVal;
    }

    // 计算两个向量夹角的 余弦值
    public static float CalcCosAngle(Vector3 Vec1, Vector3 Vec2) {
        // Flattening first means a vertical or zero vector normalizes to zero and the result is 0.
        Vec1.y = 0;
        Vec2.y = 0;
        Vec1.Normalize();
        Vec2.Normalize();
        float A = Vector3.Dot(Vec1, Vec2);
        return A;
    }

    public static float ForceIn01(float factor) {
        if (factor < 0) {
            return 0;
        }
        if (factor > 1) {
            return 1;
        }
        return factor;
    }

    /// <summary>
    /// 判定整型 是否在 字符串之内
    /// </summary>
    /// <param name="num">要判定的整数</param>
    /// <param name="S">格式：2,3,4,5~7  or 2  or 2~9 or  ~2 or 4~</param>
    /// <returns></returns>
    public static bool IsNumInString(int num, string S)
    {
        int iVal = 0;
        // A plain integer matches exactly, so "5" matches only 5.
        if (int.TryParse(S, out iVal))
        {
            return num == iVal;
        }
        string[] sA = S.Split('~');
        // With no comma S is a single range; a missing or unparsable bound stays open, so "~2"
        // means num <= 2 and "4~" means num >= 4.
        if (S.IndexOf(',') < 0)
        {
            if (sA.Length >= 1)
            {
                if (int.TryParse(sA[0], out iVal))
                {
                    if (num < iVal) return false;
                }
            }
            if (sA.Length >= 2)
            {
                if (int.TryParse(sA[1], out iVal))
                {
                    if (num > iVal) return false;
                }
            }
            return true;
        }
        foreach (string part in S.Split(','))
        {
            // Only parts containing '~' are checked as ranges here; plain numbers are matched
            // below.
            if (part.IndexOf('~') >= 0 && IsNumInString(num, part))
            {
                return true;
            }
        }
        // Commas at both ends make whole-token matches: in ",2,3,5~7," the value 3 finds ",3,",
        // while 13 finds no ",13,".
        S = ","+S+",";
        string condi = "," + num.ToString() + ",";
        if (S.IndexOf(condi) >= 0)
        {
            return true;
        }

        return false;
    }

    //seconds->分钟
    public static string NumToMinuteStr(int _seconds)
    {
        // Minutes are padded to three digits, so 125 seconds gives "002:05".
        int m = _seconds / 60;
        int s = _seconds % 60;

        return string.Format("{0:D3}:{1:D2}", m, s);
    }
}
