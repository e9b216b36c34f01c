// Stand-in for the Funapi client library's FunapiUdpTransport (namespace Fun): one frame per
// datagram to and from the host and port given. The wire format is described at the top of
// FunapiNetwork.cs.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Fun
{
    public class FunapiUdpTransport : FunapiDecodedTransport
    {
        readonly object socket_lock = new object();
        Socket socket;

        public FunapiUdpTransport(string hostname_or_ip, ushort port, FunEncoding type)
            : base(TransportProtocol.kUdp, type)
        {
            Address = new HostAddr(hostname_or_ip, port);
        }

        protected override void Connect(int gen)
        {
            Task.Run(async () => {
                Socket s = null;
                try
                {
                    HostIP host = await FunapiTcpTransport.Resolve(Address);
                    s = new Socket(host.ip.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                    s.Connect(new IPEndPoint(host.ip, host.port));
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
                Post(gen, OnConnected);

                var buffer = new byte[65536];
                try
                {
                    while (true)
                    {
                        int received = await s.ReceiveAsync(new ArraySegment<byte>(buffer), SocketFlags.None);
                        if (received < 4)
                            continue;
                        var payload = new byte[Math.Min(ReadLength(buffer, 0), received - 4)];
                        Buffer.BlockCopy(buffer, 4, payload, 0, payload.Length);
                        Post(gen, () => OnPayload(payload));
                    }
                }
                catch (Exception e)
                {
                    Post(gen, () => OnDisconnected(e.Message));
                }
            });
        }

        protected override void Close()
        {
            lock (socket_lock)
            {
                if (socket != null)
                {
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
                    throw new FunapiNetworkException("UDP transport is not connected");
                try
                {
                    socket.Send(MakeFrame(payload));
                }
                catch (SocketException e)
                {
                    int gen = Generation;
                    Post(gen, () => OnDisconnected(e.Message));
                    throw;
                }
            }
        }
    }
}
