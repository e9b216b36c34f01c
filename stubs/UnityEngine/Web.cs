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
        /// <summary>
        /// Unlike Unity, which reports the fraction downloaded, progress here stays 0 until the
        /// request ends and then jumps to 1.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string error => isDone ? m_Error : null;
        public byte[] bytes => isDone ? m_Bytes : new byte[0];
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
        public AssetBundle assetBundle => isDone && m_Error == null ? new AssetBundle { name = Path.GetFileName(new Uri(url).AbsolutePath) } : null;
        /// <summary>
        /// Does nothing in this stub, unlike Unity, whose Dispose aborts a running request and
        /// frees it.
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// The version, hash and crc are ignored and nothing is cached, so each call starts a fresh
        /// download, unlike Unity, which reuses a cached bundle of that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url);
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) => new WWW(url);
    }

    /// <summary>A form with no fields (nothing here adds one): no data, sent url-encoded.</summary>
    public class WWWForm
    {
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public byte[] data => new byte[0];
    }

    /// <summary>A downloaded bundle: its assets are blank placeholders, as the bundle files are not read.</summary>
    public sealed class AssetBundle : Object
    {
        public Object mainAsset => null;
        public Object LoadAsset(string name, Type type) => null;
        public Object[] LoadAllAssets(Type type) => new Object[0];
        public T[] LoadAllAssets<T>() where T : Object => new T[0];
        public void Unload(bool unloadAllLoadedObjects) => Destroy(this);
    }

    /// <summary>A bundle's hash; UniRx hands it on to LoadFromCacheOrDownload, and nothing here makes one with a value.</summary>
    public struct Hash128 { }
}
