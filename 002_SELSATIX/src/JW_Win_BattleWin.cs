/*
 * Fills the battle-win reward panel. Win_Show turns each JW_RewardItem into a card, reusing pooled
 * cards under reward_Object, then asks layout_Grid_Size to re-arrange them. Update and TestList
 * build random rewards from two fixed icon names.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class JW_Win_BattleWin : MonoBehaviour {

    public JW_RewardItem_Card card_Pre;

    public Transform reward_Object;

    public List<JW_RewardItem_Card> m_RewardItem_List = new List<JW_RewardItem_Card>();

    public JW_Layout_Grid_Size layout_Grid_Size;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	    // The T key sends random rewards through the same Win_Show path as real ones.
	    if (Input.GetKeyDown(KeyCode.T)) {

            // Integer Random.Range excludes its upper bound, so this gives 1 to 9 items.
            int n_Number = Random.Range(1, 10);

            List<JW_RewardItem> n_List = new List<JW_RewardItem>();

            for (int n_Index = 0; n_Index < n_Number; n_Index++) {
                string[] n_ss = {
                                  "ic_h_bear2a",
                                  "ic_h_priest1a"
                              };


                n_List.Add(new JW_RewardItem(n_ss[Random.Range(0, n_ss.Length)], string.Empty, string.Empty,string.Empty));
            }

            Win_Show(n_List);
            

        }
	}

    public List<JW_RewardItem> TestList() {
        int n_Number = Random.Range(1, 10);

        List<JW_RewardItem> n_List = new List<JW_RewardItem>();

        for (int n_Index = 0; n_Index < n_Number; n_Index++) {
            string[] n_ss = {
                                  "ic_h_bear2a",
                                  "ic_h_priest1a"
                              };
            n_List.Add(new JW_RewardItem(n_ss[Random.Range(0, n_ss.Length)], string.Empty, string.Empty, string.Empty));
        }
        return n_List;
    }

    public void Win_Show(List<JW_RewardItem> State_List) {

        foreach (JW_RewardItem n_Item in State_List) {
            JW_RewardItem_Card n_Card = Get_RewardItem_Card();
            n_Card.Set_Item(n_Item);
        }

        if (layout_Grid_Size != null) {
            layout_Grid_Size.Update_Show();
        }
    }

    /// <summary>
    /// 获取奖励
    /// </summary>
    public JW_RewardItem_Card Get_RewardItem_Card() {

        foreach (JW_RewardItem_Card n_RewardCard in m_RewardItem_List) {
            // A card is free when it is inactive in the hierarchy; this method does not change its
            // active state.
            if (n_RewardCard.gameObject.activeInHierarchy == false) {
                return n_RewardCard;
            }
        }

        JW_RewardItem_Card n_Card = Instantiate(card_Pre) as JW_RewardItem_Card;
        n_Card.transform.parent = reward_Object;

        RectTransform n_Rect = n_Card.GetComponent<RectTransform>();

        // Position and scale are reset after reparenting, so a new card sits at the parent's
        // origin at unit scale.
        n_Rect.anchoredPosition3D = new Vector3(0, 0, 0);
        n_Rect.localScale = new Vector3(1, 1, 1);


        m_RewardItem_List.Add(n_Card);

        return n_Card;
    }


}
