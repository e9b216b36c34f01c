/*
 * Protobuf-net message carrying a parts item index and a material item index, both required signed
 * varints under tags 1 and 2.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSEnhanceItem")]
    public class CSEnhanceItem : global::ProtoBuf.IExtensible
    {
        private int _parts_item_idx;
        /// <summary>
        /// Each index is written even when it is 0, since both are required.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"parts_item_idx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int parts_item_idx
        {
            get { return _parts_item_idx; }
            set { _parts_item_idx = value; }
        }

        private int _material_item_idx;
        /// <summary>
        /// The two indexes are separate fields, so nothing here stops both from naming the same
        /// item.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"material_item_idx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int material_item_idx
        {
            get { return _material_item_idx; }
            set { _material_item_idx = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
