/*
 * Reports one explosion step as a protobuf message with a required timestamp and three repeated
 * lists. Two lists hold unsigned integers and one holds nested entries, and all are readonly and
 * filled in place. Because no list is marked packed, each element is written with its own field
 * tag, and an empty list contributes no bytes.
 */
namespace ixtaro
{
    /// <summary>Burst bubbles, destroyed spaces and trapped players.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchExplodeBubble")]
    public class SCMatchExplodeBubble : global::ProtoBuf.IExtensible
    {
        private uint _ts;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ts
        {
            get { return _ts; }
            set { _ts = value; }
        }

        /// <summary>
        /// Elements keep the order in which they were added, and duplicates are not removed.
        /// </summary>
        private readonly global::System.Collections.Generic.List<uint> _explosions = new global::System.Collections.Generic.List<uint>();
        [global::ProtoBuf.ProtoMember(2, Name=@"explosions", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<uint> explosions
        {
            get { return _explosions; }
        }

        private readonly global::System.Collections.Generic.List<uint> _destructed = new global::System.Collections.Generic.List<uint>();
        [global::ProtoBuf.ProtoMember(3, Name=@"destructed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<uint> destructed
        {
            get { return _destructed; }
        }

        /// <summary>
        /// Each element is serialized as a length-delimited nested message under field 4.
        /// </summary>
        private readonly global::System.Collections.Generic.List<InBubble> _bubbled = new global::System.Collections.Generic.List<InBubble>();
        [global::ProtoBuf.ProtoMember(4, Name=@"bubbled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<InBubble> bubbled
        {
            get { return _bubbled; }
        }

        /// <summary>
        /// Stores fields this class does not declare so they survive a round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
