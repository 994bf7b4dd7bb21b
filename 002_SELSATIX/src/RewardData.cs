/*
 * Groups a reward's id and type with its list of reward items.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardData
{
    private int id;
    private string type = string.Empty;
    private List<RewardItemData> rewardItemList = new List<RewardItemData>();
}
