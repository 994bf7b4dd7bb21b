/*
 * Stacks death entries under StartPoint and keeps at most three. AddObj appends and destroys the
 * oldest past three. SubObj removes and destroys a given entry. Both then call RefreshData, which
 * places the newest entry one cell from the start and each older entry one cell further along, in
 * the direction set by flyType.
 */
using UnityEngine;
using System.Collections.Generic;

public class TPI_TeamDeadShow : MonoBehaviour
{
    public Transform StartPoint;
    public List< GameObject> teamDeadInfo;
    public FlyType flyType = FlyType.FT_UP;
    public float Ycell = 60;
    void Start()
    {

    }

    void RefreshData()
    {
        float ty = 0;
        Vector3 newPos = Vector3.zero;
        if (teamDeadInfo==null||teamDeadInfo.Count == 0)
            return;

        for (int i = teamDeadInfo.Count-1; i >=0 ; i--)
        {
            var item = teamDeadInfo[i];

            // Stops at the first null entry, leaving any older entries where they were.
            if (item == null)
            {
                return;
            }
             

            // With three entries and Ycell 60, indexes 2, 1 and 0 get 60, 120 and 180, each
            // multiplied by flyType's integer value.
            ty = ((teamDeadInfo.Count - i) *Ycell) * ((int)flyType);

            newPos.y = ty;

            item.transform.SetParent(StartPoint);
            newPos.x = 0;

            item.transform.localPosition = newPos;
        }

    }

    void Update()
    {

    }

    public void AddObj(GameObject go)
    {
        if (teamDeadInfo == null)
            teamDeadInfo = new List<GameObject>();

        teamDeadInfo.Add(go);

        // The oldest entry sits at index 0 because entries are appended at the end.
        if (teamDeadInfo.Count > 3)
        {
            GameObject oldgo = teamDeadInfo[0];
            teamDeadInfo.Remove(oldgo);
            Destroy(oldgo);
        }

        RefreshData();
    }

    public void SubObj(GameObject go)
    {
        teamDeadInfo.Remove(go);
        Destroy(go);

        // The list is set to null when empty. RefreshData returns early on null, and AddObj
        // creates a new list.
        if (teamDeadInfo.Count == 0)
        {
            teamDeadInfo.Clear();
            teamDeadInfo = null;
        }

        RefreshData();
    }

}
