/*
 * Announces a bubble placed on the map, giving its owner_id, its bubble_id and its Position,
 * stamped with ts. All four fields are required protobuf-net members, written even when zero.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchPutBubble")]
    public class SCMatchPutBubble : global::ProtoBuf.IExtensible
    {
        private uint _ts;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ts
        {
            get { return _ts; }
            set { _ts = value; }
        }

        private uint _owner_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"owner_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint owner_id
        {
            get { return _owner_id; }
            set { _owner_id = value; }
        }

        private uint _bubble_id;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"bubble_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint bubble_id
        {
            get { return _bubble_id; }
            set { _bubble_id = value; }
        }

        private Position _position;
        /// <summary>
        /// Written as a length-prefixed nested Position message under tag 4.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"position", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public Position position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// Keeps unknown fields so they are written back on re-serialization.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
