/*
 * Protobuf-net message with a required match type enum and stage id, followed by a repeated list
 * of MatchItem submessages.
 */
namespace ixtaro
{
    /// <summary>Creates a match room.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSCreateMatch")]
    public class CSCreateMatch : global::ProtoBuf.IExtensible
    {
        private MatchType _type;
        /// <summary>
        /// Written as the enum's integer value in a varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MatchType type
        {
            get { return _type; }
            set { _type = value; }
        }

        private uint _stage_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint stage_id
        {
            get { return _stage_id; }
            set { _stage_id = value; }
        }

        /// <summary>
        /// The list is created once and exposed without a setter, so callers add to it.
        /// Protobuf-net appends each decoded item to this same instance, so reading into a reused
        /// object adds to what it already holds.
        /// </summary>
        private readonly global::System.Collections.Generic.List<MatchItem> _items = new global::System.Collections.Generic.List<MatchItem>();
        [global::ProtoBuf.ProtoMember(3, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<MatchItem> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
