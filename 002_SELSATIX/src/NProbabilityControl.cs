/*
 * Picks indices at random, weighted by ProbabilityPoints. Genrator chooses one of three strategies
 * from Model and returns an array of indices. The first keeps the MaxCount highest random scores,
 * the second rolls each index against its own percentage, and the third makes MaxCount independent
 * weighted draws. GenaratorNewIndex, RandIndex and RandChance each make a single weighted choice.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 概率控件
/// </summary>
[System.Serializable]
public class NProbabilityControl
{
    public int MaxCount;
    public NProbabilityModel Model;
    public float[] ProbabilityPoints;

    public bool CanUse
    {
        get
        {
            if (ProbabilityPoints == null)
                return false;

            return ProbabilityPoints.Length > 0 && MaxCount > 0;
        }
    }

    /// <summary>
    /// 总的概率之和
    /// </summary>
    public float MaxPoint
    {
        get
        {
            // A null array gives -1. Otherwise the result is the plain sum of the weights.
            if(ProbabilityPoints == null)
                return -1f;

            float re = 0f;
            for (int i = 0; i < ProbabilityPoints.Length; i++)
            {
                re += ProbabilityPoints[i];
            }
            return re;
        }
    }

    /// <summary>
    /// 产生一个新的索引
    /// </summary>
    /// <returns></returns>
    public int GenaratorNewIndex()
    {
        if (ProbabilityPoints == null)
            return -1;

        if (ProbabilityPoints.Length <= 0)
            return 0;

        // This is a roulette draw. For example, with weights [10,30,60] and p = 35, the first
        // weight is passed and p drops to 25, which is under 30, so index 1 is returned.
        float p = UnityEngine.Random.Range(0f, MaxPoint);

        for (int i = 0; i < ProbabilityPoints.Length; i++)
        {
            if (p < ProbabilityPoints[i])
                return i;
            p -= ProbabilityPoints[i];
        }
        // A p equal to the full sum passes every weight and ends here, returning 0.
        return 0;
    }

    /// <summary>
    /// 当在有约束的条件起作用
    /// </summary>
    /// <param name="Foats">有要求索引的产生 :只允许出现的索引</param>
    /// <returns>索引</returns>
    public int GenaratorNewIndex(int[] Foats)
    {
        // Weights outside the allowed list are zeroed. Indices out of range are skipped, and
        // repeated indices have no extra effect. If no allowed index has weight, RandIndex returns
        // 0.
        float[] tempPs = new float[ProbabilityPoints.Length];
        for (int i = 0; i < Foats.Length; i++)
        {
            if (Foats[i] >=0 && Foats[i] < tempPs.Length)
                tempPs[Foats[i]] = ProbabilityPoints[Foats[i]];
        }
        return RandIndex(tempPs);
    }

    /// <summary>
    /// 一个一个来产生
    /// </summary>
    /// <returns></returns>
    int[] RandOneByOne()
    {
        List<int> re = new List<int>();
        for (int i = 0; i < MaxCount; i++)
        {
            // The draws are independent, so the same index can appear more than once. A -1 result
            // from a null array is filtered out.
            int t = GenaratorNewIndex();
            if (t >= 0 && t < ProbabilityPoints.Length)
                re.Add(t);
        }
        return re.ToArray();
    }

    /// <summary>
    /// 在既定集合中随机抽几个
    /// </summary>
    /// <returns></returns>
    int[] RandInSet()
    {
        Dictionary<int, float> re = new Dictionary<int, float>();
        for (int i = 0; i < ProbabilityPoints.Length; i++)
        {
            // Each score is a random integer from 0 to 99 times the index's weight. Indices are
            // then ranked by score, so a higher weight tends to rank higher, and no index repeats.
            float mR  = UnityEngine.Random.Range(0, 100) * ProbabilityPoints[i];
            re.Add(i, mR);
        }

        //最大值作为最终的返回
        int FCount = re.Count < MaxCount ? re.Count : MaxCount;
        // At most MaxCount indices are taken, and never more than the number of weights.
        var mFObj = SortByValue(re);
        List<int> FinalReturn = new List<int>();
        foreach (var item in mFObj.GetRange(0, FCount))
        {
            FinalReturn.Add(item.Key);
        }

        return FinalReturn.ToArray();
    }

    /// <summary>
    /// 通过自己的概率产生
    /// </summary>
    /// <returns></returns>
    int[] RandByOwn()
    {
        List<int> re = new List<int>();
        for (int i = 0; i < ProbabilityPoints.Length; i++)
        {
            // Each index is kept on its own roll, using its weight as a percentage chance.
            if (RandChance(ProbabilityPoints[i]))
                re.Add(i);
        }

        // A negative MaxCount leaves the list uncapped. Otherwise random entries are removed until
        // the count fits, and a MaxCount of 0 gives an empty result.
        if (MaxCount >= 0)
        {
            while (re.Count > MaxCount)
            {
                int id = UnityEngine.Random.Range(0, re.Count);
                re.RemoveAt(id);
            }
        }
        return re.ToArray();
    }

    /// <summary>
    /// 产生器
    /// </summary>
    /// <returns></returns>
    public int[] Genrator()
    {
        switch (Model)
        {
            case NProbabilityModel.pmTopestInSet:
                return RandInSet();
            case NProbabilityModel.pmByOwn:
                return RandByOwn();
            case NProbabilityModel.pmFree:
                return RandOneByOne();
        }

        // This is reached only for values outside the three models. It writes a default into
        // MaxCount and returns an array filled with zeros, or null when there are no weights.
        if (MaxCount <= 0)
            MaxCount = ProbabilityPoints.Length;
        if (MaxCount <= 0)
            return null;

        int[] re = new int[MaxCount];
        return re;
    }

    List<KeyValuePair<int, float>> SortByValue(Dictionary<int, float> dict)
    {
        List<KeyValuePair<int, float>> myList = new List<KeyValuePair<int, float>>();
        if (dict != null)
        {
            myList.AddRange(dict);
            myList.Sort((kvp1, kvp2) =>
            {
                // The arguments are compared in reverse, so the list sorts by value from highest
                // to lowest.
                return kvp2.Value.CompareTo(kvp1.Value);
            });
        }
        return myList;
    }
    /// <summary>
    /// 概率性事件
    /// </summary>
    /// <param name="weight">权重</param>
    /// <returns>是否</returns>
    public static bool RandChance(float weight)
    {
        float Per = weight;
        // The weight is read as a percentage. A weight of 50 passes about half the time, and a
        // weight of 100 fails only when R lands above 100.
        float R = UnityEngine.Random.Range(0f, 100.1f);
        return (Per >= R);
    }
    /// <summary>
    /// 随机抽取一个下标，根据其权重
    /// </summary>
    /// <param name="Sets">Sets</param>
    /// <returns>Index</returns>
    public static int RandIndex(float[] Sets)
    {
        if (Sets == null)
            return 0;
        if (Sets.Length <= 0)
            return 0;
        float mSum = 0;
        for (int i = 0; i < Sets.Length; i++)
        {
            mSum += Sets[i];
        }
        // Because this check uses <=, a draw exactly on a boundary goes to the lower index. An
        // array whose weights are all zero returns 0.
        float mRand = UnityEngine.Random.Range(0, mSum);

        for (int i = 0; i < Sets.Length; i++)
        {
            if (mRand <= Sets[i])
                return i;
            mRand -= Sets[i];
        }
        return 0;
    }

    public enum NProbabilityModel
    {
        /// <summary>
        /// Being 0, this is the model a new instance has by default.
        /// </summary>
        pmTopestInSet = 0,
        pmByOwn,
        pmFree
    }
}
