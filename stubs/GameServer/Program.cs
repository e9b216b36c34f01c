// Stand-in for the game's server: a plain program on this machine that answers the client's
// requests from a small in-memory state of its own (State.cs). It speaks the wire format of the
// Funapi network replacement (the top of stubs/Funapi/FunapiNetwork.cs): frames of a 4-byte
// big-endian length and a payload, a stream of them over TCP, and over HTTP one frame a POST with
// the frames that answer it in the reply. A payload is a funapi FunMessage (sid, msgtype, and the
// message as the extension field numbered after its kind) or a JSON object with "_msgtype" and
// "_sid"; a reply goes back on the link and in the encoding that its request came in.
// This file holds the listeners, the framing, the sessions and the table of handlers; each area
// registers the kinds it answers from a file of its own (Login.cs, ...).
//
// Setting, the same that the client reads: GALNETIX_SERVER_HOST (default 127.0.0.1),
// GALNETIX_TCP_PORT (default 8012) and GALNETIX_HTTP_PORT (default 8018); its state is kept in
// the file that GALNETIX_SERVER_STATE names (StateFile.cs). It runs until SIGTERM or Ctrl+C.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Fun;
using funapi.network.fun_message;
using ProtoBuf;
using ProtoBuf.Meta;

namespace GameServer
{
    /// <summary>Where a message came from; its replies go back the same way.</summary>
    abstract class Link
    {
        public abstract void Send(byte[] payload);
    }

    /// <summary>A TCP connection: replies are written to it as they come.</summary>
    sealed class TcpLink : Link
    {
        readonly Stream stream;

        public TcpLink(Stream stream)
        {
            this.stream = stream;
        }

        public override void Send(byte[] payload)
        {
            byte[] frame = Program.Frame(payload);
            lock (stream)
                stream.Write(frame, 0, frame.Length);
        }
    }

    /// <summary>One HTTP request: its replies are gathered into the body of the HTTP reply.</summary>
    sealed class HttpLink : Link
    {
        public readonly MemoryStream Body = new MemoryStream();

        public override void Send(byte[] payload)
        {
            byte[] frame = Program.Frame(payload);
            Body.Write(frame, 0, frame.Length);
        }
    }

    /// <summary>A session, opened by "_session_open", and the user logged in on it.</summary>
    class Session
    {
        public string Id;
        public User User;
    }

    /// <summary>One message that came in on a session, and the way to answer it.</summary>
    class Request
    {
        public Session Session;
        public string MsgType;
        public Link Link;
        public bool IsJson;
        public FunMessage Proto;
        /// <summary>A JSON message's fields, without "_msgtype" and "_sid".</summary>
        public JsonObject Json;

        /// <summary>The message of that kind inside the FunMessage, or null.</summary>
        public T Get<T>(MessageType kind) where T : class
        {
            object value;
            if (Proto != null && Extensible.TryGetValue(RuntimeTypeModel.Default, typeof(T), Proto, (int)kind, DataFormat.Default, true, out value))
                return (T)value;
            return null;
        }

        public void Reply(MessageType kind, object message)
        {
            string msgType = MessageTable.Lookup(kind);
            Program.Log("{0} -> {1}", Session.Id, msgType);
            Link.Send(Program.Encode(IsJson, msgType, Session.Id, (int)kind, message));
        }

        /// <summary>A JSON reply of a kind that the message table does not hold (see Program.OnJson).</summary>
        public void Reply(string msgType, JsonObject message)
        {
            Program.Log("{0} -> {1}", Session.Id, msgType);
            Link.Send(Program.Encode(true, msgType, Session.Id, 0, message));
        }
    }

    /// <summary>Result codes of the replies (the client's protocolib.ErrorNum).</summary>
    static class Result
    {
        public const int OK = 0;
        public const int USER_NO_EXIST = -1001;
        public const int NICKNAME_DUPLICATION = -1002;
        public const int USER_DUPLICATION = -1003;
        public const int EC_USER_DEVICE_NOT_MATCH = -1013;
    }

    static class Program
    {
        const string kSessionOpen = "_session_open";
        const string kSessionOpened = "_session_opened";
        const string kSessionClose = "_session_close";
        const string kSessionClosed = "_session_closed";
        const string kPing = "cs_ping";

        /// <summary>The handler of each kind, by its wire name.</summary>
        static readonly Dictionary<string, Action<Request>> handlers = new Dictionary<string, Action<Request>>();
        static readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        /// <summary>Held while a message is handled: one at a time, over the state and the sessions.</summary>
        static readonly object sync = new object();

        static int Main()
        {
            string host = Setting("GALNETIX_SERVER_HOST", "127.0.0.1");
            int tcpPort = int.Parse(Setting("GALNETIX_TCP_PORT", "8012"));
            int httpPort = int.Parse(Setting("GALNETIX_HTTP_PORT", "8018"));

            Login.Register();
            Shop.Register();
            Gacha.Register();
            Items.Register();
            Tutorial.Register();
            Inventory.Register();
            Characters.Register();
            Chat.Register();
            Friends.Register();
            Mailbox.Register();
            Missions.Register();
            Rankings.Register();
            Story.Register();
            Ladder.Register();
            Lobby.Register();
            Manufacture.Register();
            Season.Register();
            Matches.Register();
            Match.Register();
            StateFile.Load();

            var stop = new CancellationTokenSource();
            Action<PosixSignalContext> onSignal = context => {
                context.Cancel = true;
                stop.Cancel();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
            {
                var tcp = new TcpListener(Address(host), tcpPort);
                tcp.Start();
                var http = new HttpListener();
                http.Prefixes.Add(string.Format("http://{0}:{1}/", host, httpPort));
                http.Start();
                Log("listening on {0}: tcp {1}, http {2}", host, tcpPort, httpPort);

                Task.Run(() => ServeTcp(tcp, stop.Token));
                Task.Run(() => ServeHttp(http));
                stop.Token.WaitHandle.WaitOne();

                tcp.Stop();
                http.Close();
                Log("stopped");
            }
            return 0;
        }

        /// <summary>
        /// Registers the handler of a kind: it gets the message of that kind from the request.
        /// </summary>
        public static void On<T>(MessageType kind, Action<Request, T> handler) where T : class
        {
            handlers[MessageTable.Lookup(kind)] = request => {
                T message = request.Get<T>(kind);
                if (message == null)
                    Log("{0}: {1} holds no {2}", request.Session.Id, request.MsgType, typeof(T).Name);
                else
                    handler(request, message);
            };
        }

        /// <summary>
        /// Registers the handler of a JSON kind that the message table does not hold, by its wire name (the client's
        /// HTTP packets, named after protocolib.PacketType): it gets the message's fields.
        /// </summary>
        public static void OnJson(string msgType, Action<Request, JsonObject> handler)
        {
            handlers[msgType] = request => {
                if (request.Json == null)
                    Log("{0}: {1} is not JSON", request.Session.Id, msgType);
                else
                    handler(request, request.Json);
            };
        }

        /// <summary>Runs work that no message brings (a timer's) as a message is handled: one at a time with them; the state is saved after it unless told not to.</summary>
        public static void Run(Action work, bool save = true)
        {
            lock (sync)
            {
                try
                {
                    work();
                    if (save)
                        StateFile.Save();
                }
                catch (Exception e)
                {
                    Log("timed work failed: {0}", e);
                }
            }
        }

        public static void Log(string format, params object[] args)
        {
            Console.WriteLine("[GameServer] " + string.Format(format, args));
        }

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        static IPAddress Address(string host)
        {
            IPAddress ip;
            if (IPAddress.TryParse(host, out ip))
                return ip;
            IPAddress[] list = Dns.GetHostAddresses(host);
            return Array.Find(list, a => a.AddressFamily == AddressFamily.InterNetwork) ?? list[0];
        }

        public static byte[] Frame(byte[] payload)
        {
            var frame = new byte[4 + payload.Length];
            frame[0] = (byte)(payload.Length >> 24);
            frame[1] = (byte)(payload.Length >> 16);
            frame[2] = (byte)(payload.Length >> 8);
            frame[3] = (byte)payload.Length;
            Buffer.BlockCopy(payload, 0, frame, 4, payload.Length);
            return frame;
        }

        static int ReadLength(byte[] buffer, int offset)
        {
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }

        /// <summary>
        /// A payload in either encoding. A protobuf message travels as the extension field
        /// numbered field; a JSON one is the message's own fields. Null sends no message.
        /// </summary>
        public static byte[] Encode(bool json, string msgType, string sid, int field, object message)
        {
            if (json)
            {
                JsonObject obj = message as JsonObject ?? (message == null ? new JsonObject() : JsonSerializer.SerializeToNode(message).AsObject());
                obj["_msgtype"] = msgType;
                if (sid != null)
                    obj["_sid"] = sid;
                return Encoding.UTF8.GetBytes(obj.ToJsonString());
            }

            var fun_message = new FunMessage();
            fun_message.msgtype = msgType;
            if (sid != null)
                fun_message.sid = sid;
            if (message != null)
                Extensible.AppendValue(RuntimeTypeModel.Default, fun_message, field, DataFormat.Default, message);
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, fun_message);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Handles one payload: the session messages and the ping here, every other kind by its
        /// handler. A message on a session that the server does not know closes it.
        /// </summary>
        static void Handle(byte[] payload, Link link)
        {
            var request = new Request { Link = link, IsJson = payload.Length > 0 && payload[0] == '{' };
            string sid;
            try
            {
                if (request.IsJson)
                {
                    request.Json = JsonNode.Parse(Encoding.UTF8.GetString(payload)).AsObject();
                    request.MsgType = (string)request.Json["_msgtype"] ?? "";
                    sid = (string)request.Json["_sid"];
                    request.Json.Remove("_msgtype");
                    request.Json.Remove("_sid");
                }
                else
                {
                    using (var stream = new MemoryStream(payload))
                        request.Proto = Serializer.Deserialize<FunMessage>(stream);
                    request.MsgType = request.Proto.msgtype;
                    sid = request.Proto.sidSpecified ? request.Proto.sid : null;
                }
            }
            catch (Exception e)
            {
                Log("unreadable message: {0}", e.Message);
                return;
            }

            // The ping goes back as it came.
            if (request.MsgType == kPing)
            {
                link.Send(payload);
                return;
            }

            lock (sync)
            {
                Session session = null;
                if (sid != null)
                    sessions.TryGetValue(sid, out session);

                if (request.MsgType == kSessionClose)
                {
                    if (session != null)
                    {
                        sessions.Remove(session.Id);
                        Log("{0} session closed", session.Id);
                    }
                    return;
                }
                if (request.MsgType == kSessionOpen)
                {
                    if (session == null)
                    {
                        session = new Session { Id = Guid.NewGuid().ToString("N") };
                        sessions[session.Id] = session;
                        Log("{0} session opened", session.Id);
                    }
                    link.Send(Encode(request.IsJson, kSessionOpened, session.Id, 0, null));
                    return;
                }
                if (session == null)
                {
                    Log("{0} <- {1} on no session: closed", sid, request.MsgType);
                    link.Send(Encode(request.IsJson, kSessionClosed, sid, 0, null));
                    return;
                }

                request.Session = session;
                Log("{0} <- {1}", session.Id, request.MsgType);
                Action<Request> handler;
                if (!handlers.TryGetValue(request.MsgType, out handler))
                {
                    Log("{0}: no handler for {1}", session.Id, request.MsgType);
                    return;
                }
                try
                {
                    handler(request);
                    StateFile.Save();
                }
                catch (Exception e)
                {
                    Log("{0}: {1} failed: {2}", session.Id, request.MsgType, e);
                }
            }
        }

        static async Task ServeTcp(TcpListener listener, CancellationToken stop)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync(stop);
                }
                catch (Exception e) when (e is OperationCanceledException || e is SocketException || e is ObjectDisposedException)
                {
                    return;
                }
                _ = Task.Run(() => ServeConnection(client, stop));
            }
        }

        static async Task ServeConnection(TcpClient client, CancellationToken stop)
        {
            EndPoint peer = client.Client.RemoteEndPoint;
            Log("tcp {0} connected", peer);
            using (client)
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                var link = new TcpLink(stream);
                var header = new byte[4];
                try
                {
                    while (true)
                    {
                        await stream.ReadExactlyAsync(header, 0, 4, stop);
                        var payload = new byte[ReadLength(header, 0)];
                        await stream.ReadExactlyAsync(payload, 0, payload.Length, stop);
                        Handle(payload, link);
                    }
                }
                catch (Exception e) when (e is EndOfStreamException || e is IOException || e is OperationCanceledException || e is SocketException)
                {
                }
            }
            Log("tcp {0} closed", peer);
        }

        static async Task ServeHttp(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }

                try
                {
                    if (context.Request.HttpMethod != "POST")
                    {
                        context.Response.StatusCode = 405;
                        context.Response.Close();
                        continue;
                    }
                    byte[] body;
                    using (var read = new MemoryStream())
                    {
                        await context.Request.InputStream.CopyToAsync(read);
                        body = read.ToArray();
                    }
                    var link = new HttpLink();
                    for (int offset = 0; offset + 4 <= body.Length; )
                    {
                        var payload = new byte[Math.Min(ReadLength(body, offset), body.Length - offset - 4)];
                        Buffer.BlockCopy(body, offset + 4, payload, 0, payload.Length);
                        offset += 4 + payload.Length;
                        Handle(payload, link);
                    }
                    context.Response.StatusCode = 200;
                    context.Response.ContentType = "application/octet-stream";
                    context.Response.Close(link.Body.ToArray(), false);
                }
                catch (Exception e) when (e is HttpListenerException || e is IOException)
                {
                    Log("http: {0}", e.Message);
                }
            }
        }
    }
}
