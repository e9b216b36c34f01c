/*
 * Reports an item use during a match with an id, a slot_index, an item_id and an is_free flag,
 * stamped with ts. Every field is required, so protobuf-net writes all five even when they are
 * zero or false.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchUseItem")]
    public class SCMatchUseItem : global::ProtoBuf.IExtensible
    {
        private uint _ts;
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

        private uint _slot_index;
        /// <summary>
        /// Written as an unsigned varint: slot indexes from 0 to 127 cost one byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"slot_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint slot_index
        {
            get { return _slot_index; }
            set { _slot_index = value; }
        }

        private uint _item_id;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }

        private bool _is_free;
        /// <summary>
        /// Because it is required, this bool is written as 0 or 1 even when false, so readers get
        /// an explicit value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"is_free", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool is_free
        {
            get { return _is_free; }
            set { _is_free = value; }
        }

        /// <summary>
        /// Keeps unknown fields for round-tripping.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
