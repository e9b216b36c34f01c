/*
 * Pairs an item id with a count as a two-field protobuf message. Both are required, so each is
 * written even when 0, and both are encoded as plain varints, in which a negative value takes ten
 * bytes on the wire.
 */
namespace ixtaro
{
    /// <summary>An item id with a count.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PbItemIdCountPair")]
    public class PbItemIdCountPair : global::ProtoBuf.IExtensible
    {
        private int _item_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }

        /// <summary>
        /// No range check: any int, including zero or a negative number, is accepted and serialized
        /// as given.
        /// </summary>
        private int _item_count;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"item_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_count
        {
            get { return _item_count; }
            set { _item_count = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
