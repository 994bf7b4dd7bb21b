/*
 * Replaces the mesh on the scene object named MeshFilterTest with a hand-built flat shape, writing
 * vertex positions, UVs and triangle indices in that order. Start builds a 5 by 5 square; the
 * other builder makes a 10 by 5 rectangle from six points and four triangles, and Start does not
 * call it. Both size the index array as (Count - 2) * 3, one triangle per vertex beyond the first
 * two.
 */
using UnityEngine;

public class CZ_MeshFilterTest : MonoBehaviour
{

    //四边形  与 五边形 共用的 方法

    // Use this for initialization
    void Start()
    {
        Create_Polygon_4();
    }

    /// <summary>
    /// 生成 四边形
    /// </summary>
    void Create_Polygon_4()
    {
        int Count = 4;

        MeshFilter mf = GameObject.Find("MeshFilterTest").GetComponent<MeshFilter>();

        // Reading MeshFilter.mesh gives this object its own mesh instance, so edits do not change
        // the shared asset.
        Mesh mesh = mf.mesh;

        //1     构建 顶点
        Vector3[] vertices = new Vector3[Count];

        vertices[0] = new Vector3(0, 5, 0);//vertices[0]左上
        vertices[1] = new Vector3(0, 0, 0);//vertices[0]左下
        vertices[2] = new Vector3(5, 0, 0);//vertices[0]右下
        vertices[3] = new Vector3(5, 5, 0);//vertices[0]右上


        //2     uv贴图坐标
        Vector2[] uv = new Vector2[vertices.Length];//顶点数和UV数要相同，不然会报错

        // UVs run from 0 to 2, so a repeating texture tiles twice along each side.
        uv[0] = new Vector2(0, 2);//uv左上
        uv[1] = new Vector2(0, 0);//uv左下
        uv[2] = new Vector2(2, 0);//uv右下
        uv[3] = new Vector2(2, 2);//uv右上

        //3     绘制三角线顶点索引
        int[] triangles = new int[(Count - 2) * 3];
        // The two triangles share the 0-2 diagonal: 0-1-2 covers the lower-left half and 2-3-0
        // covers the upper-right half.
        triangles[0] = 0; triangles[1] = 1; triangles[2] = 2;
        triangles[3] = 2; triangles[4] = 3; triangles[5] = 0;


        //4        复制数据
        mesh.vertices = vertices;
        mesh.uv = uv;
        // Triangles are set after vertices so each index refers to a vertex the mesh already
        // holds.
        mesh.triangles = triangles;
    }
    /// <summary>
    /// 生成 五边形
    /// </summary>
    void Create_Polygon_6()
    {
        int Count = 6;

        MeshFilter mf = GameObject.Find("MeshFilterTest").GetComponent<MeshFilter>();

        Mesh mesh = mf.mesh;

        //1     构建 顶点
        Vector3[] vertices = new Vector3[Count];

        vertices[0] = new Vector3(0, 0, 0);//vertices[0]左下
        vertices[1] = new Vector3(5, 0, 0);//vertices[0]下中
        vertices[2] = new Vector3(10, 0, 0);//vertices[0]右下
        vertices[3] = new Vector3(10, 5, 0);//vertices[0]右上
        vertices[4] = new Vector3(5, 5, 0);//vertices[0]上中
        vertices[5] = new Vector3(0, 5, 0);//vertices[0]左上


        //2     uv贴图坐标
        Vector2[] uv = new Vector2[vertices.Length];//顶点数和UV数要相同，不然会报错

        uv[0] = new Vector2(0, 0);//uv左下
        uv[1] = new Vector2(1, 0);//uv下中
        uv[2] = new Vector2(2, 0);//uv右下
        uv[3] = new Vector2(2, 1);//uv右上
        uv[4] = new Vector2(1, 1);//uv上中
        uv[5] = new Vector2(0, 1);//uv左上

        //3     绘制三角线顶点索引
        int _Three = Count - 2;

        int[] triangles = new int[_Three * 3];
        // The rectangle is split at x = 5 into two squares, each made of two triangles that meet
        // at vertices 1 and 4.
        triangles[0] = 0; triangles[1] = 1; triangles[2] = 5;
        triangles[3] = 5; triangles[4] = 1; triangles[5] = 4;
        triangles[6] = 1; triangles[7] = 2; triangles[8] = 4;
        triangles[9] = 4; triangles[10] = 2; triangles[11] = 3;



        //4        复制数据
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
    }
}
