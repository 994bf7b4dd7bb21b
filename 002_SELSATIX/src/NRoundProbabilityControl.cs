/*
 * Weighted random index selection. Genrator dispatches on Model. pmFree draws MaxCount weighted
 * indices with repeats. pmByOwn rolls each weight as a percent chance and trims the hits to
 * MaxCount. pmTopestInSet scores each index by a random factor times its weight and keeps the
 * highest MaxCount. The static RandChance and RandIndex serve the same draws for other callers.
 */
using System;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class NRoundProbabilityControl
{
	public enum ProbabilityModel
	{
		pmTopestInSet	= 0,
		pmByOwn			= 1,
		pmFree			= 2,
	}

	public int MaxCount;
	public ProbabilityModel Model;
	/// <summary>
	/// this array is to control the genarator probability rate of unit
	/// </summary>
	public float[] ProbabilityPoints;

	public NRoundProbabilityControl()
	{

	}

	public NRoundProbabilityControl(XmlNode Node)
	{

	}

	/// <summary>
	/// Needs at least one weight and a positive MaxCount.
	/// </summary>
	public bool CanUse
	{
		get
		{
			if (ProbabilityPoints == null)
			{
				return false;
			}

			return (ProbabilityPoints.Length > 0 && MaxCount > 0);
		}
	}

	/// <summary>
	/// Sum of all weights, or -1 without an array; e.g. {2, 3, 5} gives 10.
	/// </summary>
	public float MaxPoint
	{
		get
		{
			if (ProbabilityPoints == null)
			{
				return -1;
			}

			float sum = 0;
			for (int i =0; i < ProbabilityPoints.Length; i++)
			{
				sum += ProbabilityPoints[i];
			}

			return sum;
		}
	}

	/// <summary>
	/// Picks a point between 0 and the total and subtracts weights in turn. E.g. with {2, 3, 5} and
	/// point 4.2: subtracting 2 leaves 2.2, which is below 3, so the result is 1. A point equal to
	/// the total passes every weight and yields 0.
	/// </summary>
	public int GenaratorNewIndex()
	{
		if (ProbabilityPoints == null)
		{
			return -1;
		}

		if (ProbabilityPoints.Length <= 0)
		{
			return 0;
		}

		float ProbabilityPointFloat = UnityEngine.Random.Range(0, MaxPoint);
		for (int i = 0; i< ProbabilityPoints.Length; i++)
		{
			if (ProbabilityPointFloat < ProbabilityPoints[i])
			{
				return i;
			}
			ProbabilityPointFloat -= ProbabilityPoints[i];
		}

		return 0;
	}

	/// <summary>
	/// mix the rate to query and then force into new index
	/// </summary>
	/// <param name="Foats"></param>
	/// <returns></returns>
	public int GenaratorNewIndex(int[] Foats)
	{
		// Only the listed indices keep their weight, so {2, 3, 5} with indices {0, 2} draws from
		// {2, 0, 5}; out-of-range entries are skipped.
		float[] Foat = new float[ProbabilityPoints.Length];
		for (int i = 0; i < Foats.Length; i ++)
		{
			if (Foats[i] >= 0 && Foats[i] < Foat.Length)
			{
				Foat[Foats[i]] = ProbabilityPoints[Foats[i]];
			}
		}

		return RandIndex(Foat);
	}

	/// <summary>
	/// MaxCount independent draws, so indices can repeat; MaxCount 0 or less gives an empty array.
	/// </summary>
	private int[] RandOneByOne()
	{
		List<int> ints = new List<int>();
		
		for (int i = 0; i < MaxCount; i++)
		{
			int temp = 0;
			temp = GenaratorNewIndex();
			if (temp >= 0 && temp < ProbabilityPoints.Length) 
			{
				ints.Add(temp);
			}
		}
		
		return ints.ToArray();
	}

	/// <summary>
	/// Each index scores an integer from 0 to 99 times its weight, and the top scores are kept, up
	/// to the smaller of the index count and MaxCount.
	/// </summary>
	private int[] RandInSet()
	{
		Dictionary<int, float> Sets = new Dictionary<int, float>();
		for (int i = 0; i < ProbabilityPoints.Length;i ++)
		{
			float	Num  = UnityEngine.Random.Range(0,100)* ProbabilityPoints[i];
			Sets.Add(i, Num);
		}
		
		int count = Sets.Count<MaxCount?Sets.Count:MaxCount;

		List<KeyValuePair<int, float>> temDic = SortByValue(Sets);

		List<int> SubRank = new List<int>();
		foreach (KeyValuePair<int, float> kvp in temDic.GetRange(0, count))
		{
			SubRank.Add(kvp.Key);
		}
		
		return SubRank.ToArray();
	}

	/// <summary>
	/// Each weight is a percent chance checked through RandChance, so 25 succeeds about a quarter
	/// of the time. Extra hits are removed at random until MaxCount remain; a negative MaxCount
	/// keeps all hits.
	/// </summary>
	private int[] RandByOwn()
	{
		List<int> ints = new List<int>();
		
		for (int i = 0; i < ProbabilityPoints.Length; i++)
		{
			if (RandChance(ProbabilityPoints[i]))
			{
				ints.Add(i);
			}
		}
			
		if (MaxCount >= 0)
		{
			while (ints.Count > MaxCount)
			{
				int temp = UnityEngine.Random.Range(0, ints.Count);
				ints.RemoveAt(temp);
			}
		}
		
		return ints.ToArray();
	}

	/// <summary>
	/// Genarator rate in this class
	/// </summary>
	/// <returns></returns>
	public int []Genrator()
	{
		switch (Model)
		{
			case ProbabilityModel.pmTopestInSet:
				return RandInSet();
			case ProbabilityModel.pmFree:
				return RandOneByOne();
			case ProbabilityModel.pmByOwn:
				return RandByOwn();
		}

		if (MaxCount <= 0)
		{
			MaxCount = ProbabilityPoints.Length;
		}
		
		if (MaxCount <= 0)
		{
			return null;
		}
		
		int[] rand = new int[MaxCount];
		
		return rand;
	}

	private List<KeyValuePair<int, float>> SortByValue(Dictionary<int, float> dict)
	{
		List<KeyValuePair<int, float>> lst = new List<KeyValuePair<int, float>>();
		if (dict != null)
		{
			
			
			lst.AddRange(dict);
			
			lst.Sort(delegate(KeyValuePair<int, float> kvp1, KeyValuePair<int, float> kvp2)
			         {
				return (int)(kvp2.Value - kvp1.Value);
			});
		}
		return lst;
	}

	/// <summary>
	/// Random From 0 to 100.1
	/// </summary>
	/// <param name="weight"></param>
	/// <returns></returns>
	public static bool RandChance(float weight)
	{
		// Succeeds when the weight is at or above a roll between 0 and 100.1, so weight 100
		// succeeds on nearly every roll.
		float Chance = weight;
		float Rand = UnityEngine.Random.Range(0,100.1f); 
		
		return (Chance >= Rand);
	}

	/// <summary>
	/// Same walk as GenaratorNewIndex, but with &lt;=, so a point exactly on a boundary goes to the
	/// lower index. Null, empty or all-zero input gives 0.
	/// </summary>
	public static int RandIndex(float[] Sets)
	{
		if (Sets == null)
		{
			return 0;
		}

		if (Sets.Length <= 0)
		{
			return 0;
		}

		float ProbabilityPointFloat = 0;
		for (int i =0; i < Sets.Length; i++)
		{
			ProbabilityPointFloat += Sets[i];
		}

		ProbabilityPointFloat = UnityEngine.Random.Range(0, ProbabilityPointFloat);
		for (int i = 0; i< Sets.Length; i++)
		{
			if (ProbabilityPointFloat <= Sets[i])
			{
				return i;
			}
			ProbabilityPointFloat -= Sets[i];
		}
		
		return 0;
	}
}
