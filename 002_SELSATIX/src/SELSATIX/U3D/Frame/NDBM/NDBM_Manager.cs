/*
 * Keeps one warning zone at a time. AddDBMData stores the zone type, a focus point with two
 * parameters, the watched object and a stand point. CaculateArea turns these into NDBM_Data, which
 * pairs local XZ geometry (circle, box or sector) with display data for NDBM_ShowController. That
 * controller places its NDBM_MeshCreator, whose transform is the local frame both classes share.
 * GetNDBMSafePoint converts a world position into that frame, tests it against the stored geometry
 * and, when it lies inside, returns a world position moved along an edge normal or a radius.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SELSATIX.U3D.Frame.NDBM
{
    /// <summary>
    /// 上一个警戒区，警戒区基础信息类
    /// 包括各种警戒区试图数据，逻辑数据管理等，
    /// 当Controller没有显示时候，计算所有数据，每个Entity具有所有
    /// </summary>

    public class NDBM_Manager : MonoBehaviour
    {
        /// <summary>
        /// Its transform becomes NDBM_MeshData.Orientation, and the show controller turns box and
        /// sector meshes toward its forward. All three area calculations return null while it is
        /// unset.
        /// </summary>
        [SerializeField]
        private GameObject Who_DBM;
        /// <summary>
        /// Its position is the near end of ZModel and ZExModel zones. The zone length is its
        /// distance to the focus point, and the mesh is placed here instead of at the focus.
        /// </summary>
        [SerializeField]
        private GameObject StandPos;

        //private

        #region//警戒区绘制逻辑数据
        private NDBM_Data CurUseData;
        //需要知道当前所使用的警戒区类型
        private NDBMTpye CurTpye;
        //焦点去数据，根据读数据时候将值转换为真指
        private NDBMFocus CurFoucs;
        #endregion
        //public

        //警戒区显示控制器
        public NDBM_ShowController m_ShowController;
        //警戒区判断管理器单例

        #region//NDBM_Manager
        private static NDBM_Manager m_Instance;

        /// <summary>
        /// Holds the last NDBM_Manager whose Awake ran, and stays null until one has.
        /// </summary>
        public static NDBM_Manager Instance
        {
            get
            {
                return m_Instance;
            }
        }
        #endregion

        /// <summary>
        /// Falls back to a child NDBM_ShowController when none is assigned. If neither exists,
        /// CaculateArea skips all work and CurUseData keeps whatever it held.
        /// </summary>
        private void Awake()
        {
            if (m_ShowController == null)
            {
                m_ShowController = GetComponentInChildren<NDBM_ShowController>();
            }
            m_Instance = this;
        }

        /// <summary>
        /// 按照输入的内容添加警戒区模型
        /// 注意：是先创建几何数据然后在创建显示数据
        /// </summary>
        /// <param name="Tpye"></param>
        /// <param name="FoucsPos">视觉上的焦点</param>
        /// <param name="Parma1">Y-半径；X-长度；Z-长度</param>
        /// <param name="Parma2">Y-宽度；X-宽度；Z-长度</param>
        /// <param name="_Who_DBM">谁要进行警戒区检测的对象</param>
        public void AddDBMData(int Tpye, Vector3 FoucsPos, float Parma1, float Parma2, float ShowTime, GameObject _Who_DBM, GameObject _StandPos)
        {
            // The int is cast straight to NDBMTpye, so a value outside the enum matches no case in
            // CaculateArea and leaves CurUseData as it was. Every field is set before CaculateArea
            // because it reads all of them.
            CurTpye = (NDBMTpye)Tpye;
            CurFoucs = new NDBMFocus(FoucsPos, Parma1, Parma2);
            if (m_ShowController != null)
            {
                // The controller's timer loop reads ShowTimeLength on every check, so a new value
                // also changes the remaining time of a zone already on screen.
                m_ShowController.ShowTimeLength = ShowTime;
            }
            Who_DBM = _Who_DBM;
            StandPos = _StandPos;
            CaculateArea();
        }

        /// <summary>
        /// 根据焦点数据，警戒区类型，判断的对象计算所有数据
        /// </summary>
        protected void CaculateArea()
        {
            // Geometry is computed only when a show controller exists. The result is stored for
            // later safe-point queries and also passed on for display, even when it is null.
            if (m_ShowController != null)
            {
                switch (CurTpye)
                {
                    case NDBMTpye.YModel:
                        CurUseData = CaculateCycloArea();
                        break;
                    // XModel and ZModel share CaculateBoxArea, which branches on CurTpye itself.
                    case NDBMTpye.XModel:
                        CurUseData = CaculateBoxArea();
                        break;
                    case NDBMTpye.ZExModel:
                        CurUseData = CaculateSectorArea();
                        break;
                    case NDBMTpye.ZModel:
                        CurUseData = CaculateBoxArea();
                        break;
                }
                // A null result, caused by a missing focus, Who_DBM or StandPos, still reaches the
                // controller. The controller then resets the mesh transform and returns without
                // showing anything.
                m_ShowController.UpAndCreatMeshDate(CurTpye, CurUseData);
            }
        }

        /// <summary>
        /// 处理XZ-轴的数据都是相同的，需要注意下偏转量
        /// </summary>
        /// <returns></returns>
        protected NDBM_Data CaculateBoxArea()
        {
            // Builds a rectangle in the mesh object's local XZ plane, where Vector2.x is local x
            // and Vector2.y is local z. Corners are stored in the order (+x,-z), (-x,-z), (-x,+z),
            // (+x,+z). The safe-point code derives its edge normals from consecutive pairs in this
            // order, and NDBM_MeshCreator builds its rectangle in the same order.
            BoxData ResultGeo = new BoxData();
            NDBM_MeshData ResultMeshData = new NDBM_MeshData();
            NDBM_Data ResultData = new NDBM_Data();
            List<Vector2> VesPos = new List<Vector2>();
            if (CurFoucs != null && Who_DBM != null && StandPos != null)
            {
                // ZModel is a strip Param1 wide that starts at StandPos and reaches the focus
                // point; Param2 is not read. Example: Param1 2 and a focus 6 units from StandPos
                // give corners (1,0), (-1,0), (-1,6), (1,6).
                if (CurTpye == NDBMTpye.ZModel)
                {
                    //计算几何数据
                    //描画顶点
                    //ZX-轴
                    float UseXLength = CurFoucs.Param1;
                    //focus和站立点
                    float UseZLength = (CurFoucs.FocusPos - StandPos.transform.position).magnitude;
                    // The centre is moved half the length forward, so the back edge lies on the
                    // mesh origin at StandPos instead of being centred on it. The length is a 3D
                    // distance, so any height difference between focus and StandPos adds to it.
                    Vector2 OffestLength = new Vector2(0, UseZLength / 2f);

                    //相交平面是转坐标系后的几何顶点
                    //存储显示数据
                    ResultMeshData.CanvasPos = StandPos.transform.position;
                    ResultMeshData.CenterOffest = OffestLength;

                    // This stores a reference to the Transform itself; the controller reads its
                    // forward when it places the mesh.
                    ResultMeshData.Orientation = Who_DBM.transform;
                    ResultMeshData.X_Length = UseXLength;
                    ResultMeshData.Z_Length = UseZLength;
                    //存储逻辑数据，几何数据
                    float OffestForwardLength = UseZLength / 2f;
                    OffestLength = new Vector2(0, OffestForwardLength);

                    Vector2 UpRight = new Vector2(UseXLength / 2f, -UseZLength / 2f);
                    Vector2 DownRight = new Vector2(-UseXLength / 2f, -UseZLength / 2f);
                    Vector2 DownLeft = new Vector2(-UseXLength / 2f, UseZLength / 2f);
                    Vector2 UpLeft = new Vector2(UseXLength / 2f, UseZLength / 2f);
                    VesPos.Clear();
                    // The corners are shifted by the same forward offset as the display mesh, so
                    // the box test and the edge planes work in the same StandPos-based frame the
                    // mesh is drawn in.
                    VesPos.Add(OffestLength + UpRight);
                    VesPos.Add(OffestLength + DownRight);
                    VesPos.Add(OffestLength + DownLeft);
                    VesPos.Add(OffestLength + UpLeft);
                    ResultGeo.LocalVesPos = VesPos;
                    ResultGeo.OffestForwardLength = OffestForwardLength;
                }
                else if (CurTpye == NDBMTpye.XModel)
                {
                    //计算几何数据
                    //描画顶点
                    //ZX-轴
                    float UseXLength = CurFoucs.Param1;
                    // XModel takes Param1 as the local x width and Param2 as the local z depth,
                    // centred on the focus point with no offset. Example: 4 and 2 give corners
                    // (2,-1), (-2,-1), (-2,1), (2,1).
                    float UseZLength = CurFoucs.Param2;
                    Vector2 OffestLength = new Vector2(0, 0);

                    //相交平面是转坐标系后的几何顶点
                    //存储显示数据
                    ResultMeshData.CanvasPos = CurFoucs.FocusPos;
                    ResultMeshData.CenterOffest = OffestLength;

                    ResultMeshData.Orientation = Who_DBM.transform;
                    ResultMeshData.X_Length = UseXLength;
                    ResultMeshData.Z_Length = UseZLength;

                    Vector2 UpRight = new Vector2(UseXLength / 2f, -UseZLength / 2f);
                    Vector2 DownRight = new Vector2(-UseXLength / 2f, -UseZLength / 2f);
                    Vector2 DownLeft = new Vector2(-UseXLength / 2f, UseZLength / 2f);
                    Vector2 UpLeft = new Vector2(UseXLength / 2f, UseZLength / 2f);
                    VesPos.Clear();
                    VesPos.Add(UpRight);
                    VesPos.Add(DownRight);
                    VesPos.Add(DownLeft);
                    VesPos.Add(UpLeft);
                    ResultGeo.LocalVesPos = VesPos;
                }
                ResultData.GeoData = ResultGeo;
                ResultData.MeshData = ResultMeshData;
                return ResultData;
            }

            return null;
        }

        /// <summary>
        /// 扇形处理
        /// </summary>
        /// <returns></returns>
        protected NDBM_Data CaculateSectorArea()
        {
            // Builds a sector with its apex at StandPos, opening toward local +z. Param1 is the
            // full opening angle in degrees.
            SectorData ResultGeo = new SectorData();
            NDBM_MeshData ResultMeshData = new NDBM_MeshData();
            NDBM_Data ResultData = new NDBM_Data();
            List<Vector2> VesPos = new List<Vector2>();
            if (CurFoucs != null && Who_DBM != null && StandPos != null)
            {
                float UseSectorAngle = CurFoucs.Param1;
                // The radius is the 3D distance from StandPos to the focus, so a height difference
                // lengthens the sector.
                float UseSectorLength = (CurFoucs.FocusPos - StandPos.transform.position).magnitude;
                //计算几何数据
                //描画顶点
                //ZX-轴
                float UseXLength = Mathf.Sin(UseSectorAngle / 2f * Mathf.Deg2Rad) * UseSectorLength * 2f;
                // The display rectangle is as wide as the chord between the two arc ends and as
                // deep as the radius, and it is pushed forward half its depth so it starts at the
                // apex. Example: 60 degrees and radius 10 give sin(30)*10*2 = 10 wide and 10 deep.
                float UseZLength = UseSectorLength;
                //扇形向前推进的数值
                Vector2 OffestLength = new Vector2(0, UseZLength / 2f);

                //相交平面是转坐标系后的几何顶点
                //存储显示数据
                ResultMeshData.CanvasPos = StandPos.transform.position;
                ResultMeshData.CenterOffest = OffestLength;

                ResultMeshData.Orientation = Who_DBM.transform;
                ResultMeshData.X_Length = UseXLength;
                ResultMeshData.Z_Length = UseZLength;

                //存储逻辑数据，几何数据,焦点为脚和初始焦点
                OffestLength = new Vector2(0, 0);
                // The geometry reuses UseXLength as the half-chord and adds the forward distance
                // of the arc ends. With the same 60 degrees and radius 10 these are 5 and
                // cos(30)*10 ≈ 8.66.
                UseXLength = Mathf.Sin(UseSectorAngle / 2f * Mathf.Deg2Rad) * UseSectorLength;
                float UseZAddLength = Mathf.Cos(UseSectorAngle / 2f * Mathf.Deg2Rad) * UseSectorLength;
                Vector3 RightPos = Vector3.forward * UseZAddLength + UseXLength * Vector3.right;
                Vector3 LeftPos = Vector3.forward * UseZAddLength - UseXLength * Vector3.right;
                Vector2 UpLeft = new Vector2(LeftPos.x, LeftPos.z);
                Vector2 UpRight = new Vector2(RightPos.x, RightPos.z);

                VesPos.Clear();
                // Vertex order is apex, left arc end, right arc end, for example (0,0), (-5,8.66),
                // (5,8.66). Both the sector escape normals and the procedural triangle mesh depend
                // on this order.
                VesPos.Add(OffestLength);
                VesPos.Add(UpLeft);
                VesPos.Add(UpRight);
                ResultGeo.LocalVesPos = VesPos;
                // Angle and radius are kept apart from the vertices because the inside test uses
                // the true arc, not the triangle.
                ResultGeo.SectorAngle = UseSectorAngle;
                ResultGeo.SectorLength = UseSectorLength;

                ResultData.GeoData = ResultGeo;
                ResultData.MeshData = ResultMeshData;
                return ResultData;
            }
            return null;
        }

        /// <summary>
        /// 计算X-Z平面的圆柱体
        /// </summary>
        /// <returns></returns>
        protected NDBM_Data CaculateCycloArea()
        {
            // Builds a circle of radius Param1 centred on the focus point, shown on a square
            // 2*Param1 on each side. Param2 is not read.
            CycloData ResultGeo = new CycloData();
            NDBM_MeshData ResultMeshData = new NDBM_MeshData();
            NDBM_Data ResultData = new NDBM_Data();
            if (CurFoucs != null && Who_DBM != null && StandPos != null)
            {
                //最基础的数据是焦点
                //根据投射焦点计算出投影面
                //焦点--半径
                float UseRadius = CurFoucs.Param1;
                float UseXLength = UseRadius * 2;
                float UseZLength = UseXLength;
                //相交平面是转坐标系后的几何顶点
                //存储显示数据
                Vector2 OffestLength = new Vector2(0, 0);
                // There is no offset, so the circle's centre is the mesh origin that the
                // safe-point test measures from.
                ResultMeshData.CanvasPos = CurFoucs.FocusPos;
                ResultMeshData.CenterOffest = OffestLength;
                ResultMeshData.Orientation = Who_DBM.transform;
                ResultMeshData.X_Length = UseXLength;
                ResultMeshData.Z_Length = UseZLength;

                //存储逻辑数据，几何数据
                ResultGeo.Radius = UseRadius;
                ResultData.GeoData = ResultGeo;
                ResultData.MeshData = ResultMeshData;
                return ResultData;
            }

            return null;
        }

        #region//判断是否在地带内部
        /// <summary>
        /// 计算角色是否保持到当前圆形内部
        /// 不需要注意偏转
        /// </summary>
        /// <param name="Localpos"></param>
        /// <param name="Radius"></param>
        /// <returns></returns>
        protected bool IsInsideCyclo(Vector2 Localpos, float Radius)
        {
            // A point exactly on the rim counts as inside.
            if (Localpos.magnitude <= Radius)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 计算角色是否处于扇形内部
        /// 不需要注意偏转
        /// </summary>
        /// <param name="LocalPos"></param>
        /// <param name="SectorAngle"></param>
        /// <param name="SectorLength"></param>
        /// <returns></returns>
        protected bool IsInsideSector(Vector2 LocalPos, float SectorAngle, float SectorLength)
        {
            // The angle to local +z comes from the arc cosine of the dot product and is compared
            // with half the opening, then the distance is compared with the radius. A point
            // exactly at the apex normalizes to zero, giving 90 degrees, so it counts as outside
            // for any opening under 180 degrees. Example: opening 60 and point (1,1) give 45 > 30,
            // so the point is outside.
            if (Mathf.Abs(Mathf.Acos(Vector2.Dot(LocalPos.normalized, Vector2.up)) * Mathf.Rad2Deg) > SectorAngle / 2f ||
                LocalPos.magnitude > SectorLength)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断是否在包围盒中
        /// 投影到平面上面，获取上下左右的界限，计算出面积，加上后边界
        /// 不需要注意偏转
        /// </summary>
        /// <param name="LocalPos"></param>
        /// <param name="Ves"></param>
        /// <returns></returns>
        protected bool isInsideBox(Vector2 LocalPos, List<Vector2> Ves)
        {
            //合理的检测需要在检测前，就将自身的进行空间变换，然后继续计算，以滑动的方式进行安全点的计算
            if (Ves != null && Ves.Count == 4)
            {
                // Takes the axis-aligned bounds of the four corners. Top and Bottom hold the
                // largest and smallest x, and Right and Left the largest and smallest y. These
                // bounds equal the rectangle because both box builders emit axis-aligned corners.
                float Top = Ves[0].x;
                float Bottom = Ves[0].x;
                float Right = Ves[0].y;
                float Left = Ves[0].y;
                for (int i = 1; i < Ves.Count; i++)
                {
                    Top = Mathf.Max(Top, Ves[i].x);
                    Bottom = Mathf.Min(Bottom, Ves[i].x);
                    Right = Mathf.Max(Right, Ves[i].y);
                    Left = Mathf.Min(Left, Ves[i].y);
                }
                // The comparisons are strict, so a point on an edge is outside. Any list that does
                // not hold exactly four corners also reports outside.
                if (LocalPos.x < Top && LocalPos.x > Bottom && LocalPos.y < Right && LocalPos.y > Left)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion


        /// <summary>
        /// 获得自身的安全点,根据具体的数据，具体来选择使用那种方式
        /// XY-轴是逆序挤压，Z-轴可以扫出被阻塞的区域，二者需要管理自身坐标系。
        /// </summary>
        /// <param name="RolePos"></param>
        /// <returns></returns>
        public Vector3 GetNDBMSafePoint(Vector3 RolePos)
        {
            // Returns RolePos unchanged when the point is outside the zone, when data or a mesh
            // creator is missing, or when the stored geometry type does not match CurTpye. Only
            // local x and z decide the result, so height is ignored.
            Vector3 ResultPos = RolePos;
            //逻辑还是把警戒区当成平面来处理
            switch (CurTpye)
            {
                case NDBMTpye.YModel:
                    ResultPos = CalculateYModelPoint(RolePos);
                    break;
                case NDBMTpye.XModel:
                    ResultPos = CalculateXModelPoint(RolePos);
                    break;
                case NDBMTpye.ZExModel:
                    ResultPos = CalculateZExModelPoint(RolePos);
                    break;
                case NDBMTpye.ZModel:
                    ResultPos = CalculateZModelPoint(RolePos);
                    break;
            }
            return ResultPos;
        }

        protected Vector3 CalculateYModelPoint(Vector3 RolePos)
        {
            // A point inside the circle is pushed straight out from the centre by its distance to
            // the rim plus 1.2. Example: radius 3 and local point (1,0) give 3 - 1 + 1.2 = 3.2
            // along local +x, ending 1.2 beyond the rim when the mesh is unscaled.
            if (m_ShowController != null && CurUseData != null && m_ShowController.MeshCreator != null && CurUseData.GeoData.GeoTpye == GeometricTpye.Cyclo)
            {
                //位置数据都转换到local在进行计算
                Vector3 LocalPos = m_ShowController.MeshCreator.transform.InverseTransformPoint(RolePos);
                Vector2 LocalVec = new Vector2(LocalPos.x, LocalPos.z);
                CycloData Data = (CycloData)CurUseData.GeoData;
                if (IsInsideCyclo(LocalVec, Data.Radius))
                {
                    //如果是在Cyclo内部，那么可以计算，但如果不在内部，
                    //假设可以继续朝着某个方向行进一定距离
                    //计算如何从local转换到全局坐标系
                    //xz轴是不变的

                    float UseMaxDistance = Data.Radius - LocalVec.magnitude + 1.2f;
                    Vector3 UseMaxDir = new Vector3(LocalVec.x, 0, LocalVec.y);
                    // Within about 0.32 of the centre (squared length under 0.1), the mesh
                    // object's world forward vector is fed to TransformDirection in place of the
                    // radial direction.
                    if (UseMaxDir.sqrMagnitude < 0.1f)
                    {
                        UseMaxDir = m_ShowController.MeshCreator.transform.forward;
                    }
                    // TransformDirection ignores scale, so a distance computed in local units is
                    // applied unchanged in world units.
                    Vector3 WorldDir = m_ShowController.MeshCreator.transform.TransformDirection(UseMaxDir.normalized).normalized;
                    Vector3 NewWorldPos= RolePos + WorldDir * UseMaxDistance;
                    return NewWorldPos;
                }
            }
            return RolePos;
        }

        /// <summary>
        /// 普通的面包圈不容易处理不发生穿透移动，
        /// 需要移动不然会发生穿透移动
        /// U3D不存在连续的射线停机管理，2D中有一个LineCast
        /// </summary>
        /// <param name="RolePos"></param>
        /// <returns></returns>
        protected Vector3 CalculateXModelPoint(Vector3 RolePos)
        {
            // Planes are built on each edge using Cross(up, edge). For the stored corner order
            // this gives outward normals, so every signed distance is negative inside the box and
            // equals minus the depth from that edge.
            if (m_ShowController != null && CurUseData != null && m_ShowController.MeshCreator != null && CurUseData.GeoData.GeoTpye == GeometricTpye.Box)
            {
                //位置数据都转换到local在进行计算
                Vector3 LocalPos = m_ShowController.MeshCreator.transform.InverseTransformPoint(RolePos);
                Vector2 LocalVec = new Vector2(LocalPos.x, LocalPos.z);
                BoxData Data = (BoxData)CurUseData.GeoData;
                if (isInsideBox(LocalVec, Data.LocalVesPos))
                {
                    List<Vector3> TrigleVesLocalPos = new List<Vector3>();
                    //需要先计算XZ的偏移量
                    foreach (Vector2 LocalP in Data.LocalVesPos)
                    {
                        Vector3 Ver = new Vector3(LocalP.x, 0, LocalP.y);
                        TrigleVesLocalPos.Add(Ver);
                    }

                    if (TrigleVesLocalPos.Count == 4)
                    {
                        //垂直方向需要判断纵轴的方向
                        LocalPos = new Vector3(LocalVec.x, 0, LocalVec.y);
                        Vector3 V3 = TrigleVesLocalPos[0] - TrigleVesLocalPos[1];//UpRight - DownRight;
                        Vector3 V4 = TrigleVesLocalPos[1] - TrigleVesLocalPos[2];//DownRight - DownLeft;
                        Vector3 V5 = TrigleVesLocalPos[2] - TrigleVesLocalPos[3];//DownLeft - UpLeft;
                        Vector3 V6 = TrigleVesLocalPos[3] - TrigleVesLocalPos[0];//UpLeft - UpRight;
                        Vector3 V3_Normal = Vector3.Cross(Vector3.up, V3.normalized).normalized;
                        Vector3 V4_Normal = Vector3.Cross(Vector3.up, V4.normalized).normalized;
                        Vector3 V5_Normal = Vector3.Cross(Vector3.up, V5.normalized).normalized;
                        Vector3 V6_Normal = Vector3.Cross(Vector3.up, V6.normalized).normalized;

                        var Pn = new Plane(V3_Normal, TrigleVesLocalPos[1]);//normal upRight
                        var Pe = new Plane(V4_Normal, TrigleVesLocalPos[2]);//normal DownRight
                        var Ps = new Plane(V5_Normal, TrigleVesLocalPos[3]);//normal DownLeft
                        var Pw = new Plane(V6_Normal, TrigleVesLocalPos[0]);//normal upleft
                        // The smallest, most negative distance belongs to the edge farthest from
                        // the point. Moving along that outward normal by a negative amount pushes
                        // the point away from that edge by its full distance to it, out past the
                        // opposite side. Example: a 4 by 2 box and local point (0.5,0.6) give
                        // -1.6, -2.5, -0.4, -1.5. The second wins with normal (-1,0,0), so the
                        // point moves +2.5 in x to 3.0, beyond the x=2 edge.
                        float D_n = Pn.GetDistanceToPoint(LocalPos);
                        float D_e = Pe.GetDistanceToPoint(LocalPos);
                        float D_s = Ps.GetDistanceToPoint(LocalPos);
                        float D_w = Pw.GetDistanceToPoint(LocalPos);

                        float TempUseNumber = 0;
                        Vector3 NormalDir = Vector3.one;
                        // Ties go to the earlier edge, in the order n, e, s, w.
                        if (D_n <= D_e && D_n <= D_s && D_n <= D_w)
                        {
                            TempUseNumber = D_n;
                            NormalDir = V3_Normal;
                        }
                        else if (D_e <= D_n && D_e <= D_s && D_e <= D_w)
                        {
                            TempUseNumber = D_e;
                            NormalDir = V4_Normal;
                        }
                        else if (D_s <= D_n && D_s <= D_e && D_s <= D_w)
                        {
                            TempUseNumber = D_s;
                            NormalDir = V5_Normal;
                        }
                        else if (D_w <= D_n && D_w <= D_e && D_w <= D_s)
                        {
                            TempUseNumber = D_w;
                            NormalDir = V6_Normal;
                        }
                        //计算出应该离开的地方，根据平面实际所需要的逆向量挤出。
                        //计算如何从local转换到全局坐标系
                        //XZ-轴会变化
                        Vector3 WorldDir = m_ShowController.MeshCreator.transform.TransformDirection(NormalDir.normalized).normalized;
                        // This uses the same world conversion as the circle case, with no extra
                        // margin added.
                        Vector3 NewWorldPos= RolePos + WorldDir * TempUseNumber;
                        return NewWorldPos;
                    }
                }
            }
            return RolePos;
        }

        protected Vector3 CalculateZExModelPoint(Vector3 RolePos)
        {
            // Applies the same scheme to the sector. The two straight sides get outward normals
            // from Cross(up, edge), on planes through the apex. The arc uses D_L = distance -
            // radius along the point's own direction. All three values are negative inside.
            if (m_ShowController != null && CurUseData != null && m_ShowController.MeshCreator != null && CurUseData.GeoData.GeoTpye == GeometricTpye.Sector)
            {
                //位置数据都转换到local在进行计算
                Vector3 LocalPos = m_ShowController.MeshCreator.transform.InverseTransformPoint(RolePos);
                Vector2 LocalVec = new Vector2(LocalPos.x, LocalPos.z);
                SectorData Data = (SectorData)CurUseData.GeoData;
                if (IsInsideSector(LocalVec, Data.SectorAngle, Data.SectorLength))
                {
                    List<Vector3> TrigleVesLocalPos = new List<Vector3>();
                    //需要先计算XZ的偏移量
                    foreach (Vector2 LocalP in Data.LocalVesPos)
                    {
                        Vector3 Ver = new Vector3(LocalP.x, 0, LocalP.y);
                        TrigleVesLocalPos.Add(Ver);
                    }
                    // Requires the three-vertex list built by CaculateSectorArea.
                    if (TrigleVesLocalPos.Count == 3)
                    {
                        //垂直方向需要判断纵轴的方向
                        LocalPos = new Vector3(LocalVec.x, 0, LocalVec.y);
                        Vector3 V3 = TrigleVesLocalPos[0] - TrigleVesLocalPos[1];
                        Vector3 V6 = TrigleVesLocalPos[2] - TrigleVesLocalPos[0];
                        Vector3 V3_Normal = Vector3.Cross(Vector3.up, V3.normalized).normalized;
                        Vector3 V6_Normal = Vector3.Cross(Vector3.up, V6.normalized).normalized;
                        //底部方向的逆向量必须是起点的向量方向，平行向量
                        Vector3 V4_Normal = LocalPos.normalized;

                        // Example: a 60 degree sector with radius 10 and local point (0,5). Each
                        // side gives -sin(30)*5 = -2.5 and the arc gives 5 - 10 = -5. The arc
                        // wins, so the point moves along its own direction by -5 and lands on the
                        // apex.
                        var PSs = new Plane(V3_Normal, TrigleVesLocalPos[1]);
                        var PSm = new Plane(V6_Normal, TrigleVesLocalPos[2]);
                        float Dst_Ds = PSs.GetDistanceToPoint(LocalPos);
                        float Dst_Dm = PSm.GetDistanceToPoint(LocalPos);
                        float D_L = LocalPos.magnitude - Data.SectorLength;

                        float TempUseNumber = 0;
                        Vector3 NormalDir = Vector3.one;
                        // Only the two straight sides and the arc are candidates; the arc plane
                        // pushes back toward the apex. Ties go to the first side.
                        if (Dst_Ds <= Dst_Dm && Dst_Ds <= D_L)
                        {
                            TempUseNumber = Dst_Ds;
                            NormalDir = V3_Normal;
                        }
                        else if (Dst_Dm <= Dst_Ds && Dst_Dm <= D_L)
                        {
                            TempUseNumber = Dst_Dm;
                            NormalDir = V6_Normal;
                        }
                        else if (D_L <= Dst_Ds && D_L <= Dst_Dm)
                        {
                            TempUseNumber = D_L;
                            NormalDir = V4_Normal;
                        }
                        //计算出应该离开的地方，根据平面实际所需要的逆向量挤出。
                        //计算如何从local转换到全局坐标系
                        //XZ-轴会变化
                        Vector3 WorldDir = m_ShowController.MeshCreator.transform.TransformDirection(NormalDir.normalized).normalized;
                        Vector3 NewWorldPos= RolePos + WorldDir * TempUseNumber;
                        return NewWorldPos;
                    }
                }
            }
            return RolePos;
        }

        protected Vector3 CalculateZModelPoint(Vector3 RolePos)
        {
            // The back edge at StandPos is left out, so only the two long sides and the far end
            // compete; as in XModel, the most negative distance wins. Example: width 2, length 4
            // and local point (0.2,3) give -1.2, -1, -0.8, so the point moves +1.2 in x to 1.4.
            if (m_ShowController != null && CurUseData != null && m_ShowController.MeshCreator != null && CurUseData.GeoData.GeoTpye == GeometricTpye.Box)
            {
                //位置数据都转换到local在进行计算
                Vector3 LocalPos = m_ShowController.MeshCreator.transform.InverseTransformPoint(RolePos);
                Vector2 LocalVec = new Vector2(LocalPos.x, LocalPos.z);
                BoxData Data = (BoxData)CurUseData.GeoData;
                if (isInsideBox(LocalVec, Data.LocalVesPos))
                {
                    List<Vector3> TrigleVesLocalPos = new List<Vector3>();
                    //需要先计算XZ的偏移量
                    foreach (Vector2 LocalP in Data.LocalVesPos)
                    {
                        Vector3 Ver = new Vector3(LocalP.x, 0, LocalP.y);
                        TrigleVesLocalPos.Add(Ver);
                    }
                    if (TrigleVesLocalPos.Count == 4)
                    {
                        //垂直方向需要判断纵轴的方向
                        LocalPos = new Vector3(LocalVec.x, 0, LocalVec.y);
                        //只要3个方向可以逃逸就行。Z轴的方向不管。
                        Vector3 V4 = TrigleVesLocalPos[1] - TrigleVesLocalPos[2];//DownRight - DownLeft;
                        Vector3 V5 = TrigleVesLocalPos[2] - TrigleVesLocalPos[3];//DownLeft - UpLeft;
                        Vector3 V6 = TrigleVesLocalPos[3] - TrigleVesLocalPos[0];//UpLeft - UpRight;
                        Vector3 V4_Normal = Vector3.Cross(Vector3.up, V4.normalized).normalized;
                        Vector3 V5_Normal = Vector3.Cross(Vector3.up, V5.normalized).normalized;
                        Vector3 V6_Normal = Vector3.Cross(Vector3.up, V6.normalized).normalized;
                        var Pe = new Plane(V4_Normal, TrigleVesLocalPos[2]);//normal DownRight
                        var Ps = new Plane(V5_Normal, TrigleVesLocalPos[3]);//normal DownLeft
                        var Pw = new Plane(V6_Normal, TrigleVesLocalPos[0]);//normal upleft
                        float D_e = Pe.GetDistanceToPoint(LocalPos);
                        float D_s = Ps.GetDistanceToPoint(LocalPos);
                        float D_w = Pw.GetDistanceToPoint(LocalPos);

                        float TempUseNumber = 0;
                        Vector3 NormalDir = Vector3.one;
                        if (D_e <= D_s && D_e <= D_w)
                        {
                            TempUseNumber = D_e;
                            NormalDir = V4_Normal;
                        }
                        else if (D_s <= D_e && D_s <= D_w)
                        {
                            TempUseNumber = D_s;
                            NormalDir = V5_Normal;
                        }
                        else if (D_w <= D_e && D_w <= D_s)
                        {
                            TempUseNumber = D_w;
                            NormalDir = V6_Normal;
                        }
                        //计算出应该离开的地方，根据平面实际所需要的逆向量挤出。
                        //计算如何从local转换到全局坐标系
                        //XZ-轴会变化
                        Vector3 WorldDir = m_ShowController.MeshCreator.transform.TransformDirection(NormalDir.normalized).normalized;
                        Vector3 NewWorldPos= RolePos + WorldDir * TempUseNumber;
                        return NewWorldPos;
                    }
                }
            }
            // Positions outside the strip come back unchanged, including those behind StandPos,
            // beyond the far end, or exactly on an edge.
            return RolePos;
        }
    }
}
