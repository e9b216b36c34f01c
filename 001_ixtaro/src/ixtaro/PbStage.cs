/*
 * Holds stage progress as a repeated list of nested entries, each pairing a stage server id with a
 * level. protobuf-net writes one length-delimited Entry per list element, in list order. When
 * reading, it appends to the existing list, so deserializing into a populated instance adds
 * entries rather than replacing them.
 */
namespace ixtaro
{
    /// <summary>Stage progress of the user.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PbStage")]
    public class PbStage : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<Entry> _stages = new global::System.Collections.Generic.List<Entry>();
        [global::ProtoBuf.ProtoMember(1, Name=@"stages", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Entry> stages
        {
            get { return _stages; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Has the same shape as PbProgressMission.Entry, two required ints, but it is a distinct
        /// type and cannot stand in for it in code.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Entry")]
        public class Entry : global::ProtoBuf.IExtensible
        {
            private int _stage_server_id;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"stage_server_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int stage_server_id
            {
                get { return _stage_server_id; }
                set { _stage_server_id = value; }
            }

            /// <summary>
            /// Required and encoded as a plain varint. The value is stored as sent, with no range
            /// check.
            /// </summary>
            private int _stage_level;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"stage_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int stage_level
            {
                get { return _stage_level; }
                set { _stage_level = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
