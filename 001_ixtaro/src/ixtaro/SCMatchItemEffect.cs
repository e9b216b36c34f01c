/*
 * Describes an item effect event as five required fields: an unsigned timestamp, user id, item id
 * and object id, plus a boolean enabled flag. Every field is always written, so a disabled effect
 * still carries the item and object ids. Under DataFormat.Default, the boolean is encoded as a
 * varint of 0 or 1.
 */
namespace ixtaro
{
    /// <summary>An item effect on a player: a pick-up when enabled, the end of a timed effect when not.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchItemEffect")]
    public class SCMatchItemEffect : global::ProtoBuf.IExtensible
    {
        private uint _ts;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ts
        {
            get { return _ts; }
            set { _ts = value; }
        }

        private uint _user_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"user_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        /// <summary>
        /// Required, so false is written explicitly rather than left out.
        /// </summary>
        private bool _is_enabled;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"is_enabled", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool is_enabled
        {
            get { return _is_enabled; }
            set { _is_enabled = value; }
        }

        /// <summary>
        /// Unsigned here, while PbItem.item_id is a signed int, so converting between them needs a
        /// cast.
        /// </summary>
        private uint _item_id;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint item_id
        {
            get { return _item_id; }
            set { _item_id = value; }
        }

        private uint _object_id;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"object_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint object_id
        {
            get { return _object_id; }
            set { _object_id = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
