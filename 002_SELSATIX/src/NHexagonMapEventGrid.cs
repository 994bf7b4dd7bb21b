/*
 * Map cell holding an event: stores its point symbol and passes triggers, with the hero state, to
 * the callback that the controller assigned.
 */
using UnityEngine;

public class NHexagonMapEventGrid : NMapGrid {

    public string point_Symbol = "None";
    public bool isActive = true;

    public NHexagonMapData.OnMapEventTrigerCall m_OnMapEventTriger;

    public SpriteRenderer Render;


    public void Awake()
    {
        Render = GetComponent<SpriteRenderer>();
    }


    public void OnMapEventTriger(int HeroState)
    {
        if (m_OnMapEventTriger != null)
            m_OnMapEventTriger.Invoke(this, HeroState);
    }
}
