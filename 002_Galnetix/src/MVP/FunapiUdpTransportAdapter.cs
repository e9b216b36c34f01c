/*
 * Provides the UDP adapter and two JsonAccessor implementations that let the Funapi layer read and
 * write JSON messages through either JSON.NET or LitJson. The UDP adapter completes what the
 * generic base leaves to subclasses. It fixes the protocol, builds the transport for the
 * connection's host and this port, wires the transport's lifecycle callbacks into the base's state
 * handlers, and attaches the transport to the network. For JSON encoding it gives the transport
 * the shared JSON.NET accessor, which matches the base's conversion of outgoing requests into
 * JSON.NET tokens.
 */
using System;
using Fun;
using Newtonsoft.Json;
using UnityEngine;

namespace MVP
{
    public class FunapiUdpTransportAdapter : FunapiTransportAdapter<FunapiUdpTransport>
    {
        public FunapiUdpTransportAdapter(FunapiConnection connection, ushort port, FunEncoding messageType)
            : base(connection, port, messageType)
        {
            // Must be set before any send, because the base uses Protocol both to send and to
            // register reply handlers.
            Protocol = TransportProtocol.kUdp;

            // HostName and Port are already available because the base constructor has run.
            Transport = new FunapiUdpTransport(HostName, Port, messageType);
            if (messageType == FunEncoding.kJson)
            {
                // Uses Singleton<JsonDotNetAccessor>.Instance directly, not the
                // JsonDotNetAccessorSingleton subclass.
                Transport.JsonHelper = Singleton<JsonDotNetAccessor>.Instance;
            }
            
            // The callbacks are wired before the transport is attached to the network, so
            // lifecycle events raised after attachment reach the adapter's state.
            Transport.StartedCallback += _onStarted;
            Transport.StoppedCallback += _onStopped;
            Transport.ConnectTimeoutCallback += _onConnectionTimeout;
            Transport.FailureCallback += _onFailure;

            Network.AttachTransport(Transport);
        }
    }

    /// <summary>
    /// Empty subclass that only names the closed generic Singleton type.
    /// </summary>
    public class JsonDotNetAccessorSingleton : Singleton<JsonDotNetAccessor>
    {
    }

    /// <summary>
    /// JSON.NET accessor: field operations expect a JObject, while Serialize, Deserialize and Clone
    /// work on any token or object.
    /// </summary>
    public class JsonDotNetAccessor : JsonAccessor
    {
        public JsonDotNetAccessor()
            : base()
        {

        }
        /// <summary>
        /// SerializeObject accepts any object, not only JSON.NET tokens.
        /// </summary>
        public override string Serialize(object json_obj)
        {
            return JsonConvert.SerializeObject(json_obj);
        }
        /// <summary>
        /// Untyped deserialization returns JSON.NET tokens, for example a JObject for text that
        /// starts with "{".
        /// </summary>
        public override object Deserialize(string json_string)
        {
            return JsonConvert.DeserializeObject(json_string);
        }
        public override string GetStringField(object json_obj, string field_name)
        {
            DebugUtils.Assert(json_obj is Newtonsoft.Json.Linq.JObject);
            // A missing field gives a null token, which Convert.ToString turns into an empty
            // string.
            return Convert.ToString((json_obj as Newtonsoft.Json.Linq.JObject)[field_name]);
        }
        public override void SetStringField(object json_obj, string field_name, string value)
        {
            DebugUtils.Assert(json_obj is Newtonsoft.Json.Linq.JObject);
            (json_obj as Newtonsoft.Json.Linq.JObject)[field_name] = value;
        }
        public override long GetIntegerField(object json_obj, string field_name)
        {
            DebugUtils.Assert(json_obj is Newtonsoft.Json.Linq.JObject);
            // The token is converted through IConvertible; a missing field gives null, and
            // Convert.ToInt64 of null returns 0.
            return Convert.ToInt64((json_obj as Newtonsoft.Json.Linq.JObject)[field_name]);
        }
        public override void SetIntegerField(object json_obj, string field_name, long value)
        {
            DebugUtils.Assert(json_obj is Newtonsoft.Json.Linq.JObject);
            (json_obj as Newtonsoft.Json.Linq.JObject)[field_name] = value;
        }
        public override bool HasField(object json_obj, string field_name)
        {
            DebugUtils.Assert(json_obj is Newtonsoft.Json.Linq.JObject);

            Newtonsoft.Json.Linq.JToken token;
            // TryGetValue reports a field as present even when its value is JSON null.
            return (json_obj as Newtonsoft.Json.Linq.JObject).TryGetValue(field_name, out token);
        }
        public override void RemoveStringField(object json_obj, string field_name)
        {
            DebugUtils.Assert(json_obj is Newtonsoft.Json.Linq.JObject);
            (json_obj as Newtonsoft.Json.Linq.JObject).Remove(field_name);
        }
        public override object Clone(object json_obj)
        {
            DebugUtils.Assert(json_obj is Newtonsoft.Json.Linq.JToken);
            // DeepClone returns an independent copy of the whole token tree.
            return (json_obj as Newtonsoft.Json.Linq.JToken).DeepClone();
        }
    }

    public class LitJsonAccessorSingleton : Singleton<LitJsonAccessor>
    {
    }

    /// <summary>
    /// LitJson accessor: reads go through JsonData, while SetStringField, HasField and
    /// RemoveStringField use the non-generic IDictionary view of the same object.
    /// </summary>
    public class LitJsonAccessor : JsonAccessor
    {
        public LitJsonAccessor() : base()
        {

        }
        public override string Serialize(object json_obj)
        {
            var jdata = json_obj as LitJson.JsonData;
            DebugUtils.Assert(jdata != null);
            return jdata.ToJson();
        }
        public override object Deserialize(string json_string)
        {
            return LitJson.JsonMapper.ToObject(json_string);
        }
        public override string GetStringField(object json_obj, string field_name)
        {
            var jdata = json_obj as LitJson.JsonData;
            DebugUtils.Assert(jdata != null);
            // The explicit cast expects the field to hold a string value.
            return (string)jdata[field_name];
        }
        public override void SetStringField(object json_obj, string field_name, string value)
        {
            var idict = json_obj as System.Collections.IDictionary;
            DebugUtils.Assert(idict != null);
            idict[field_name] = value;
        }
        public override long GetIntegerField(object json_obj, string field_name)
        {
            var jdata = json_obj as LitJson.JsonData;
            DebugUtils.Assert(jdata != null);

            return Convert.ToInt64(jdata[field_name]);
        }
        public override void SetIntegerField(object json_obj, string field_name, long value)
        {
            var jdata = json_obj as LitJson.JsonData;
            DebugUtils.Assert(jdata != null);

            jdata[field_name] = value;
        }
        public override bool HasField(object json_obj, string field_name)
        {
            var idict = json_obj as System.Collections.IDictionary;
            DebugUtils.Assert(idict != null);

            // Contains checks for the key, not for a value.
            return idict.Contains(field_name);
        }
        public override void RemoveStringField(object json_obj, string field_name)
        {
            var idict = json_obj as System.Collections.IDictionary;
            DebugUtils.Assert(idict!=null);

            idict.Remove(field_name);
        }
        public override object Clone(object json_obj)
        {
            var jdata = json_obj as LitJson.JsonData;
            DebugUtils.Assert(jdata != null);
            // Clones by writing the data to JSON text and parsing it back, so the copy shares no
            // nodes with the original.
            return LitJson.JsonMapper.ToObject(jdata.ToJson());
        }
    }
}
