/*
 * Protobuf-net contract pairing an item id with a count. Both are required unsigned fields written
 * as varints, and an extension slot keeps unknown fields across a read and rewrite.
 */
namespace ixtaro
{
    /// <summary>An active item a player brings into a match.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ActiveItem")]
    public class ActiveItem : global::ProtoBuf.IExtensible
    {
        private uint _item_id;
        /// <summary>
        /// IsRequired means tag 1 is written even when the id is 0, so a reader always finds it on
        /// the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }

        private uint _count;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint count
        {
            get { return _count; }
            set { _count = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
