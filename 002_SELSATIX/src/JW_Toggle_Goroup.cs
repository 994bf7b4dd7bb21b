/*
 * Manages a row of toggles. Start_Base, run from the editor context menu, collects child toggles.
 * Set_Group_Number instantiates toggles from toggle_Pre until the list reaches the requested
 * count, placing toggle i at size times i. Set_Show_Indext leaves only one toggle interactable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class JW_Toggle_Goroup : MonoBehaviour {

    public Toggle toggle_Pre;

    public List<Toggle> m_Toggle_List = new List<Toggle>();

    public Vector2 size;

    public int indext;

    [ContextMenu("Start_Base")]
    void Start_Base() {
        m_Toggle_List.Clear();

        Toggle[] n_InitToggleList = GetComponentsInChildren<Toggle>();

        foreach (Toggle n_Toggle in n_InitToggleList) {
            m_Toggle_List.Add(n_Toggle);
        }
    }

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    // Holding T requests four toggles every frame; once the list has four or more, nothing
	    // more is created.
	    if (Input.GetKey(KeyCode.T)) {
            Set_Group_Number(4);
        }
	}

    /// <summary>
    /// 显示第几个点
    /// </summary>
    public void Set_Show_Indext(int State) {

        // Counts from the end: with 5 toggles, State 0 becomes 4 and State 4 becomes 0. A negative
        // State maps to Count or more and returns early. A State of Count or more gives a negative
        // index, so every toggle is made non-interactable.
        State = m_Toggle_List.Count - State - 1;

        indext = State;

        if (State >= m_Toggle_List.Count) {
            return;
        }

        for (int n_Index = 0; n_Index < m_Toggle_List.Count; n_Index++) {

            if (n_Index == State) {
                m_Toggle_List[n_Index].interactable = true;
            } else {
                m_Toggle_List[n_Index].interactable = false;
            }
        }


    }

    /// <summary>
    /// 当前的Toggle个数
    /// </summary>
    public void Set_Group_Number(int Group_Number) {

        for (int n_Index = 0; n_Index < Group_Number; n_Index++) {
            if (n_Index >= m_Toggle_List.Count) {

                Toggle n_Toggle = Instantiate(toggle_Pre) as Toggle;
                n_Toggle.transform.parent = transform;

                Vector3 n_Pos = new Vector3(0, 0, 0);

                n_Pos.x = size.x * n_Index;
                n_Pos.y = size.y * n_Index;



                RectTransform n_Rect = n_Toggle.GetComponent<RectTransform>();

                n_Rect.localScale = new Vector3(1, 1, 1);
                n_Rect.anchoredPosition3D = n_Pos;
                m_Toggle_List.Add(n_Toggle);

            }
        }

    }

}
