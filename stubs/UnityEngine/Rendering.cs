// Stand-in for the Unity engine (UnityEngine): cameras, renderers, meshes, materials and lights; nothing is drawn but the clear colour.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit, Forward, DeferredLighting, DeferredShading }

    public enum CameraClearFlags { Skybox = 1, SolidColor, Depth, Nothing }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0);
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        /// <summary>
        /// Only fills the screen buffer with the background colour, and only for Skybox or
        /// SolidColor. Unity draws the scene and the skybox.
        /// </summary>
        public void Render()
        {
            if (clearFlags <= CameraClearFlags.SolidColor)
                System.Array.Fill(Host.ScreenPixels, backgroundColor);
        }

        internal bool Sees(Vector3 p)
        {
            var d = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * d.z;
            return d.z >= nearClipPlane && d.z <= farClipPlane && Mathf.Abs(d.y) <= t && Mathf.Abs(d.x) <= t * aspect;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int lightmapIndex = -1, realtimeLightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0), realtimeLightmapScaleOffset = new Vector4(1, 1, 0, 0);
        Material[] mats = new Material[0];
        [System.NonSerialized] bool seen;

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { var a = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; a[0] = value; mats = a; }
        }

        public Material material { get { return Own(0); } set { sharedMaterial = value; } }

        Material Own(int i)
        {
            if (mats.Length == 0)
                sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
            var m = mats[i];
            if (!ReferenceEquals(m.owner, this))
            {
                var a = (Material[])mats.Clone();
                a[i] = m = new Material(m) { name = m.name + " (Instance)", owner = this };
                mats = a;
            }
            return m;
        }

        /// <summary>
        /// Tests only the transform position against Camera.main's frustum, while Unity tests the
        /// renderer's bounds against any camera.
        /// </summary>
        bool Visible(Camera c) => enabled && gameObject.activeInHierarchy && c != null && c.Sees(transform.position);
        public bool isVisible => Visible(Camera.main);

        internal static void UpdateVisibility()
        {
            var c = Camera.main;
            foreach (var r in FindObjectsOfType<Renderer>())
            {
                bool v = r.Visible(c);
                if (v == r.seen)
                    continue;
                r.seen = v;
                r.SendMessage(v ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];

        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0)
                    return new Bounds();
                Vector3 lo = vertices[0], hi = lo;
                foreach (var v in vertices)
                {
                    lo = Vector3.Min(lo, v);
                    hi = Vector3.Max(hi, v);
                }
                return new Bounds((lo + hi) / 2, hi - lo);
            }
        }
    }

    public class Shader : Object
    {
        static Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static Dictionary<string, int> ids = new Dictionary<string, int>();

        static Shader() { Host.Resetting += () => found.Clear(); }

        /// <summary>
        /// Any name gives a shader here, created on first request, whereas Unity returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out var s))
                found[name] = s = new Shader { name = name };
            return s;
        }

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var i))
                ids[name] = i = ids.Count + 1;
            return i;
        }
    }

    public class Material : Object
    {
        internal Renderer owner;
        public Shader shader;
        Dictionary<int, Color> colors = new Dictionary<int, Color>();
        Dictionary<int, float> floats = new Dictionary<int, float>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
            SetColor("_Color", Color.white);
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<int, Color>(source.colors);
            floats = new Dictionary<int, float>(source.floats);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            keywords = new HashSet<string>(source.keywords);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) => colors[Shader.PropertyToID(name)] = value;
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => colors.TryGetValue(nameID, out var c) ? c : default;
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out var f) ? f : 0;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
    }

    public class Light : Behaviour
    {
    }

    public class LightmapData
    {
        public Texture2D lightmapColor;
    }

    public static class LightmapSettings
    {
        static LightmapData[] maps = new LightmapData[0];

        static LightmapSettings() { Host.Resetting += () => maps = new LightmapData[0]; }

        public static LightmapData[] lightmaps { get { return (LightmapData[])maps.Clone(); } set { maps = (LightmapData[])value.Clone(); } }
    }
}
