/*
 * Each call adds one row to the player list, instantiating the node prefab under this transform
 * and filling its JW_Player_Item.
 */
using UnityEngine;

public class DALMELIN_PKList : MonoBehaviour {
    public GameObject playerlistNode;
	public void CreatePlayerlistNode (int playerLevel,int playerScore,string playerName,string playerID) 
    {
        GameObject node = Instantiate(playerlistNode, Vector3.zero, Quaternion.identity) 
                                      as GameObject;
        node.transform.SetParent(transform);
        // By default SetParent keeps the world transform, which can change the local scale under a
        // scaled parent, so the scale is reset to one.
        node.transform.localScale = Vector3.one;
        JW_Player_Item item = node.GetComponent<JW_Player_Item>();
        item.rankDataNum = playerID;
        // The rank label receives the level value.
        item.text_Rank.text = playerLevel.ToString();
        item.text_Score.text = playerScore.ToString();
        item.text_Name.text = playerName;
	}
}
