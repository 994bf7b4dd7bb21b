/*
 * Rounds half up to a number of decimal places by scaling, adding 0.5 and flooring.
 */
using System;

public class MathUtil
{
    public static double Round(double value, int digit)
    {
        // 10の(digit)乗を求める
        double pow = Math.Pow(10.0, (double)digit);

        // 四捨五入したい値に10の(digit)乗をかける
        double tmp = value * pow + 0.5;

        // 小数点以下を切り捨てして、10の(digit)乗で割る
        double ret = Math.Floor(tmp);
        ret = ret / pow;

        return ret;
    }

    /// <summary>
    /// E.g. Round(2.5) gives 3 and Round(-2.5) gives -2, since floor goes toward negative infinity.
    /// </summary>
    public static int Round(double value)
    {
        return (int) Round(value, 0);
    }
}
