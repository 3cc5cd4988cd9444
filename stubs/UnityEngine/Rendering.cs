// Stand-in for Unity's rendering data (Mesh, MeshFilter, Renderer, Material, textures, Camera, GUI): kept, never drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        Color[] cols = new Color[0];
        int[] tris = new int[0];
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value?.Clone() ?? new Vector3[0]; }
        public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value?.Clone() ?? new Vector2[0]; }
        public Color[] colors { get => (Color[])cols.Clone(); set => cols = (Color[])value?.Clone() ?? new Color[0]; }
        public int[] triangles { get => (int[])tris.Clone(); set => tris = (int[])value?.Clone() ?? new int[0]; }
        public Bounds bounds { get; set; }
        public int vertexCount => verts.Length;
        public void Clear() { verts = new Vector3[0]; uvs = new Vector2[0]; cols = new Color[0]; tris = new int[0]; bounds = default; }
        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = default; return; }
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (var v in verts) b.Encapsulate(v);
            bounds = b;
        }
        public void Optimize() { }
    }

    public sealed class MeshFilter : Component
    {
        Mesh shared;
        bool owned;
        public Mesh sharedMesh { get => shared; set { shared = value; owned = false; } }
        public Mesh mesh
        {
            get
            {
                if (shared == null) shared = new Mesh();
                else if (!owned) { var n = shared.name; shared = (Mesh)Instantiate(shared); shared.name = n + " Instance"; }
                owned = true;
                return shared;
            }
            set { shared = value; owned = true; }
        }
        internal override void Copied() => owned = false;
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public Material material
        {
            get => mats.Length > 0 ? mats[0] : null;
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => (Material[])mats.Clone(); set => mats = (Material[])value?.Clone() ?? new Material[0]; }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class Shader : Object { }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
        }
        internal override Object CopyAsset() => new Material(this);
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
        public Color GetColor(string propertyName) =>
            colors.TryGetValue(propertyName, out var c) ? c : propertyName == "_TintColor" ? new Color(0.5f, 0.5f, 0.5f, 0.5f) : Color.white;
        public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
        public Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out var t) ? t : null;
    }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
    }

    public sealed class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; this.format = format; }
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
                for (int i = 2; i + 8 < data.Length;)
                {
                    if (data[i] != 0xFF) return false;
                    int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (data[i + 5] << 8) | data[i + 6]; w = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            return false;
        }
        public void Apply() { }
    }

    public sealed class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }
        public byte[] bytes => (byte[])data.Clone();
        public string text => Encoding.UTF8.GetString(data);
        public override string ToString() => text;
    }

    public sealed class Font : Object { }

    public sealed class Camera : Behaviour
    {
        float? fixedAspect;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect
        {
            get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
            set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
        }
        public float pixelWidth => pixelRect.width;
        public float pixelHeight => pixelRect.height;
        public float aspect { get => fixedAspect ?? pixelWidth / pixelHeight; set => fixedAspect = value; }

        public static Camera[] allCameras =>
            Engine.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).OrderBy(c => c.depth).ToArray();
        public static Camera main
        {
            get
            {
                var all = Engine.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToList();
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        void HalfSize(float z, out float hx, out float hy)
        {
            hy = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            hx = hy * aspect;
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            HalfSize(v.z, out float hx, out float hy);
            return new Vector3(0.5f + v.x / (2 * hx), 0.5f + v.y / (2 * hy), v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            HalfSize(position.z, out float hx, out float hy);
            var v = new Vector3((position.x - 0.5f) * 2 * hx, (position.y - 0.5f) * 2 * hy, position.z);
            return transform.position + transform.rotation * v;
        }
        public Vector3 ViewportToScreenPoint(Vector3 p) { var r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { var r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
        public Ray ViewportPointToRay(Vector3 position)
        {
            var origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) => Engine.GuiDrawn.Add(new GuiDrawing { Rect = position, Texture = image });
    }

    public class GUIElement : Behaviour { }

    public sealed class GUIText : GUIElement
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public Material material { get; set; }
        public TextAnchor anchor { get; set; }
        public Vector2 pixelOffset { get; set; }
    }

    public sealed class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public bool enabled { get; set; } = true;
    }
}
