// Stand-in for the Unity engine (UnityEngine 4.6): cameras, renderers, materials, shaders, textures,
// meshes, lights and particles. Nothing is drawn; every object keeps the state it is given.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public class Camera : Behaviour
    {
        private static List<Camera> s_Cameras = new List<Camera>();

        private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        private int m_CullingMask = -1;
        private DepthTextureMode m_DepthTextureMode = DepthTextureMode.None;
        private float m_NearClipPlane = 0.3f;
        private float m_FarClipPlane = 1000f;
        private float m_FieldOfView = 60f;
        private float m_OrthographicSize = 5f;
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        private RenderTexture m_TargetTexture;
        private Matrix4x4 m_ProjectionMatrix = Matrix4x4.identity;

        public Camera()
        {
            s_Cameras.Add(this);
        }

        /// <summary>First enabled camera on an active object tagged "MainCamera", else the first enabled one.</summary>
        public static Camera main
        {
            get
            {
                s_Cameras.RemoveAll(c => c == null);
                Camera first = null;
                foreach (Camera cam in s_Cameras)
                {
                    if (!cam.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (cam.tag == "MainCamera")
                    {
                        return cam;
                    }
                    // When no active, enabled camera is tagged "MainCamera", the first active,
                    // enabled camera is returned. Unity returns null in that case.
                    if (first == null)
                    {
                        first = cam;
                    }
                }
                return first;
            }
        }

        /// <summary>Only set while a camera renders, which never happens here.</summary>
        public static Camera current
        {
            get { return null; }
        }

        public CameraClearFlags clearFlags
        {
            get { return m_ClearFlags; }
            set { m_ClearFlags = value; }
        }

        public int cullingMask
        {
            get { return m_CullingMask; }
            set { m_CullingMask = value; }
        }

        public DepthTextureMode depthTextureMode
        {
            get { return m_DepthTextureMode; }
            set { m_DepthTextureMode = value; }
        }

        public float nearClipPlane
        {
            get { return m_NearClipPlane; }
            set { m_NearClipPlane = value; }
        }

        public float farClipPlane
        {
            get { return m_FarClipPlane; }
            set { m_FarClipPlane = value; }
        }

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public Rect rect
        {
            get { return m_Rect; }
            set { m_Rect = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        public Matrix4x4 projectionMatrix
        {
            get { return m_ProjectionMatrix; }
            set { m_ProjectionMatrix = value; }
        }

        public int pixelWidth
        {
            get { return (int)(TargetWidth() * m_Rect.width); }
        }

        public int pixelHeight
        {
            get { return (int)(TargetHeight() * m_Rect.height); }
        }

        public void CopyFrom(Camera other)
        {
            m_ClearFlags = other.m_ClearFlags;
            m_CullingMask = other.m_CullingMask;
            m_DepthTextureMode = other.m_DepthTextureMode;
            m_NearClipPlane = other.m_NearClipPlane;
            m_FarClipPlane = other.m_FarClipPlane;
            m_FieldOfView = other.m_FieldOfView;
            m_OrthographicSize = other.m_OrthographicSize;
            m_Rect = other.m_Rect;
            m_TargetTexture = other.m_TargetTexture;
            m_ProjectionMatrix = other.m_ProjectionMatrix;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }

        public void Render()
        {
        }

        public void ResetAspect()
        {
        }

        public void ResetProjectionMatrix()
        {
            // Resets to identity, which is also the starting value. In Unity the reset projection
            // follows fieldOfView, the clip planes and the aspect.
            m_ProjectionMatrix = Matrix4x4.identity;
        }

        public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer)
        {
        }

        // Screen/world conversions use an orthographic view of orthographicSize along the camera's axes.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // fieldOfView and projectionMatrix play no part here. On a Unity perspective camera,
            // points farther away move toward the screen centre.
            Vector3 local = transform.InverseTransformPoint(position);
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * Aspect();
            float x = (local.x / (2f * halfWidth) + 0.5f) * pixelWidth + m_Rect.x * TargetWidth();
            float y = (local.y / (2f * halfHeight) + 0.5f) * pixelHeight + m_Rect.y * TargetHeight();
            return new Vector3(x, y, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * Aspect();
            float u = (position.x - m_Rect.x * TargetWidth()) / Mathf.Max(1, pixelWidth) - 0.5f;
            float v = (position.y - m_Rect.y * TargetHeight()) / Mathf.Max(1, pixelHeight) - 0.5f;
            return transform.TransformPoint(new Vector3(u * 2f * halfWidth, v * 2f * halfHeight, position.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 screen = WorldToScreenPoint(position);
            float x = (screen.x - m_Rect.x * TargetWidth()) / Mathf.Max(1, pixelWidth);
            float y = (screen.y - m_Rect.y * TargetHeight()) / Mathf.Max(1, pixelHeight);
            return new Vector3(x, y, screen.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            // Every ray runs along transform.forward, as for an orthographic camera. A Unity
            // perspective camera spreads rays out from its position through its field of view.
            return new Ray(origin, transform.forward);
        }

        private float Aspect()
        {
            return (float)Mathf.Max(1, pixelWidth) / Mathf.Max(1, pixelHeight);
        }

        private int TargetWidth()
        {
            return m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
        }

        private int TargetHeight()
        {
            return m_TargetTexture != null ? m_TargetTexture.height : Screen.height;
        }
    }

    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material[] m_Materials = new Material[0];
        // Materials this renderer copied for itself (or was given through material/materials).
        private List<Material> m_Instances = new List<Material>();

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>The first material; reading it gives this renderer its own copy, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0 || m_Materials[0] == null)
                {
                    return null;
                }
                return Instance(0);
            }
            set
            {
                SetSlot0(value);
                m_Instances.Add(value);
            }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetSlot0(value); }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    if (m_Materials[i] != null)
                    {
                        Instance(i);
                    }
                }
                return (Material[])m_Materials.Clone();
            }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_Instances.AddRange(m_Materials);
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        private void SetSlot0(Material value)
        {
            if (m_Materials.Length == 0)
            {
                m_Materials = new Material[1];
            }
            m_Materials[0] = value;
        }

        private Material Instance(int index)
        {
            Material mat = m_Materials[index];
            foreach (Material own in m_Instances)
            {
                if (ReferenceEquals(own, mat))
                {
                    return mat;
                }
            }
            Material copy = new Material(mat);
            copy.name = mat.name + " (Instance)";
            m_Materials[index] = copy;
            m_Instances.Add(copy);
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;
        private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class Shader : Object
    {
        private static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        internal static Dictionary<string, float> s_GlobalFloats = new Dictionary<string, float>();
        internal static Dictionary<string, Vector4> s_GlobalVectors = new Dictionary<string, Vector4>();
        internal static Dictionary<string, Texture> s_GlobalTextures = new Dictionary<string, Texture>();

        /// <summary>Every shader is found and supported here; the same name gives the same shader.</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
            {
                // An unknown name gets a fresh shader, which is remembered. Unity's Shader.Find
                // returns null for a shader it cannot find.
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }

        public bool isSupported
        {
            // Always true here, while Unity gives false for a shader the graphics hardware cannot
            // run.
            get { return true; }
        }

        public static void SetGlobalFloat(string propertyName, float value)
        {
            s_GlobalFloats[propertyName] = value;
        }

        public static void SetGlobalVector(string propertyName, Vector4 vec)
        {
            s_GlobalVectors[propertyName] = vec;
        }
    }

    public class Material : Object
    {
        private Shader m_Shader;
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> m_TextureOffsets = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            m_Shader = source.m_Shader;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_TextureOffsets = new Dictionary<string, Vector2>(source.m_TextureOffsets);
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public bool HasProperty(string propertyName)
        {
            // Only properties set on this material count, and texture offsets are not included.
            // Unity instead asks whether the material's shader declares the property.
            return m_Floats.ContainsKey(propertyName) || m_Colors.ContainsKey(propertyName)
                || m_Vectors.ContainsKey(propertyName) || m_Textures.ContainsKey(propertyName);
        }

        public void SetFloat(string propertyName, float value)
        {
            m_Floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            m_Floats.TryGetValue(propertyName, out value);
            return value;
        }

        public void SetColor(string propertyName, Color color)
        {
            m_Colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color value;
            m_Colors.TryGetValue(propertyName, out value);
            return value;
        }

        public void SetVector(string propertyName, Vector4 vector)
        {
            m_Vectors[propertyName] = vector;
        }

        public Vector4 GetVector(string propertyName)
        {
            Vector4 value;
            m_Vectors.TryGetValue(propertyName, out value);
            return value;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            m_Textures[propertyName] = texture;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture value;
            m_Textures.TryGetValue(propertyName, out value);
            return value;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            m_TextureOffsets[propertyName] = offset;
        }
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7
    }

    public enum RenderTextureReadWrite
    {
        Default = 0,
        Linear = 1
    }

    public struct RenderBuffer
    {
    }

    public class Texture : Object
    {
        private int m_AnisoLevel = 1;
        private FilterMode m_FilterMode = FilterMode.Bilinear;
        protected int m_Width;
        protected int m_Height;

        public int anisoLevel
        {
            get { return m_AnisoLevel; }
            set { m_AnisoLevel = value; }
        }

        public FilterMode filterMode
        {
            get { return m_FilterMode; }
            set { m_FilterMode = value; }
        }

        public int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }

    public class Texture2D : Texture
    {
        private Color32[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[width * height];
        }

        public void SetPixels32(Color32[] colors)
        {
            m_Pixels = (Color32[])colors.Clone();
        }

        public void Apply()
        {
        }
    }

    public class Cubemap : Texture
    {
    }

    public class RenderTexture : Texture
    {
        private static RenderTexture s_Active;

        private int m_Depth;
        private RenderTextureFormat m_Format;
        private bool m_UseMipMap;
        private bool m_Created;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            m_Depth = depth;
            m_Format = format;
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
            : this(width, height, depth, format)
        {
        }

        public static RenderTexture active
        {
            get { return s_Active; }
            set { s_Active = value; }
        }

        public int depth
        {
            get { return m_Depth; }
            set { m_Depth = value; }
        }

        public RenderTextureFormat format
        {
            get { return m_Format; }
            set { m_Format = value; }
        }

        public bool useMipMap
        {
            get { return m_UseMipMap; }
            set { m_UseMipMap = value; }
        }

        public RenderBuffer colorBuffer
        {
            get { return new RenderBuffer(); }
        }

        public RenderBuffer depthBuffer
        {
            get { return new RenderBuffer(); }
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            // Each call makes a new texture. Unity can hand back a released temporary of the same
            // size and format.
            RenderTexture rt = new RenderTexture(width, height, depthBuffer, format);
            rt.m_Created = true;
            return rt;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null)
            {
                temp.m_Created = false;
            }
        }

        public bool Create()
        {
            m_Created = true;
            return true;
        }

        public bool IsCreated()
        {
            return m_Created;
        }

        public void Release()
        {
            m_Created = false;
        }

        public void DiscardContents()
        {
        }

        public void SetGlobalShaderProperty(string propertyName)
        {
            Shader.s_GlobalTextures[propertyName] = this;
        }
    }

    public class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            // Only sets dest as the active render texture. No pixels go from source to dest, and
            // mat and pass are ignored, while Unity draws source into dest.
            RenderTexture.active = dest;
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            RenderTexture.active = dest;
        }

        public static void SetRenderTarget(RenderTexture rt)
        {
            RenderTexture.active = rt;
        }
    }

    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private int[] m_Triangles = new int[0];
        private Vector2[] m_Uv = new Vector2[0];

        public Vector3[] vertices
        {
            // Hands out the stored array itself, so changing its elements changes the mesh.
            // Unity's vertices, triangles and uv getters return copies.
            get { return m_Vertices; }
            set { m_Vertices = value; }
        }

        public int[] triangles
        {
            get { return m_Triangles; }
            set { m_Triangles = value; }
        }

        public Vector2[] uv
        {
            get { return m_Uv; }
            set { m_Uv = value; }
        }

        public void RecalculateNormals()
        {
        }

        public void Optimize()
        {
        }
    }

    public class MeshFilter : Component
    {
        private Mesh m_Mesh;

        public Mesh mesh
        {
            // Returns the assigned mesh as it is. Unity's mesh getter gives the filter its own
            // copy of the shared mesh on first access.
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public class Light : Behaviour
    {
        private Color m_Color = Color.white;
        private float m_Intensity = 1f;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public float intensity
        {
            get { return m_Intensity; }
            set { m_Intensity = value; }
        }
    }

    public class ParticleSystem : Component
    {
        private float m_Time;

        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            // Only the time is kept: no particles are made or moved, and withChildren is ignored.
            m_Time = restart ? t : m_Time + t;
        }
    }
}
