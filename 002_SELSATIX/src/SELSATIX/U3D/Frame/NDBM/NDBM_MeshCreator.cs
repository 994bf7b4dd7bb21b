/*
 * Draws the zone on its own game object in one of two ways. It can instantiate a per-type prefab
 * as a child stretched to the zone size, or build a flat procedural mesh into its MeshFilter. The
 * procedural mesh is either a rectangle made from a centre offset and two lengths, or a single
 * triangle from three given vertices. The object hides itself in Awake; NDBM_ShowController shows
 * it and times it, and calls ResetDate before each update.
 */
using UnityEngine;

namespace SELSATIX.U3D.Frame.NDBM
{
    /// <summary>
    /// These attributes guarantee the MeshFilter and MeshRenderer, so the lookups in Awake find
    /// them on this object.
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]
    public class NDBM_MeshCreator : MonoBehaviour
    {
        //具体模型实例化前缀
        public GameObject YModelPrefab;
        /// <summary>
        /// Each type has one prefab, used only in prefab mode. UpDBM_TpyeData sets the child's x
        /// and z scale to the zone lengths, so a prefab one unit across shows at exactly the zone's
        /// size.
        /// </summary>
        public GameObject ZModelPrefab;
        public GameObject ZExModelPrefab;
        public GameObject XModelPrefab;


        /// <summary>
        /// Only Awake assigns this to the renderer; changing the field later does not alter the
        /// shown material.
        /// </summary>
        public Material UseMat;

        //实际聚焦的中心
        public Vector3 CenterVecOffset = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// These hold the last lengths passed to UpNDBM_MeshData; CreatMeshFilter reads them
        /// together with CenterVecOffset.
        /// </summary>
        public float X_Width = 1f;
        public float Z_Height = 1f;

        #region//组件
        private MeshFilter m_MeshFiler;
        private MeshRenderer m_MeshRender;
        #endregion

        /// <summary>
        /// Holds the corners of the last rectangle built.
        /// </summary>
        private Vector3[] Vecs;
        private GameObject CurrentUseObj;

        private void Awake()
        {

            if (m_MeshFiler == null)
            {
                m_MeshFiler = GetComponent<MeshFilter>();
                m_MeshRender = GetComponent<MeshRenderer>();
            }
            if (m_MeshRender != null)
            {
                m_MeshRender.material = UseMat;
            }
            if (m_MeshFiler != null)
            {

                // The zone starts hidden until NDBM_ShowController activates it.
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// MeshType创建整体上没有什么变化，只不过是改变一下MeshFilter
        /// </summary>
        /// <param name="Tpye"></param>
        public void UpDBM_TpyeData(NDBMTpye Tpye, float ZScale, float XScale)
        {
            if (CurrentUseObj != null)
            {
                // Unity defers object destruction until after the current Update loop, so the old
                // instance briefly exists alongside the new one.
                Destroy(CurrentUseObj);
                CurrentUseObj = null;
            }
            switch (Tpye)
            {
                case NDBMTpye.XModel:
                    if (XModelPrefab != null)
                    {
                        CurrentUseObj = (GameObject)Instantiate(XModelPrefab);
                    }
                    break;
                case NDBMTpye.YModel:
                    if (YModelPrefab != null)
                    {
                        CurrentUseObj = (GameObject)Instantiate(YModelPrefab);
                    }
                    break;
                case NDBMTpye.ZExModel:
                    if (ZExModelPrefab != null)
                    {
                        CurrentUseObj = (GameObject)Instantiate(ZExModelPrefab);
                    }
                    break;
                case NDBMTpye.ZModel:
                    if (ZModelPrefab != null)
                    {
                        CurrentUseObj = (GameObject)Instantiate(ZModelPrefab);
                    }
                    break;
            }
            if (CurrentUseObj != null)
            {
                CurrentUseObj.transform.SetParent(transform);
                CurrentUseObj.transform.localPosition = Vector3.zero;
                CurrentUseObj.transform.localScale = Vector3.one;
                CurrentUseObj.transform.localRotation = Quaternion.identity;
                // Parameters arrive as Z then X, and the controller passes Z_Length and X_Length
                // in that order.
                CurrentUseObj.transform.localScale = new Vector3(XScale, 1, ZScale);
            }
        }
        /// <summary>
        /// MeshType时候的创建顶点数据
        /// </summary>
        /// <param name="CenterOffest"></param>
        /// <param name="ZLength"></param>
        /// <param name="XLength"></param>
        public void UpNDBM_MeshData(Vector2 CenterOffest, float ZLength, float XLength)
        {
            // Vector2.y maps to local z, matching the manager's XZ convention.
            CenterVecOffset = new Vector3(CenterOffest.x, 0, CenterOffest.y);
            X_Width = XLength;
            Z_Height = ZLength;
            m_MeshFiler.mesh = null;
            CreatMeshFilter();
        }
        /// <summary>
        /// 传入三角形数据
        /// </summary>
        /// <param name="TrigleVes"></param>
        public void UpNDBM_MeshData(Vector3[] TrigleVes)
        {
            CreatMeshFilter(TrigleVes);
        }

        protected void CreatMeshFilter(Vector3[] TrigleVes)
        {
            Mesh TrigleVesMesh = new Mesh();
            TrigleVesMesh.vertices = TrigleVes;
            // There are exactly three UVs, so the vertex array must also hold three. The apex gets
            // u 0 and the arc ends u 1, so a texture's u axis runs from apex to arc.
            Vector2[] uvs = new Vector2[3];
            uvs[0] = new Vector2(0, 0.5f);
            uvs[1] = new Vector2(1, 0f);
            uvs[2] = new Vector2(1, 1f);
            TrigleVesMesh.uv = uvs;

            int[] TopTrianPoint = new int[3];
            TopTrianPoint[0] = 0;
            TopTrianPoint[1] = 1;
            TopTrianPoint[2] = 2;
            TrigleVesMesh.triangles = TopTrianPoint;
            TrigleVesMesh.RecalculateNormals();
            TrigleVesMesh.Optimize();

            if (m_MeshFiler != null)
            {
                m_MeshFiler.mesh = TrigleVesMesh;
            }
        }

        protected void CreatMeshFilter()
        {
            Mesh RectMesh = new Mesh();
            float ExtendX_Width = X_Width / 2f;
            float ExtendZ_Length = Z_Height / 2f;
            Vecs = new Vector3[4];
            // Corners go (+x,-z), (-x,-z), (-x,+z), (+x,+z) around the offset, the same order
            // NDBM_Manager stores for boxes. Example: offset (0,3), width 2 and height 6 give
            // (1,0,0), (-1,0,0), (-1,0,6), (1,0,6).
            Vecs[0] = new Vector3(CenterVecOffset.x + ExtendX_Width, 0, CenterVecOffset.z - ExtendZ_Length);
            Vecs[1] = new Vector3(CenterVecOffset.x - ExtendX_Width, 0, CenterVecOffset.z - ExtendZ_Length);
            Vecs[2] = new Vector3(CenterVecOffset.x - ExtendX_Width, 0, CenterVecOffset.z + ExtendZ_Length);
            Vecs[3] = new Vector3(CenterVecOffset.x + ExtendX_Width, 0, CenterVecOffset.z + ExtendZ_Length);
            RectMesh.vertices = Vecs;
            Vector2[] uvs = new Vector2[4];
            uvs[0] = new Vector2(0, 1);
            uvs[1] = new Vector2(0, 0);
            uvs[2] = new Vector2(1, 0);
            uvs[3] = new Vector2(1, 1);
            RectMesh.uv = uvs;

            // These are two triangles sharing the diagonal from corner 0 to corner 2.
            int[] TopTrianPoint = new int[6];
            TopTrianPoint[0] = 0;
            TopTrianPoint[1] = 1;
            TopTrianPoint[2] = 2;
            TopTrianPoint[3] = 0;
            TopTrianPoint[4] = 2;
            TopTrianPoint[5] = 3;
            RectMesh.triangles = TopTrianPoint;
            RectMesh.RecalculateNormals();
            RectMesh.Optimize();

            if (m_MeshFiler != null)
            {
                m_MeshFiler.mesh = RectMesh;
            }
        }

        private void OnDrawGizmos()
        {
        }

        /// <summary>
        /// Clears the local transform so each new show is positioned and rotated from the parent's
        /// frame.
        /// </summary>
        public void ResetDate()
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}
