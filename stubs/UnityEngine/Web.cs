// Stands in for the Unity engine: WWW (a real HTTP request through HttpClient, or a file:// read), WWWForm, AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A web request started by the constructor (GET, or POST when there is post data). Yield it in a coroutine, or
    /// poll isDone; error is null on success, else the status ("404 Not Found") or the failure's message.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();
        readonly Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Task = Task.Run(() => Fetch(url, postData, headers ?? new Dictionary<string, string>()));
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    m_Bytes = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
                foreach (var h in headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        if (request.Content != null) request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                    }
                    else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var rh = new Dictionary<string, string>
                    {
                        ["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase
                    };
                    foreach (var h in response.Headers.Concat(response.Content.Headers)) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    m_ResponseHeaders = rh;
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = (e as AggregateException)?.InnerException?.Message ?? e.Message;
            }
        }

        public string url { get; }
        public bool isDone => m_Task.IsCompleted;
        public override bool keepWaiting => !isDone;
        public float progress => isDone ? 1f : 0f;
        public float uploadProgress => isDone ? 1f : 0f;
        public int bytesDownloaded => isDone ? m_Bytes.Length : 0;
        public string error => isDone ? m_Error : null;
        public byte[] bytes => isDone ? m_Bytes : new byte[0];
        public int size => bytes.Length;
        public string text => Encoding.UTF8.GetString(bytes);
        public Dictionary<string, string> responseHeaders => isDone ? m_ResponseHeaders : new Dictionary<string, string>();
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }
        public Texture2D textureNonReadable => texture;
        public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(bytes);
        public AssetBundle assetBundle => isDone && m_Error == null ? new AssetBundle { name = Path.GetFileName(new Uri(url).AbsolutePath) } : null;
        public ThreadPriority threadPriority { get; set; }
        public void Dispose() { }

        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) => new WWW(url);
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "");
        public static string EscapeURL(string s, Encoding e) => EscapeURL(s);
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s ?? "");
        public static string UnEscapeURL(string s, Encoding e) => UnEscapeURL(s);
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    /// <summary>Form fields, sent url-encoded, or as multipart/form-data once binary data is added.</summary>
    public class WWWForm
    {
        readonly List<(string name, byte[] data, string fileName, string mimeType)> m_Fields = new List<(string, byte[], string, string)>();
        readonly string m_Boundary = "----UnityForm" + Guid.NewGuid().ToString("N");
        bool m_Multipart;

        public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
        public void AddField(string fieldName, string value, Encoding e) => m_Fields.Add((fieldName, e.GetBytes(value ?? ""), null, null));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream");
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, "application/octet-stream");
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            m_Fields.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded"
        };

        public byte[] data
        {
            get
            {
                if (!m_Multipart)
                    return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.data)))));
                var ms = new MemoryStream();
                void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in m_Fields)
                {
                    Write("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
                    Write(f.fileName != null ? "; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mimeType + "\r\n\r\n" : "\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length);
                    Write("\r\n");
                }
                Write("--" + m_Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    /// <summary>A downloaded bundle: its assets are blank placeholders, as the bundle files are not read.</summary>
    public sealed class AssetBundle : Object
    {
        public Object mainAsset => null;
        public bool Contains(string name) => false;
        public string[] GetAllAssetNames() => new string[0];
        public T LoadAsset<T>(string name) where T : Object => null;
        public Object LoadAsset(string name, Type type) => null;
        public Object[] LoadAllAssets() => new Object[0];
        public Object[] LoadAllAssets(Type type) => new Object[0];
        public T[] LoadAllAssets<T>() where T : Object => new T[0];
        public void Unload(bool unloadAllLoadedObjects) => Destroy(this);
    }

    public struct Hash128 : IEquatable<Hash128>
    {
        readonly uint m_U32_0, m_U32_1, m_U32_2, m_U32_3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { m_U32_0 = u32_0; m_U32_1 = u32_1; m_U32_2 = u32_2; m_U32_3 = u32_3; }
        public bool isValid => (m_U32_0 | m_U32_1 | m_U32_2 | m_U32_3) != 0;
        public static Hash128 Parse(string hashString)
        {
            hashString = (hashString ?? "").PadRight(32, '0');
            uint Part(int i) => Convert.ToUInt32(hashString.Substring(i * 8, 8), 16);
            return new Hash128(Part(0), Part(1), Part(2), Part(3));
        }
        public override string ToString() => m_U32_0.ToString("x8") + m_U32_1.ToString("x8") + m_U32_2.ToString("x8") + m_U32_3.ToString("x8");
        public bool Equals(Hash128 other) => m_U32_0 == other.m_U32_0 && m_U32_1 == other.m_U32_1 && m_U32_2 == other.m_U32_2 && m_U32_3 == other.m_U32_3;
        public override bool Equals(object obj) => obj is Hash128 h && Equals(h);
        public override int GetHashCode() => (int)(m_U32_0 ^ m_U32_1 ^ m_U32_2 ^ m_U32_3);
    }
}
