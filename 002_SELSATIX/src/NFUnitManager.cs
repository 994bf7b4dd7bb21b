/*
 * Keeps a registry of unit transforms, reachable through a static Instance set in Awake. AddUnit
 * reparents each unit under the manager before listing it, and RemoveUnit and OnUnitDestroy drop
 * it again. Selection wraps the same list, and the message handlers defer to the base class.
 */
using System.Collections.Generic;
using UnityEngine;

public class NFUnitManager : NMessageObject, IUSelector<Transform>
{
    protected List<Transform> m_UnitList;
    
    protected override bool HandleMessage(int _MessageID, string _Sender, string _Reciver, int _L, int _H, object _Data)
    {
        return base.HandleMessage(_MessageID, _Sender, _Reciver, _L, _H, _Data);
    }

    protected override void InterestAdd(ref List<int> _ListOfID)
    {
        base.InterestAdd(ref _ListOfID);
    }
    private static NFUnitManager m_Instance;

    public static NFUnitManager Instance
    {
        get { return m_Instance; }
    }
    void Awake()
    {
        if (m_UnitList == null)
        {
            m_UnitList = new List<Transform>();
        }
        m_Instance = this;
    }

    /// <summary>
    /// Adding the same transform twice lists it twice, and RemoveUnit then removes only one entry.
    /// </summary>
    public void AddUnit(Transform _Unit)
    {
        if (m_UnitList == null)
        {
            m_UnitList = new List<Transform>();
        }
        _Unit.transform.SetParent(transform);
        m_UnitList.Add(_Unit);
    }

    public void RemoveUnit(Transform _Unit)
    {
        if (m_UnitList != null)
        {
            if (m_UnitList.Contains(_Unit))
            {
                m_UnitList.Remove(_Unit);
            }
        }
    }

    public void OnUnitDestroy(Transform _Who)
    {
        RemoveUnit(_Who);
    }

    /// <summary>
    /// Returns the live list, so changes made by callers affect the registry.
    /// </summary>
    public List<Transform> GetAllUnit()
    {
        return m_UnitList;
    }
    private NUSelection<Transform> m_Selection;
    /// <summary>
    /// Built on first access over the current m_UnitList and kept afterwards.
    /// </summary>
    public NUSelection<Transform> Selection
    {
        get 
        {
            if (m_Selection == null)
            {
                m_Selection = new NUSelection<Transform>(m_UnitList);
            }
            return m_Selection;

        }
    }

    public void CreateSelection()
    {
        
    }

    public int GetUnitCount()
    {
        if(m_UnitList == null)
        {
            return 0;
        }
        return m_UnitList.Count;
    }

}
