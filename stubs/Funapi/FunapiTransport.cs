// Stand-in for the Funapi client library's transports (namespace Fun): FunapiTransport, the base
// with the state and the callbacks, and FunapiDecodedTransport, which turns messages into frames
// and back in either encoding. The wire format is described at the top of FunapiNetwork.cs.
using System;
using System.Collections.Concurrent;
using System.IO;
using ProtoBuf;

namespace Fun
{
    // Inside the namespace: the client has a namespace FunMessage of its own.
    using funapi.network.fun_message;
    using funapi.network.ping_message;

    public abstract class FunapiTransport
    {
        enum State { Stopped, Connecting, Started }

        protected const float kConnectTimeout = 10f;

        public event TransportEventHandler StartedCallback;
        public event TransportEventHandler StoppedCallback;
        public event TransportEventHandler ConnectTimeoutCallback;
        public event TransportEventHandler FailureCallback;

        readonly ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();
        State state = State.Stopped;
        volatile int generation;

        protected FunapiTransport(TransportProtocol protocol)
        {
            Protocol = protocol;
        }

        public TransportProtocol Protocol { get; private set; }
        public HostAddr Address { get; protected set; }
        public bool IsStarted { get { return state == State.Started; } }

        internal FunapiNetwork Network { get; set; }
        internal bool SessionRequested { get; set; }
        protected double LastReceivedTime { get; private set; }

        /// <summary>
        /// The connection that a background task belongs to. Whatever a task of an older one
        /// reports is dropped.
        /// </summary>
        protected int Generation { get { return generation; } }

        public void Start()
        {
            if (state != State.Stopped)
                return;
            state = State.Connecting;
            SessionRequested = false;
            DebugUtils.Log("[Funapi] {0} connecting to {1}:{2}", Protocol, Address.host, Address.port);
            Connect(++generation);
        }

        public void Stop()
        {
            if (state == State.Stopped)
                return;
            Shut();
            DebugUtils.Log("[Funapi] {0} stopped", Protocol);
            RaiseStopped();
        }

        /// <summary>Opens the connection on a background task and posts the outcome.</summary>
        protected abstract void Connect(int gen);

        /// <summary>Closes the connection; called with the generation already moved on.</summary>
        protected abstract void Close();

        /// <summary>Sends one payload; throws when it cannot.</summary>
        protected abstract void SendFrame(byte[] payload);

        internal abstract void OnFrame(byte[] payload);

        internal virtual void Tick(double now)
        {
        }

        /// <summary>Queues work from a background task for the next Update.</summary>
        protected void Post(int gen, Action action)
        {
            events.Enqueue(() => {
                if (gen == generation)
                    action();
            });
        }

        internal void Poll()
        {
            Action action;
            while (events.TryDequeue(out action))
                action();
        }

        protected void OnConnected()
        {
            state = State.Started;
            LastReceivedTime = FunapiNetwork.Now;
            DebugUtils.Log("[Funapi] {0} started", Protocol);
            if (StartedCallback != null)
                StartedCallback(Protocol);
        }

        protected void OnConnectFailed(bool timed_out, string reason)
        {
            Shut();
            DebugUtils.LogWarning("[Funapi] {0} could not connect to {1}:{2}: {3}", Protocol, Address.host, Address.port,
                                  timed_out ? "timed out" : reason);
            if (timed_out && ConnectTimeoutCallback != null)
                ConnectTimeoutCallback(Protocol);
            if (Network != null)
                Network.OnTransportConnectFailed((FunapiDecodedTransport)this);
        }

        protected void OnDisconnected(string reason)
        {
            if (state == State.Stopped)
                return;
            Shut();
            DebugUtils.LogWarning("[Funapi] {0} disconnected: {1}", Protocol, reason);
            RaiseStopped();
            if (Network != null)
                Network.OnTransportDisconnected((FunapiDecodedTransport)this);
        }

        protected void OnFailure(string reason)
        {
            DebugUtils.LogWarning("[Funapi] {0} failed: {1}", Protocol, reason);
            if (FailureCallback != null)
                FailureCallback(Protocol);
        }

        protected void OnPayload(byte[] payload)
        {
            LastReceivedTime = FunapiNetwork.Now;
            OnFrame(payload);
        }

        void Shut()
        {
            state = State.Stopped;
            ++generation;
            Close();
        }

        void RaiseStopped()
        {
            if (Network != null)
                Network.OnTransportStopped((FunapiDecodedTransport)this);
            if (StoppedCallback != null)
                StoppedCallback(Protocol);
        }

        /// <summary>A 4-byte big-endian length, then the payload.</summary>
        protected static byte[] MakeFrame(byte[] payload)
        {
            // The Funapi library frames each message with a text header of key:value lines ended
            // by a blank line, and can encrypt the body; this stub sends only a bare 4-byte
            // big-endian length before the payload and does no encryption.
            var frame = new byte[4 + payload.Length];
            frame[0] = (byte)(payload.Length >> 24);
            frame[1] = (byte)(payload.Length >> 16);
            frame[2] = (byte)(payload.Length >> 8);
            frame[3] = (byte)payload.Length;
            Buffer.BlockCopy(payload, 0, frame, 4, payload.Length);
            return frame;
        }

        protected static int ReadLength(byte[] buffer, int offset)
        {
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }
    }

    public abstract class FunapiDecodedTransport : FunapiTransport
    {
        internal const string kMsgTypeField = "_msgtype";
        internal const string kSidField = "_sid";
        internal const string kPingType = "cs_ping";

        protected FunapiDecodedTransport(TransportProtocol protocol, FunEncoding encoding)
            : base(protocol)
        {
            Encoding = encoding;
        }

        public FunEncoding Encoding { get; private set; }

        /// <summary>Reads and writes JSON messages; a JSON transport needs one.</summary>
        public JsonAccessor JsonHelper { get; set; }

        internal void SendMessage(string msg_type, object body, string sid)
        {
            if (!IsStarted)
                throw new FunapiNetworkException(Protocol + " transport is not connected");
            SendFrame(Encode(msg_type, body, sid));
        }

        /// <summary>A message of the library's own, with no body.</summary>
        internal void SendControl(string msg_type, string sid)
        {
            SendMessage(msg_type, Encoding == FunEncoding.kJson ? JsonHelper.Deserialize("{}") : new FunMessage(), sid);
        }

        internal void SendPing()
        {
            long timestamp = (long)(FunapiNetwork.Now * 1000);
            object body;
            if (Encoding == FunEncoding.kJson)
            {
                body = JsonHelper.Deserialize("{}");
                JsonHelper.SetIntegerField(body, "timestamp", timestamp);
            }
            else
            {
                var ping = new FunPingMessage();
                ping.timestamp = timestamp;
                body = Network.CreateFunMessage(ping, MessageType.cs_ping);
            }
            SendMessage(kPingType, body, Network.SessionId);
        }

        byte[] Encode(string msg_type, object body, string sid)
        {
            if (Encoding == FunEncoding.kJson)
            {
                object json = JsonHelper.Clone(body);
                JsonHelper.SetStringField(json, kMsgTypeField, msg_type);
                if (sid != null)
                    JsonHelper.SetStringField(json, kSidField, sid);
                return System.Text.Encoding.UTF8.GetBytes(JsonHelper.Serialize(json));
            }

            var fun_message = (FunMessage)body;
            fun_message.msgtype = msg_type;
            if (sid != null)
                fun_message.sid = sid;
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, fun_message);
                return stream.ToArray();
            }
        }

        internal override void OnFrame(byte[] payload)
        {
            string msg_type, sid;
            object body;
            try
            {
                if (Encoding == FunEncoding.kJson)
                {
                    body = JsonHelper.Deserialize(System.Text.Encoding.UTF8.GetString(payload));
                    msg_type = JsonHelper.GetStringField(body, kMsgTypeField);
                    sid = JsonHelper.HasField(body, kSidField) ? JsonHelper.GetStringField(body, kSidField) : null;
                    JsonHelper.RemoveStringField(body, kMsgTypeField);
                    JsonHelper.RemoveStringField(body, kSidField);
                }
                else
                {
                    FunMessage fun_message;
                    using (var stream = new MemoryStream(payload))
                        fun_message = Serializer.Deserialize<FunMessage>(stream);
                    msg_type = fun_message.msgtype;
                    sid = fun_message.sidSpecified ? fun_message.sid : null;
                    body = fun_message;
                }
            }
            catch (Exception e)
            {
                OnFailure("unreadable message: " + e.Message);
                return;
            }

            if (Network != null)
                Network.OnReceived(this, msg_type, sid, body);
        }
    }
}
