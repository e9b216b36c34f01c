/*
 * Wraps a repeated list of mission entries, each an id with a count, as nested protobuf messages.
 * The outer list is readonly and filled in place by protobuf-net, which writes one
 * length-delimited Entry per element. No uniqueness of ids is enforced, so duplicates are kept as
 * sent.
 */
namespace ixtaro
{
    /// <summary>Progress missions of the user.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PbProgressMission")]
    public class PbProgressMission : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<Entry> _missions = new global::System.Collections.Generic.List<Entry>();
        [global::ProtoBuf.ProtoMember(1, Name=@"missions", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Entry> missions
        {
            get { return _missions; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Nested message type. Its contract name Entry is also used by PbStage.Entry, which is a
        /// separate type with different fields.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Entry")]
        public class Entry : global::ProtoBuf.IExtensible
        {
            private int _id;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }

            /// <summary>
            /// Required, so a count of 0 is still written.
            /// </summary>
            private int _count;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
