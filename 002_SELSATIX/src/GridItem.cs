/*
 * Base for grid cards: holds the grid type, symbol and weight, and finds the scene's TestUIManager
 * in Awake, so overrides must call base.Awake to keep that lookup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SELSATIX.U3D.Frame;
using SELSATIX.U3D.Utilities;

public class GridItem : MonoBehaviour
{
    protected GridType m_GridType;

    public string m_Symbol;

    public float m_Weight;

    protected TestUIManager UIManager;
   

    protected virtual void Awake()
    {
        UIManager = GameObject.FindObjectOfType<TestUIManager>();
    }

}
