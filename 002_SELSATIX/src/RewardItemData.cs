/*
 * Pairs a reward item symbol with how many of it are given.
 */
using UnityEngine;

public class RewardItemData
{
    public string rewardItemSymbol = string.Empty;
    public int rewardItemNum;
}
