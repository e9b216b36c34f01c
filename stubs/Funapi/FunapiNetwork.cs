// Stand-in for the Funapi client library's FunapiNetwork (namespace Fun): an outside network
// library that no registry serves. Written from the client's calls (MVP/NetworkManager*.cs,
// MVP/FunapiConnection.cs, MVP/FunapiTransportAdapter.Generic.cs, MVP/FunapiUdpTransportAdapter.cs). It is compiled
// into the client (002_Galnetix/Galnetix.csproj), because it uses the library types that ship
// there: Fun.FunapiNetworkException, Fun.FunapiSessionUnavailableException, Fun.DebugUtils,
// Fun.HostAddr, Fun.HostHttp and Fun.HostIP (002_Galnetix/src/Fun).
//
// The wire format is this replacement's own; the server stand-in (stubs/GameServer) speaks it.
//
//   Frame:    a 4-byte big-endian length N, then N bytes of payload.
//   Payload:  protobuf transports (FunEncoding.kProtobuf): a funapi.network.fun_message.FunMessage
//             as protobuf-net writes it: field 1 sid, field 2 msgtype (the wire name from
//             Fun.MessageTable.Lookup), and the message itself as the extension field whose number
//             is the kind's Fun.MessageType value (wire type 2, the protobuf-net bytes of the class
//             that MessageTable.GetType names). CreateFunMessage puts it there, GetMessage reads it.
//             JSON transports (FunEncoding.kJson): a UTF-8 JSON object, the message's own fields
//             plus "_msgtype" (the wire name) and "_sid".
//             A JSON payload starts with '{'; a FunMessage never does. Each transport of the client
//             has a port of its own, so the port tells the encoding too.
//   TCP:      a stream of frames both ways.
//   UDP:      one frame per datagram both ways.
//   HTTP(S):  POST http(s)://host:port/ with Content-Type application/octet-stream; the request
//             body is one frame, the reply (status 200) holds zero or more frames: the replies and
//             any pushed messages that wait for the session. Another status is a failure.
//   Session:  when a transport has started, the client sends msgtype "_session_open" with sid set
//             to its session id, or with no sid while it has none (one at a time, on the default
//             protocol's transport where that one is attached). The server answers on the same
//             transport with msgtype "_session_opened" and the sid of the session: a new one when
//             the client sent none or one that the server does not know. A sid other than the
//             client's opens a new session (OnSessionInitiated). Every other message carries the
//             sid. The server may send "_session_closed" to end the session (OnSessionClosed; the
//             client then stops its transports). Stop(true) sends "_session_close" first.
//   Ping:     on a transport with EnablePing the client sends msgtype "cs_ping" every 5 seconds,
//             carrying funapi.network.ping_message.FunPingMessage (extension field 9; JSON: a
//             "timestamp" field) with its clock in milliseconds. The server sends it back as it
//             came. When nothing has come from the server for 30 seconds, the transport is taken
//             as disconnected.
//   Maintenance: msgtype "pbuf_maintenance" (MaintenanceMessage, extension field 15) goes to
//             MaintenanceCallback.
//
// Sockets are read on background threads; what they receive is queued and handed out in Update,
// which the client drives every fixed frame, so every callback and handler runs on its thread.
// Sessions are never made reliable (no resends by seq and ack): the client asks for none.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Fun
{
    // Inside the namespace: the client has a namespace FunMessage of its own.
    using funapi.network.fun_message;

    public delegate void TransportEventHandler(TransportProtocol protocol);

    public class FunapiNetwork
    {
        public delegate void MessageEventHandler(string msg_type, object body);
        public delegate void TimeoutEventHandler(string msg_type);
        public delegate void SessionInitHandler(string session_id);
        public delegate void SessionCloseHandler();

        internal const string kSessionOpen = "_session_open";
        internal const string kSessionOpened = "_session_opened";
        internal const string kSessionClose = "_session_close";
        internal const string kSessionClosed = "_session_closed";

        public event TransportEventHandler TransportConnectFailedCallback;
        public event TransportEventHandler TransportDisconnectedCallback;
        public event SessionInitHandler OnSessionInitiated;
        public event SessionCloseHandler OnSessionClosed;
        public event MessageEventHandler MaintenanceCallback;

        class ExpectedReply
        {
            public string msg_type;
            public TransportProtocol protocol;
            public double deadline;
            public TimeoutEventHandler callback;
        }

        static readonly Stopwatch clock = Stopwatch.StartNew();

        readonly Dictionary<TransportProtocol, FunapiDecodedTransport> transports = new Dictionary<TransportProtocol, FunapiDecodedTransport>();
        readonly Dictionary<string, MessageEventHandler> handlers = new Dictionary<string, MessageEventHandler>();
        readonly Dictionary<KeyValuePair<string, TransportProtocol>, MessageEventHandler> protocol_handlers =
            new Dictionary<KeyValuePair<string, TransportProtocol>, MessageEventHandler>();
        readonly List<ExpectedReply> expected_replies = new List<ExpectedReply>();
        bool session_opening;

        public FunapiNetwork(bool session_reliability)
        {
            DefaultProtocol = TransportProtocol.kTcp;
        }

        internal static double Now { get { return clock.Elapsed.TotalSeconds; } }

        public TransportProtocol DefaultProtocol { get; private set; }
        public string SessionId { get; private set; }
        public bool Started { get; private set; }

        public void SetDefaultProtocol(TransportProtocol protocol)
        {
            DefaultProtocol = protocol;
        }

        /// <summary>
        /// One transport per protocol; attaching another of the same protocol replaces it.
        /// </summary>
        public void AttachTransport(FunapiTransport transport)
        {
            var decoded = (FunapiDecodedTransport)transport;
            FunapiDecodedTransport old;
            if (transports.TryGetValue(decoded.Protocol, out old) && old != decoded)
                old.Stop();
            transports[decoded.Protocol] = decoded;
            decoded.Network = this;
            if (Started)
                decoded.Start();
        }

        public void Start()
        {
            Started = true;
            foreach (var transport in new List<FunapiDecodedTransport>(transports.Values))
                transport.Start();
        }

        /// <summary>
        /// Stops every transport. With clear_all the session is closed too (OnSessionClosed), and
        /// the transports and handlers are dropped.
        /// </summary>
        public void Stop(bool clear_all = true)
        {
            var list = new List<FunapiDecodedTransport>(transports.Values);
            if (clear_all && SessionId != null)
            {
                foreach (var transport in list)
                {
                    if (!transport.IsStarted)
                        continue;
                    try
                    {
                        transport.SendControl(kSessionClose, SessionId);
                        break;
                    }
                    catch (Exception e)
                    {
                        DebugUtils.LogWarning("[Funapi] {0} could not close the session: {1}", transport.Protocol, e.Message);
                    }
                }
            }

            Started = false;
            foreach (var transport in list)
                transport.Stop();
            expected_replies.Clear();

            if (clear_all)
            {
                foreach (var transport in list)
                    transport.Network = null;
                transports.Clear();
                handlers.Clear();
                protocol_handlers.Clear();
                CloseSession();
            }
        }

        /// <summary>
        /// Hands out what the transports received, opens the session, pings, and reports replies
        /// that did not come in time. Called by the client every fixed frame.
        /// </summary>
        public void Update()
        {
            var list = new List<FunapiDecodedTransport>(transports.Values);
            foreach (var transport in list)
                transport.Poll();
            if (!Started)
                return;

            OpenSessions(list);

            double now = Now;
            foreach (var transport in list)
                transport.Tick(now);

            for (int i = 0; i < expected_replies.Count; )
            {
                var expected = expected_replies[i];
                if (expected.deadline > now)
                {
                    ++i;
                    continue;
                }
                expected_replies.RemoveAt(i);
                DebugUtils.LogWarning("[Funapi] no reply of {0} within its time", expected.msg_type);
                if (expected.callback != null)
                    expected.callback(expected.msg_type);
            }
        }

        /// <summary>
        /// The handler for a kind; each kind keeps one, the last registered.
        /// </summary>
        public void RegisterHandler(string type, MessageEventHandler handler)
        {
            handlers[type] = handler;
        }

        /// <summary>
        /// As RegisterHandler, for messages of the kind that come over that protocol only. Such a
        /// handler goes before one registered for every protocol.
        /// </summary>
        public void RegisterHandlerWithProtocol(string type, TransportProtocol protocol, MessageEventHandler handler)
        {
            protocol_handlers[new KeyValuePair<string, TransportProtocol>(type, protocol)] = handler;
        }

        /// <summary>
        /// Wraps a protobuf message in a FunMessage: it travels as the extension field numbered
        /// after its kind.
        /// </summary>
        public FunMessage CreateFunMessage(object msg, MessageType msg_type)
        {
            var fun_message = new FunMessage();
            fun_message.msgtype = MessageTable.Lookup(msg_type);
            Extensible.AppendValue(RuntimeTypeModel.Default, fun_message, (int)msg_type, DataFormat.Default, msg);
            return fun_message;
        }

        /// <summary>
        /// The message of that kind inside a FunMessage, or null when it holds none.
        /// </summary>
        public object GetMessage(FunMessage msg, MessageType msg_type)
        {
            Type type = MessageTable.GetType(msg_type);
            if (msg == null || type == null)
                return null;
            object value;
            if (Extensible.TryGetValue(RuntimeTypeModel.Default, type, msg, (int)msg_type, DataFormat.Default, true, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Sends over the transport of that protocol. With an expected reply kind and a time above
        /// zero, onReplyMissed is called with that kind if no message of it comes in time.
        /// </summary>
        public void SendMessage(string msg_type, object body, TransportProtocol protocol,
                                string expected_reply_type, float expected_reply_time, TimeoutEventHandler onReplyMissed)
        {
            FunapiDecodedTransport transport;
            if (!transports.TryGetValue(protocol, out transport))
                throw new FunapiNetworkException("No transport is attached for " + protocol);
            if (SessionId == null)
                throw new FunapiSessionUnavailableException("No session to send " + msg_type);

            transport.SendMessage(msg_type, body, SessionId);

            if (!string.IsNullOrEmpty(expected_reply_type) && expected_reply_time > 0f)
            {
                expected_replies.Add(new ExpectedReply {
                    msg_type = expected_reply_type,
                    protocol = protocol,
                    deadline = Now + expected_reply_time,
                    callback = onReplyMissed
                });
            }
        }

        void OpenSessions(List<FunapiDecodedTransport> list)
        {
            FunapiDecodedTransport first = null;
            foreach (var transport in list)
            {
                if (!transport.IsStarted || transport.SessionRequested)
                    continue;
                if (SessionId != null)
                    RequestSession(transport);
                else if (first == null || transport.Protocol == DefaultProtocol)
                    first = transport;
            }
            if (first != null && SessionId == null && !session_opening)
            {
                session_opening = true;
                RequestSession(first);
            }
        }

        void RequestSession(FunapiDecodedTransport transport)
        {
            transport.SessionRequested = true;
            try
            {
                transport.SendControl(kSessionOpen, SessionId);
            }
            catch (Exception e)
            {
                // The transport reports its own disconnection on the next Update.
                DebugUtils.LogWarning("[Funapi] {0} could not open a session: {1}", transport.Protocol, e.Message);
            }
        }

        void CloseSession()
        {
            session_opening = false;
            if (SessionId == null)
                return;
            SessionId = null;
            if (OnSessionClosed != null)
                OnSessionClosed();
        }

        internal void OnTransportConnectFailed(FunapiDecodedTransport transport)
        {
            OnTransportStopped(transport);
            if (TransportConnectFailedCallback != null)
                TransportConnectFailedCallback(transport.Protocol);
        }

        internal void OnTransportDisconnected(FunapiDecodedTransport transport)
        {
            if (TransportDisconnectedCallback != null)
                TransportDisconnectedCallback(transport.Protocol);
        }

        internal void OnTransportStopped(FunapiDecodedTransport transport)
        {
            if (transport.SessionRequested && SessionId == null)
                session_opening = false;
            expected_replies.RemoveAll(expected => expected.protocol == transport.Protocol);
        }

        internal void OnReceived(FunapiDecodedTransport transport, string msg_type, string sid, object body)
        {
            for (int i = 0; i < expected_replies.Count; ++i)
            {
                if (expected_replies[i].msg_type == msg_type && expected_replies[i].protocol == transport.Protocol)
                {
                    expected_replies.RemoveAt(i);
                    break;
                }
            }

            if (msg_type == kSessionOpened)
            {
                session_opening = false;
                if (!string.IsNullOrEmpty(sid) && sid != SessionId)
                {
                    SessionId = sid;
                    DebugUtils.Log("[Funapi] session {0} opened", sid);
                    if (OnSessionInitiated != null)
                        OnSessionInitiated(sid);
                }
                return;
            }
            if (msg_type == kSessionClosed)
            {
                DebugUtils.Log("[Funapi] session {0} closed by the server", SessionId);
                CloseSession();
                foreach (var t in new List<FunapiDecodedTransport>(transports.Values))
                    t.Stop();
                return;
            }
            if (msg_type == FunapiDecodedTransport.kPingType)
                return;
            if (msg_type == MessageTable.Lookup(MessageType.pbuf_maintenance))
            {
                if (MaintenanceCallback != null)
                    MaintenanceCallback(msg_type, body);
                return;
            }

            MessageEventHandler handler;
            if (protocol_handlers.TryGetValue(new KeyValuePair<string, TransportProtocol>(msg_type, transport.Protocol), out handler) ||
                handlers.TryGetValue(msg_type, out handler))
            {
                handler(msg_type, body);
            }
            else
            {
                DebugUtils.LogWarning("[Funapi] no handler for {0} over {1}", msg_type, transport.Protocol);
            }
        }
    }
}
