/*
 * Protobuf-net message for equipping: a character slot, an inventory item index and a SlotType
 * equip slot, all required and written as varints under tags 1 to 3.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSItemEquip")]
    public class CSItemEquip : global::ProtoBuf.IExtensible
    {
        private int _char_slot;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"char_slot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_slot
        {
            get { return _char_slot; }
            set { _char_slot = value; }
        }

        private int _item_idx;
        /// <summary>
        /// Written even when 0; negative values take ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"item_idx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_idx
        {
            get { return _item_idx; }
            set { _item_idx = value; }
        }

        private SlotType _equipslot;
        /// <summary>
        /// SlotType goes on the wire as its integer value, so renumbering its members changes what
        /// the receiver reads.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"equipslot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public SlotType equipslot
        {
            get { return _equipslot; }
            set { _equipslot = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
