/*
 * Writes one table row of the enclosing map grid's X, Y and this object's ID, and writes nothing
 * when no grid is found among its parents.
 */
using System;
using SELSATIX;
using SELSATIX.U3D.Frame;
using UnityEngine;
using Object = UnityEngine.Object;
using Norribex;

public class NHexagonSaveData : MonoBehaviour
{
    public NMapGrid Grid;
    public int ID;
    public void Awake()
    {

    }
    public void AddEData(ref NLTable table)
    {
        Grid = GetComponentInParent<NMapGrid>();
        if (Grid != null)
        { 
            table.Rows.Add(new NTRow(table, new[] { Grid.X.ToString(), Grid.Y.ToString(), ID.ToString() }));
        }
    }
}
