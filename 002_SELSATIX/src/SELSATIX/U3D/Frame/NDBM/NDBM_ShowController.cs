/*
 * Places the NDBM_MeshCreator for each new zone and controls how long it stays visible.
 * UpAndCreatMeshDate resets the mesh object and moves it to the zone's canvas position. It turns
 * box and sector zones toward the watched object's forward, then either rebuilds a procedural mesh
 * or swaps in a type prefab, depending on IsMeshCreater. A coroutine on this component hides the
 * mesh after ShowTimeLength seconds. A zone arriving while the mesh is visible restarts that
 * countdown instead of starting a second coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SELSATIX.U3D.Frame.NDBM
{
    /// <summary>
    /// 警戒区需要显示相关的类
    ///  处理模型动画等等
    /// </summary>
    public class NDBM_ShowController : MonoBehaviour
    {
        public NDBM_MeshCreator MeshCreator;
        /// <summary>
        /// True selects the procedural mesh built by NDBM_MeshCreator; false selects the per-type
        /// prefabs.
        /// </summary>
        public bool IsMeshCreater = false;
        //还有其他的表现元素都可以丢到这里进行处理

        //时间管理
        private float StartTime;
        /// <summary>
        /// Seconds the zone stays visible after its last update, counted from StartTime.
        /// </summary>
        public float ShowTimeLength = 1f;

        private void Start()
        {
            if (MeshCreator == null)
            {
                // The lookup runs in Start, after every Awake. When the field is unassigned, data
                // arriving before Start finds no mesh creator and is ignored.
                MeshCreator = GetComponentInChildren<NDBM_MeshCreator>();
            }
        }

        private void Update()
        {
        }

        public void UpAndCreatMeshDate(NDBMTpye _Tpye, NDBM_Data Data)
        {
            if (MeshCreator != null)
            {
                // The reset runs before the null checks, so an empty update still clears the
                // previous position and rotation while leaving visibility and the timer as they
                // were.
                MeshCreator.ResetDate();
                if (Data == null)
                {
                    return;
                }
                if (Data.MeshData == null)
                {
                    return;
                }

                // The mesh is lifted 0.05 above the canvas position. The safe-point tests are
                // unaffected because they use only local x and z.
                MeshCreator.gameObject.transform.position = Data.MeshData.CanvasPos+Vector3.up*0.05f;
                switch (_Tpye)
                {
                    case NDBMTpye.YModel:
                        if (IsMeshCreater)
                        {
                            MeshCreator.UpNDBM_MeshData(Data.MeshData.CenterOffest, Data.MeshData.Z_Length, Data.MeshData.X_Length);
                        }
                        else
                        {
                            MeshCreator.UpDBM_TpyeData(_Tpye, Data.MeshData.Z_Length, Data.MeshData.X_Length);
                        }
                        break;
                    case NDBMTpye.ZModel:
                        // ResetDate has just cleared the local rotation, so the from-direction is
                        // the parent's forward. With an unrotated parent the mesh ends up facing
                        // Orientation.forward. YModel keeps the reset rotation.
                        MeshCreator.gameObject.transform.rotation = Quaternion.FromToRotation(MeshCreator.gameObject.transform.forward, Data.MeshData.Orientation.forward);
                        if (IsMeshCreater)
                        {
                            MeshCreator.UpNDBM_MeshData(Data.MeshData.CenterOffest, Data.MeshData.Z_Length, Data.MeshData.X_Length);
                        }
                        else
                        {
                            MeshCreator.UpDBM_TpyeData(_Tpye, Data.MeshData.Z_Length, Data.MeshData.X_Length);
                        }
                        break;

                    case NDBMTpye.ZExModel:
                        MeshCreator.gameObject.transform.rotation = Quaternion.FromToRotation(MeshCreator.gameObject.transform.forward, Data.MeshData.Orientation.forward);
                        if (IsMeshCreater)
                        {

                            // Procedural sector mode draws the geometry triangle itself, lifting
                            // its Vector2 points into the XZ plane. Any other geometry type leaves
                            // the mesh as it was.
                            if (Data.GeoData.GeoTpye == GeometricTpye.Sector)
                            {
                                List<Vector2> LocalVesPos= ((SectorData)(Data.GeoData)).LocalVesPos;
                                List<Vector3> TrigleVesPos = new List<Vector3>();
                                TrigleVesPos.Clear();
                                foreach (Vector2 Vec2 in LocalVesPos)
                                {
                                    Vector3 Vec3 = new Vector3(Vec2.x, 0f, Vec2.y);
                                    TrigleVesPos.Add(Vec3);
                                }
                                MeshCreator.UpNDBM_MeshData(TrigleVesPos.ToArray());
                                
                            }
                        }
                        else
                        {
                            MeshCreator.UpDBM_TpyeData(_Tpye, Data.MeshData.Z_Length, Data.MeshData.X_Length);
                        }
                        break;

                    case NDBMTpye.XModel:
                        MeshCreator.gameObject.transform.rotation = Quaternion.FromToRotation(MeshCreator.gameObject.transform.forward, Data.MeshData.Orientation.forward);
                        if (IsMeshCreater)
                        {
                            MeshCreator.UpNDBM_MeshData(Data.MeshData.CenterOffest, Data.MeshData.Z_Length, Data.MeshData.X_Length);
                        }
                        else
                        {
                            MeshCreator.UpDBM_TpyeData(_Tpye, Data.MeshData.Z_Length, Data.MeshData.X_Length);
                        }
                        break;
                }
                // Only a hidden mesh starts a countdown coroutine. A visible one just moves
                // StartTime forward, which the running loop picks up, so the display is extended.
                if (!MeshCreator.gameObject.activeInHierarchy)
                {
                    MeshCreator.gameObject.SetActive(true);
                    StartCoroutine(WarningTimeCount());
                }
                else
                {
                    StartTime = Time.time;
                }

            }

        }

        /// <summary>
        /// Runs on this component, so deactivating the mesh object does not stop it. It polls every
        /// 0.1 s, so with ShowTimeLength 1 the mesh hides between 1.0 and about 1.1 s after the
        /// last update. A ShowTimeLength of zero or less skips the loop and hides the mesh during
        /// the same call that showed it.
        /// </summary>
        protected IEnumerator WarningTimeCount()
        {
            StartTime = Time.time;
            while (Time.time - StartTime < ShowTimeLength)
            {
                yield return new WaitForSeconds(0.1f);
            }
            MeshCreator.gameObject.SetActive(false);
            yield return 0;
        }
    }
}
