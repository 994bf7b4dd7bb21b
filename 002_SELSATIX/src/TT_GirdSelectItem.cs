/*
 * Test component that collects the U_UIGridSelectItem components under it at Start and subscribes
 * to each one's OnStateChanged. On every change it logs the sender's name and its CurTpye.
 * onDragRect has an empty body.
 */
using UnityEngine;

public class TT_GirdSelectItem : MonoBehaviour 
{
    [SerializeField]
    U_UIGridSelectItem[] items;
    void Start()
    {
        items = GetComponentsInChildren<U_UIGridSelectItem>();
        if(items!=null)
        {
            foreach (U_UIGridSelectItem item in items)
            {
                item.OnStateChanged.AddListener(OnStateItem);
            }
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void OnStateItem(U_UIGridSelectItem.GirdSelectData data)
    {
        Debug.Log("WhoName =" + data.who.name);
        Debug.Log("WhoSelectTpye =" + data.CurTpye.ToString());
    }

    public void onDragRect()
    {
    }
}
