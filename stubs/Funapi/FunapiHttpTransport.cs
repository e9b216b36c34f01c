// Stand-in for the Funapi client library's FunapiHttpTransport (namespace Fun): each message is
// one POST to the host and port given, in order; the reply body holds the frames that come back.
// The wire format is described at the top of FunapiNetwork.cs.
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Fun
{
    public class FunapiHttpTransport : FunapiDecodedTransport
    {
        readonly object client_lock = new object();
        HttpClient client;
        ConcurrentQueue<byte[]> outgoing;
        SemaphoreSlim pending;
        string url;

        public FunapiHttpTransport(string hostname_or_ip, ushort port, bool https, FunEncoding type)
            : base(TransportProtocol.kHttp, type)
        {
            Address = new HostHttp(hostname_or_ip, port, https);
        }

        /// <summary>HTTP keeps no connection: the transport starts at once, and a request that
        /// cannot reach the server is reported as a failed connection.</summary>
        protected override void Connect(int gen)
        {
            var address = (HostHttp)Address;
            url = string.Format("{0}://{1}:{2}/", address.https ? "https" : "http", address.host, address.port);
            var http = new HttpClient();
            http.Timeout = TimeSpan.FromSeconds(30);
            var queue = new ConcurrentQueue<byte[]>();
            var signal = new SemaphoreSlim(0);
            lock (client_lock)
            {
                client = http;
                outgoing = queue;
                pending = signal;
            }
            Post(gen, OnConnected);
            Task.Run(() => Work(gen, http, queue, signal));
        }

        async Task Work(int gen, HttpClient http, ConcurrentQueue<byte[]> queue, SemaphoreSlim signal)
        {
            while (gen == Generation)
            {
                byte[] frame;
                await signal.WaitAsync();
                if (gen != Generation || !queue.TryDequeue(out frame))
                    continue;

                try
                {
                    var content = new ByteArrayContent(frame);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    using (var response = await http.PostAsync(url, content))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            string reason = "HTTP " + (int)response.StatusCode;
                            Post(gen, () => OnFailure(reason));
                            continue;
                        }
                        byte[] body = await response.Content.ReadAsByteArrayAsync();
                        for (int offset = 0; offset + 4 <= body.Length; )
                        {
                            var payload = new byte[ReadLength(body, offset)];
                            Buffer.BlockCopy(body, offset + 4, payload, 0, payload.Length);
                            offset += 4 + payload.Length;
                            Post(gen, () => OnPayload(payload));
                        }
                    }
                }
                catch (HttpRequestException e) when (e.InnerException is SocketException)
                {
                    string reason = e.Message;
                    Post(gen, () => OnConnectFailed(false, reason));
                    return;
                }
                catch (Exception e)
                {
                    string reason = e.Message;
                    Post(gen, () => OnFailure(reason));
                }
            }
        }

        protected override void Close()
        {
            lock (client_lock)
            {
                if (client != null)
                {
                    client.CancelPendingRequests();
                    client.Dispose();
                    pending.Release();
                    client = null;
                    outgoing = null;
                    pending = null;
                }
            }
        }

        protected override void SendFrame(byte[] payload)
        {
            lock (client_lock)
            {
                if (client == null)
                    throw new FunapiNetworkException("HTTP transport is not started");
                outgoing.Enqueue(MakeFrame(payload));
                pending.Release();
            }
        }
    }
}
