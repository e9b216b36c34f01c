// Stand-in for the Funapi client library's FunapiTcpTransport (namespace Fun): frames over one TCP
// connection, with pings where EnablePing is set. The wire format is described at the top of
// FunapiNetwork.cs.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Fun
{
    public class FunapiTcpTransport : FunapiDecodedTransport
    {
        const double kPingInterval = 5.0;
        const double kPingTimeout = 30.0;

        readonly object socket_lock = new object();
        Socket socket;
        double last_ping_time;

        public FunapiTcpTransport(string hostname_or_ip, ushort port, FunEncoding type)
            : base(TransportProtocol.kTcp, type)
        {
            Address = new HostAddr(hostname_or_ip, port);
        }

        /// <summary>Keeps the connection alive with pings, and drops it when the server is silent.</summary>
        public bool EnablePing { get; set; }

        protected override void Connect(int gen)
        {
            Task.Run(async () => {
                Socket s = null;
                try
                {
                    HostIP host = await Resolve(Address);
                    s = new Socket(host.ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    s.NoDelay = true;
                    using (var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(kConnectTimeout)))
                        await s.ConnectAsync(new IPEndPoint(host.ip, host.port), cancel.Token);
                }
                catch (OperationCanceledException)
                {
                    if (s != null)
                        s.Dispose();
                    Post(gen, () => OnConnectFailed(true, null));
                    return;
                }
                catch (Exception e)
                {
                    if (s != null)
                        s.Dispose();
                    Post(gen, () => OnConnectFailed(false, e.Message));
                    return;
                }

                lock (socket_lock)
                {
                    if (gen != Generation)
                    {
                        s.Dispose();
                        return;
                    }
                    socket = s;
                }
                Post(gen, () => {
                    last_ping_time = FunapiNetwork.Now;
                    OnConnected();
                });
                await Receive(s, gen);
            });
        }

        async Task Receive(Socket s, int gen)
        {
            var header = new byte[4];
            try
            {
                using (var stream = new NetworkStream(s, false))
                {
                    while (true)
                    {
                        await stream.ReadExactlyAsync(header, 0, 4);
                        var payload = new byte[ReadLength(header, 0)];
                        await stream.ReadExactlyAsync(payload, 0, payload.Length);
                        Post(gen, () => OnPayload(payload));
                    }
                }
            }
            catch (Exception e)
            {
                string reason = e is EndOfStreamException ? "closed by the server" : e.Message;
                Post(gen, () => OnDisconnected(reason));
            }
        }

        protected override void Close()
        {
            lock (socket_lock)
            {
                if (socket != null)
                {
                    try { socket.Shutdown(SocketShutdown.Both); } catch (SocketException) { }
                    socket.Close();
                    socket = null;
                }
            }
        }

        protected override void SendFrame(byte[] payload)
        {
            lock (socket_lock)
            {
                if (socket == null)
                    throw new FunapiNetworkException("TCP transport is not connected");
                try
                {
                    socket.Send(MakeFrame(payload));
                }
                catch (SocketException e)
                {
                    // Reported as a disconnection on the next Update; the caller gets the error now.
                    int gen = Generation;
                    Post(gen, () => OnDisconnected(e.Message));
                    throw;
                }
            }
        }

        internal override void Tick(double now)
        {
            if (!EnablePing || !IsStarted)
                return;
            if (now - LastReceivedTime > kPingTimeout)
            {
                OnDisconnected("no reply to pings");
                return;
            }
            if (now - last_ping_time < kPingInterval)
                return;
            last_ping_time = now;
            try
            {
                SendPing();
            }
            catch (Exception e)
            {
                DebugUtils.LogWarning("[Funapi] ping failed: {0}", e.Message);
            }
        }

        internal static async Task<HostIP> Resolve(HostAddr addr)
        {
            IPAddress ip;
            if (!IPAddress.TryParse(addr.host, out ip))
            {
                IPAddress[] list = await Dns.GetHostAddressesAsync(addr.host);
                ip = Array.Find(list, a => a.AddressFamily == AddressFamily.InterNetwork) ?? list[0];
            }
            return new HostIP(addr.host, ip, addr.port);
        }
    }
}
