/*
 * Holds one character movement event as a protobuf-net message: a ts value, an id, a CharacterMove
 * payload and an is_interlude flag, under field numbers 1 to 4 that both ends of the wire must
 * agree on. Every field is marked required, so protobuf-net writes each one even when it holds 0,
 * false or a default.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchMove")]
    public class SCMatchMove : global::ProtoBuf.IExtensible
    {
        private uint _ts;
        /// <summary>
        /// Written as an unsigned varint: a ts below 128 takes one byte, and 300 takes two.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ts
        {
            get { return _ts; }
            set { _ts = value; }
        }

        private uint _id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint id
        {
            get { return _id; }
            set { _id = value; }
        }

        private CharacterMove _move;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"move", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public CharacterMove move
        {
            get { return _move; }
            set { _move = value; }
        }

        private bool _is_interlude;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"is_interlude", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool is_interlude
        {
            get { return _is_interlude; }
            set { _is_interlude = value; }
        }

        /// <summary>
        /// Keeps fields whose numbers this class does not declare, so they survive a parse and
        /// re-serialize round trip. The store is only created when the library asks with
        /// createIfMissing set.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
