/*
 * Finds the NUnit on this object if none is assigned, and on Start, when one exists, posts message
 * 11201 from "UnitBoss" to "NO_ALL" with this component as data.
 */
using UnityEngine;


public class TPBossUnit : MonoBehaviour
{

    public NUnit CurrentUnit;


    #region 组件
      void Awake()
      {
          if (CurrentUnit == null)
          {
              CurrentUnit = GetComponent<NUnit>();
          }
      }
      void Start ()
      {
          if (CurrentUnit != null)
          {
              SELSATIX.U3D.Frame.NFrame.MessagePool.Add(11201,
                  "UnitBoss", "NO_ALL", 0, 0, this);
          }
      }
    #endregion
}
