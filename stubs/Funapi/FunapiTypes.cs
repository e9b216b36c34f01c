// Stand-in for the Funapi client library's small types (namespace Fun): the protocols, the
// encodings, the states that the client's FunapiConnection and its transport adapters keep, and
// JsonAccessor, the base of the client's JSON helpers (MVP/FunapiUdpTransportAdapter.cs).
namespace Fun
{
    public enum TransportProtocol
    {
        kTcp,
        kUdp,
        kHttp
    }

    public enum FunEncoding
    {
        kJson,
        kProtobuf
    }

    /// <summary>
    /// The failure states, and INITIALIZING, are below zero: FunapiConnection.IsRequireReconnect
    /// reconnects on a negative state other than INITIALIZING.
    /// </summary>
    public enum FunNetworkState
    {
        SESSION_CLOSED = -4,
        CONNECTION_TIMEOUT = -3,
        ERRORED = -2,
        INITIALIZING = -1,
        INSTANTIATED = 0,
        SESSION_INITIATED = 1,
        READY = 2,
        MAINTANANCE = 3
    }

    public enum FunTransportState
    {
        INSTANTIATED,
        START,
        READY,
        STOP,
        CONNECTION_TIMEOUT
    }

    /// <summary>
    /// Reads and writes the JSON objects of one JSON library for the JSON transports.
    /// </summary>
    public abstract class JsonAccessor
    {
        public abstract string Serialize(object json_obj);
        public abstract object Deserialize(string json_string);
        public abstract string GetStringField(object json_obj, string field_name);
        public abstract void SetStringField(object json_obj, string field_name, string value);
        public abstract long GetIntegerField(object json_obj, string field_name);
        public abstract void SetIntegerField(object json_obj, string field_name, long value);
        public abstract bool HasField(object json_obj, string field_name);
        public abstract void RemoveStringField(object json_obj, string field_name);
        public abstract object Clone(object json_obj);
    }
}
