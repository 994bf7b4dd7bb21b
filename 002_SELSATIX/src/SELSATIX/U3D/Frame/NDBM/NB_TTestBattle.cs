/*
 * Starts an NBattle_Old through a test hook, then declares plain data for NDBM drawing. The data
 * is a shape hierarchy whose base exposes a type tag set by each subclass constructor, mesh
 * placement data, a container pairing the two, and a focus point with two parameters.
 */
using System.Collections.Generic;
using UnityEngine;



public class NB_TTestBattle : NFTest<NBattle_Old>
{
    protected override void DoTest()
    {
        base.DoTest();
        // Begin runs after the base test step.
        Owner.Begin();
    }
}
#region NDMap

namespace SELSATIX.U3D.Frame.NDBM
{
    #region 绘制的数据

    #region 几何数据
    public class GeometricData
    {
        /// <summary>
        /// Stays at the enum's default unless a subclass constructor assigns it, as CycloData,
        /// BoxData and SectorData each do.
        /// </summary>
        protected GeometricTpye _Tpye;
        public GeometricData()
        {

        }

        public GeometricTpye GeoTpye
        {
            get
            {
                return _Tpye;
            }
        }
    }
    
    public class CycloData : GeometricData
    {
        public float Radius;

        public CycloData()
        {
            _Tpye = GeometricTpye.Cyclo;
        }
    }

    public class BoxData : GeometricData
    {
        public List<Vector2> LocalVesPos;
        public float OffestForwardLength;
        public BoxData()
        {
            _Tpye = GeometricTpye.Box;
        }
    }


    public class SectorData : GeometricData
    {
        public List<Vector2> LocalVesPos;
        public float SectorLength;
        public float SectorAngle;

        public float Zlength;
        public float XWidth;

        public SectorData()
        {
            _Tpye = GeometricTpye.Sector;
        }
    }
    
    #endregion

    public class NDBM_MeshData
    {
        public Vector3 CanvasPos;//区域中心点在世界坐标的反向量(短)
        public Transform Orientation;
        public float X_Length;
        public float Z_Length;
        
        public Vector2 CenterOffest;//区域中心点的二维坐标
    }

    public class NDBM_Data
    {
        public GeometricData GeoData;
        public NDBM_MeshData MeshData;        
    }
    #endregion

}
#endregion

namespace SELSATIX.U3D.Frame.NDBM
{
    #region 焦点信息
    public class NDBMFocus
    {
        public Vector3 FocusPos;
        public float Param1;
        public float Param2;

        public NDBMFocus(Vector3 _FocusPos, float _Param1, float _Param2)
        {
            FocusPos = _FocusPos;
            Param1 = _Param1;
            Param2 = _Param2;
        }
    }
    #endregion
}
