/*
 * Registry of transforms exposed as a selection. Awake publishes the instance through the static
 * field and builds the selection over the list that Add fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class NATest_UnitManager : MonoBehaviour , IUSelector<Transform>
{
    public static NATest_UnitManager Instance;
    protected NUSelection<Transform> mSelection;
    protected List<Transform> mList = new List<Transform>();

    public void Add(GameObject _one)
    {
        // Adds the transform even if it is already present; duplicates are not checked.
        mList.Add(_one.transform);
    }

    protected void Awake()
    {
        Instance = this;
        mSelection = new NUSelection<Transform>(mList);
    }
    public NUSelection<Transform> Selection
    {
        get { return mSelection; }
    }

    public void CreateSelection()
    {
        
    }
}
