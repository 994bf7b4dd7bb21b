/*
 * Places a guide pointer. Show_Position reparents this object under the target, or to the scene
 * root for null, and centres it there. Show_Indext then shows the circle and only the finger at
 * the given index.
 */
using UnityEngine;
using System.Collections.Generic;

public class JW_Show_Finger : MonoBehaviour {

    public GameObject show_circle;

    public List<GameObject> show_Finger_List = new List<GameObject>();

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Show_Indext(int State) {

        // -1 hides the circle and, since no index equals -1, every finger. An index past the list
        // shows the circle with no finger.
        if (State == -1) {
            show_circle.SetActive(false);
        } else {
            show_circle.SetActive(true);
        }

        for (int n_Index = 0; n_Index < show_Finger_List.Count; n_Index++) {

            bool n_ISSHOW = (State == n_Index);

            show_Finger_List[n_Index].SetActive(n_ISSHOW);

        }


    }

    /// <summary>
    /// 设定手指显示指定按钮后的额位置，以及与目标按钮的父子关系
    /// </summary>
    public void Show_Position(GameObject _ToObject,int _Show_Indext) {
        if (_ToObject == null) {
            transform.parent = null;
        } else {
            transform.parent = _ToObject.transform;
        }

        transform.localPosition = new Vector3(0, 0, 0);

        Show_Indext(_Show_Indext);

    }

}
