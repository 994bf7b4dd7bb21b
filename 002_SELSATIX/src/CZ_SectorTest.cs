/*
 * Builds a flat circular sector in the local XZ plane and keeps it in step with the inspector
 * values. Update and both gizmo callbacks ask the nested creator for a mesh. The creator rebuilds
 * only when the segment count changes, or when radius or angle change by enough to matter at the
 * given precision; otherwise it returns its cached mesh. Gizmos trace each triangle edge in world
 * space, gray normally and green when selected.
 */
using UnityEngine;


[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class CZ_SectorTest : MonoBehaviour
{
    private MeshFilter meshFilter;
    public float radius = 2f;
    public float angleDegree = 100f;
    public int segments = 10;
    /// <summary>
    /// A change is ignored while the difference times the precision truncates to 0, so at 1000 any
    /// change under 0.001 keeps the cached mesh.
    /// </summary>
    public int angleDegreePrecision = 1000;

    public int radiusPrecision = 1000;

    private SectorMeshCreator creator = new SectorMeshCreator();


    [ExecuteInEditMode]
    private void Awake()
    {
        meshFilter = GetComponent<MeshFilter>();
    }

    void Update()
    {
        meshFilter.mesh = creator.CreateMesh(radius, angleDegree, segments, angleDegreePrecision, radiusPrecision);
    }

    #region DrawBorder

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.gray;

        DrawMesh();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;

        DrawMesh();
    }

    private void DrawMesh()
    {
        Mesh mesh = creator.CreateMesh(radius, angleDegree, segments, angleDegreePrecision, radiusPrecision);

        int[] indexes = mesh.triangles;

        for (int k = 0; k < indexes.Length; k += 3)
        {
            // triangle index : 0--1--2 1--3--2 .....
            Gizmos.DrawLine(convert2World(mesh.vertices[indexes[k]]), convert2World(mesh.vertices[indexes[k + 1]]));
            Gizmos.DrawLine(convert2World(mesh.vertices[indexes[k]]), convert2World(mesh.vertices[indexes[k + 2]]));
            Gizmos.DrawLine(convert2World(mesh.vertices[indexes[k + 1]]), convert2World(mesh.vertices[indexes[k + 2]]));
        }
    }

    private Vector3 convert2World(Vector3 src)
    {
        return transform.TransformPoint(src);
    }

    #endregion

    private class SectorMeshCreator
    {
        private float radius;
        private float angleDegree;
        private int segments;

        private Mesh cacheMesh;

        public Mesh CreateMesh(float radius, float angleDegree, int segments, int angleDegreePrecision, int radiusPrecision)
        {
            // On the first call the cached fields are all 0, so any non-zero radius, angle or
            // segment count forces a build.
            if (checkDiff(radius, angleDegree, segments, angleDegreePrecision, radiusPrecision))
            {
                Mesh newMesh = Create(radius, angleDegree, segments);
                if (newMesh != null)
                {
                    cacheMesh = newMesh;
                    this.radius = radius;
                    this.angleDegree = angleDegree;
                    this.segments = segments;
                }
            }
            return cacheMesh;
        }

        private Mesh Create(float radius, float angleDegree, int segments)
        {
            // Zero segments is raised to one so the arrays have room for one triangle.
            if (segments == 0)
            {
                segments = 1;
            }

            Mesh mesh = new Mesh();

            // Vertex
            Vector3[] vertices = new Vector3[3 + (segments - 1)];

            vertices[0] = new Vector3(0, 0, 0);

            float radian = 0.0174532924f * angleDegree;
            // The arc runs from plus half the angle down to minus half, centered on local +X. For
            // 100 degrees and 10 segments it starts near 0.873 rad and places 11 points, stepping
            // 0.1745 rad down to -0.873.
            float currentRadian = radian / 2;
            float steplRadian = radian / segments;

            for (int i = 1; i < vertices.Length; ++i)
            {
                vertices[i] = new Vector3(Mathf.Cos(currentRadian) * radius, 0, Mathf.Sin(currentRadian) * radius);
                currentRadian -= steplRadian;
            }

            // Triangles
            int[] triangles = new int[segments * 3];
            // Each triangle fans from the center through two neighbouring arc points: (0,1,2),
            // (0,2,3), and so on.
            for (int i = 0, vi = 1; i < triangles.Length; i += 3, ++vi)
            {
                triangles[i] = 0;
                triangles[i + 1] = vi;
                triangles[i + 2] = vi + 1;
            }

            mesh.vertices = vertices;
            mesh.triangles = triangles;

            // UV
            Vector2[] uv = new Vector2[vertices.Length];
            for (int i = 0; i < uv.Length; ++i)
            {
                // UVs reuse the XZ position, so they span -radius to radius rather than 0 to 1.
                uv[i] = new Vector2(vertices[i].x, vertices[i].z);
            }
            mesh.uv = uv;

            return mesh;
        }

        private bool checkDiff(float radius, float angleDegree, int segments, int angleDegreePrecision, int radiusPrecision)
        {
            return
                    (segments != this.segments)
                ||  ((int)((angleDegree - this.angleDegree) * angleDegreePrecision) != 0)
                ||  ((int)((radius - this.radius) * radiusPrecision) != 0);
        }
    }
}
