// Stands in for the Unity engine: Resources (files under the client's Resources folder) and the asset types.
// Art and prefabs that have no file load as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets by path (no extension) under the Resources folder: GALNETIX_RESOURCES if set, else the
    /// AppContext setting "Galnetix.Resources", else a "Resources" folder beside the app, else the first
    /// "002_Galnetix/Resources" found going up from the app's folder. TextAsset comes from .json, .txt, .bytes, .xml,
    /// .csv files (missing: null). A GameObject, component, Sprite, Texture or other asset with no file is a blank
    /// placeholder, the same object each time it is loaded; one loaded by component type carries that component.
    /// </summary>
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string s_Root;

        public static string RootFolder
        {
            get => s_Root ?? (s_Root = FindRoot());
            set => s_Root = value;
        }

        static string FindRoot()
        {
            string dir = Environment.GetEnvironmentVariable("GALNETIX_RESOURCES");
            if (string.IsNullOrEmpty(dir)) dir = AppContext.GetData("Galnetix.Resources") as string;
            if (!string.IsNullOrEmpty(dir)) return Path.GetFullPath(dir);
            string beside = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (Directory.Exists(beside)) return beside;
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "002_Galnetix", "Resources");
                if (Directory.Exists(candidate)) return candidate;
            }
            return beside;
        }

        static string FindFile(string path, Type type)
        {
            string full = Path.Combine(RootFolder, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            var files = Directory.GetFiles(dir, name + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")).ToArray();
            if (type == typeof(TextAsset)) return files.FirstOrDefault(f => TextExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()));
            return files.FirstOrDefault();
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string file = FindFile(path, type);
            string name = Path.GetFileName(path);

            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null && TextExtensions.Contains(Path.GetExtension(file).ToLowerInvariant())))
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (type == typeof(TextAsset)) return null;
            if (type == typeof(Object) && file == null) return null;

            string key = path + "|" + (typeof(Component).IsAssignableFrom(type) || type == typeof(Object) || type == typeof(GameObject) ? "GameObject" : type.FullName);
            s_Cache.TryGetValue(key, out Object cached);
            if (!Object.IsAlive(cached)) cached = s_Cache[key] = Placeholder(name, type);
            if (cached is GameObject go && typeof(Component).IsAssignableFrom(type))
                return go.GetComponent(type) ?? (type.IsAbstract ? null : go.AddComponent(type));
            return type.IsInstanceOfType(cached) ? cached : null;
        }

        static Object Placeholder(string name, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, true);
                Transform.ReplaceWithRect(go);
                return go;
            }
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(32, 32) { name = name }, new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f), 100f).Named(name);
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ScriptableObject.CreateInstance(type).Named(name);
            if (type.IsAbstract) return type.IsAssignableFrom(typeof(Texture2D)) ? new Texture2D(32, 32) { name = name } : null;
            return ((Object)Activator.CreateInstance(type, true)).Named(name);
        }

        static T Named<T>(this T o, string name) where T : Object
        {
            o.name = name;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        /// <summary>The assets of the type in the folder (and below it), or the one asset at the path.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string full = Path.Combine(RootFolder, path ?? "");
            if (!Directory.Exists(full))
            {
                Object one = FindFile(path, typeof(Object)) != null ? Load(path, systemTypeInstance) : null;
                return one == null ? new Object[0] : new[] { one };
            }
            return Directory.GetFiles(full, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
                .Select(f => Path.GetRelativePath(RootFolder, f).Replace('\\', '/'))
                .Select(f => f.Substring(0, f.Length - Path.GetExtension(f).Length)).Distinct()
                .Select(p => Load(p, systemTypeInstance)).Where(o => o != null).ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest { m_Asset = Load(path, type) };
            request.Complete();
            return request;
        }

        public static T GetBuiltinResource<T>(string path) where T : Object => (T)GetBuiltinResource(typeof(T), path);
        public static Object GetBuiltinResource(Type type, string path) => Placeholder(Path.GetFileNameWithoutExtension(path), type);

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();
        /// <summary>Objects of the type in the loaded scenes, inactive ones too, and the loaded assets.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = new List<Object>();
            var gos = SceneManagement.SceneManager.AllGameObjects().Concat(s_Cache.Values.OfType<GameObject>().Where(Object.IsAlive));
            foreach (GameObject go in gos)
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.GetComponents(type));
            }
            found.AddRange(s_Cache.Values.Where(o => Object.IsAlive(o) && !(o is GameObject) && type.IsInstanceOfType(o)));
            return found.Distinct().ToArray();
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes => (byte[])m_Bytes.Clone();
        /// <summary>The file as UTF-8 text (a byte order mark is dropped).</summary>
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() => text;
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14, ETC_RGB4 = 34 }

    /// <summary>A texture holds its size and settings; nothing is drawn.</summary>
    public class Texture : Object
    {
        internal int m_Width = 32;
        internal int m_Height = 32;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public Vector2 texelSize => new Vector2(1f / m_Width, 1f / m_Height);
    }

    /// <summary>Keeps its pixels in memory, so SetPixel/GetPixel read back what was written.</summary>
    public class Texture2D : Texture
    {
        Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = Math.Max(1, width);
            m_Height = Math.Max(1, height);
            format = textureFormat;
            m_Pixels = new Color32[m_Width * m_Height];
        }
        internal Texture2D() : this(32, 32) { }

        public TextureFormat format { get; private set; }
        public static Texture2D whiteTexture => Filled(Color.white);
        public static Texture2D blackTexture => Filled(Color.black);
        static Texture2D Filled(Color c)
        {
            var t = new Texture2D(4, 4);
            t.SetPixels(Enumerable.Repeat(c, 16).ToArray());
            return t;
        }

        public Color GetPixel(int x, int y) => m_Pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color color) => m_Pixels[Index(x, y)] = color;
        public Color[] GetPixels() => m_Pixels.Select(p => (Color)p).ToArray();
        public Color32[] GetPixels32() => (Color32[])m_Pixels.Clone();
        public void SetPixels(Color[] colors) { for (int i = 0; i < m_Pixels.Length && i < colors.Length; i++) m_Pixels[i] = colors[i]; }
        public void SetPixels32(Color32[] colors) { for (int i = 0; i < m_Pixels.Length && i < colors.Length; i++) m_Pixels[i] = colors[i]; }
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(Mathf.Repeat(u, 1f) * (m_Width - 1)), (int)(Mathf.Repeat(v, 1f) * (m_Height - 1)));
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        public bool Resize(int width, int height)
        {
            m_Width = width; m_Height = height;
            m_Pixels = new Color32[width * height];
            return true;
        }
        /// <summary>Takes the size from a PNG header; the picture stays blank.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            Resize((data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19], (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]);
            return true;
        }
        public bool LoadImage(byte[] data, bool markNonReadable) => LoadImage(data);

        int Index(int x, int y) => Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1);
    }

    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        Vector2 m_Pivot;
        float m_PixelsPerUnit = 100f;
        Vector4 m_Border;

        public Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) =>
            Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) =>
            Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) =>
            new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = Vector2.Scale(pivot, rect.size), m_PixelsPerUnit = pixelsPerUnit, m_Border = border };

        public Texture2D texture => m_Texture;
        public Rect rect => m_Rect;
        public Rect textureRect => m_Rect;
        public Vector2 textureRectOffset => Vector2.zero;
        /// <summary>In pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot => m_Pivot;
        public float pixelsPerUnit => m_PixelsPerUnit;
        public Vector4 border => m_Border;
        public Bounds bounds
        {
            get
            {
                Vector2 size = m_Rect.size / m_PixelsPerUnit;
                Vector2 center = (m_Rect.size / 2f - m_Pivot) / m_PixelsPerUnit;
                return new Bounds(center, size);
            }
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 point) =>
            point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;
        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
            center = (lo + hi) * 0.5f;
            extents = (hi - lo) * 0.5f;
        }
        public override string ToString() => "Center: " + center + ", Extents: " + extents;
    }

    public sealed class Shader : Object
    {
        internal Shader() { }
        /// <summary>A shader by name; there is no renderer, so every name is found.</summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name?.GetHashCode() ?? 0;
    }

    /// <summary>Holds the shader, colour, texture and named properties set on it.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            foreach (var kv in source.m_Properties) m_Properties[kv.Key] = kv.Value;
            name = source.name;
        }
        internal Material() { }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        T Get<T>(string name, T fallback) => m_Properties.TryGetValue(name, out object v) && v is T t ? t : fallback;
        public bool HasProperty(string name) => m_Properties.ContainsKey(name);
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetColor(string name, Color value) => m_Properties[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetFloat(string name, float value) => m_Properties[name] = value;
        public int GetInt(string name) => Get(name, 0);
        public void SetInt(string name, int value) => m_Properties[name] = value;
        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (var kv in mat.m_Properties) m_Properties[kv.Key] = kv.Value;
        }
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTexture(string name, Texture value) => m_Properties[name] = value;
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetVector(string name, Vector4 value) => m_Properties[name] = value;
        public void EnableKeyword(string keyword) => m_Properties["keyword:" + keyword] = true;
        public void DisableKeyword(string keyword) => m_Properties.Remove("keyword:" + keyword);
        public bool IsKeywordEnabled(string keyword) => m_Properties.ContainsKey("keyword:" + keyword);
    }

    /// <summary>Holds vertices, triangles, uvs and colours as set.</summary>
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int vertexCount => vertices.Length;
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0]; normals = new Vector3[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals() { }
        public void MarkDynamic() { }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public bool dynamic => true;
        public int fontSize => 14;
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
    }
}
