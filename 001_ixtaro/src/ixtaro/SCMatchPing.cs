/*
 * Carries a list of signed latencies under field 1. The list is created with the object and filled
 * in place during deserialization, so it is never null and is simply empty when nothing arrived.
 */
namespace ixtaro
{
    /// <summary>Latency per player slot in ms, -1 where there is none.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchPing")]
    public class SCMatchPing : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is not packed, so each entry is its own field-1 record. A -1 written as a
        /// two's-complement varint takes ten bytes, while 0 to 127 take one.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _latency_ms = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(1, Name=@"latency_ms", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> latency_ms
        {
            get { return _latency_ms; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
