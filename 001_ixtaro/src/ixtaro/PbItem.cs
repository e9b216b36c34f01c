/*
 * Describes one item as a protobuf-net message: five required integers that are always written,
 * two nullable bonuses and a slot that are written only when set, and a repeated skill list. Each
 * optional member pairs a nullable backing field with a Specified flag, which protobuf-net reads
 * to decide whether to emit the field. So a bonus explicitly set to 0 differs on the wire from no
 * bonus. Fields from a newer schema that this class does not declare are stored in the extension
 * object and sent back out.
 */
namespace ixtaro
{
    /// <summary>An owned item; the optional bonuses and slot are sent only when set.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PbItem")]
    public class PbItem : global::ProtoBuf.IExtensible
    {
        private int _item_id;
        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is 0. Field numbers 1 to 9
        /// are the wire identity, so renumbering breaks compatibility with the other end.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }

        private int _item_idx;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"item_idx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_idx
        {
            get { return _item_idx; }
            set { _item_idx = value; }
        }

        private int _item_level;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"item_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_level
        {
            get { return _item_level; }
            set { _item_level = value; }
        }

        private int _item_count;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"item_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int item_count
        {
            get { return _item_count; }
            set { _item_count = value; }
        }

        private int _class_id;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"class_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int class_id
        {
            get { return _class_id; }
            set { _class_id = value; }
        }

        /// <summary>
        /// Null means absent, and the getter turns absent into 0, so read atk_bonusSpecified to
        /// tell a missing bonus from a zero one.
        /// </summary>
        private int? _atk_bonus;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"atk_bonus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int atk_bonus
        {
            get { return _atk_bonus ?? default(int); }
            set { _atk_bonus = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool atk_bonusSpecified
        {
            get { return _atk_bonus != null; }
            // Acts only when the flag changes state. Setting true on an absent value stores 0
            // explicitly, setting false on a present value clears it to null, and setting the
            // current state again leaves the value alone.
            set { if (value == (_atk_bonus == null)) _atk_bonus = value ? this.atk_bonus : (int?)null; }
        }

        private int? _hp_bonus;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"hp_bonus", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int hp_bonus
        {
            get { return _hp_bonus ?? default(int); }
            set { _hp_bonus = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool hp_bonusSpecified
        {
            get { return _hp_bonus != null; }
            set { if (value == (_hp_bonus == null)) _hp_bonus = value ? this.hp_bonus : (int?)null; }
        }

        /// <summary>
        /// Readonly and getter-only, so protobuf-net fills this list in place. Each element is
        /// written with its own tag, and an empty list writes nothing.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _skills = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(8, Name=@"skills", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> skills
        {
            get { return _skills; }
        }

        /// <summary>
        /// Follows the same nullable pattern as the bonuses: an unset slot reads as
        /// default(SlotType) but is not sent.
        /// </summary>
        private SlotType? _item_slot;
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"item_slot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public SlotType item_slot
        {
            get { return _item_slot ?? default(SlotType); }
            set { _item_slot = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool item_slotSpecified
        {
            get { return _item_slot != null; }
            set { if (value == (_item_slot == null)) _item_slot = value ? this.item_slot : (SlotType?)null; }
        }

        /// <summary>
        /// Holds fields this class does not declare and is created on first demand when
        /// createIfMissing is true, so those fields survive a read-then-write round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
