/*
 * Describes a death event in a match as a protobuf message. The timestamp and object id are always
 * written, and dropped items form a repeated nested list. Clover change, toucher id and respawn
 * delay are optional scalars, sent only when their Specified flag is true. The respawn position is
 * an optional nested Position, sent only when non-null. A reader must check each Specified flag or
 * null, because absent values read back as 0 or null.
 */
namespace ixtaro
{
    /// <summary>A player's death, the items it drops and, in the modes that have them, clover, toucher and respawn.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchDead")]
    public class SCMatchDead : global::ProtoBuf.IExtensible
    {
        private uint _ts;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ts
        {
            get { return _ts; }
            set { _ts = value; }
        }

        private uint _object_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"object_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint object_id
        {
            get { return _object_id; }
            set { _object_id = value; }
        }

        /// <summary>
        /// Readonly list filled in place. With no drops the field is simply absent and the list
        /// stays empty.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ItemDrop> _items = new global::System.Collections.Generic.List<ItemDrop>();
        [global::ProtoBuf.ProtoMember(3, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<ItemDrop> items
        {
            get { return _items; }
        }

        /// <summary>
        /// Signed, so a negative delta is allowed. As a plain varint, a negative value takes ten
        /// bytes on the wire.
        /// </summary>
        private int? _clover_delta;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"clover_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int clover_delta
        {
            get { return _clover_delta ?? default(int); }
            set { _clover_delta = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool clover_deltaSpecified
        {
            get { return _clover_delta != null; }
            set { if (value == (_clover_delta == null)) _clover_delta = value ? this.clover_delta : (int?)null; }
        }

        /// <summary>
        /// Unset and an id of 0 both read back as 0 from the getter; only toucher_idSpecified tells
        /// them apart.
        /// </summary>
        private uint? _toucher_id;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"toucher_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint toucher_id
        {
            get { return _toucher_id ?? default(uint); }
            set { _toucher_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool toucher_idSpecified
        {
            get { return _toucher_id != null; }
            // Flips presence only: true on an absent id stores 0, and false on a present id clears
            // it. Any other call does nothing.
            set { if (value == (_toucher_id == null)) _toucher_id = value ? this.toucher_id : (uint?)null; }
        }

        /// <summary>
        /// Unsigned and optional. An unset delay reads as 0, just like a zero delay.
        /// </summary>
        private uint? _respawn_delay;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"respawn_delay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint respawn_delay
        {
            get { return _respawn_delay ?? default(uint); }
            set { _respawn_delay = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool respawn_delaySpecified
        {
            get { return _respawn_delay != null; }
            set { if (value == (_respawn_delay == null)) _respawn_delay = value ? this.respawn_delay : (uint?)null; }
        }

        /// <summary>
        /// A nested message rather than a Specified pair: null means not sent, and a non-null
        /// Position is written as a length-delimited submessage.
        /// </summary>
        private Position _respawn_position = null;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"respawn_position", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Position respawn_position
        {
            get { return _respawn_position; }
            set { _respawn_position = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
