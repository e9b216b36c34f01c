/*
 * Arrives at match start with a duration, the map's objects and items as lists, an ExpInfo block
 * and two optional signed deltas. The lists are created with the object and appended to during
 * deserialization, so they are empty rather than null when nothing arrived. The deltas use the
 * nullable-plus-Specified pattern, which separates an unsent delta from a delta of 0.
 */
namespace ixtaro
{
    /// <summary>Match start: map objects and items, and the player's exp and currency changes.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchStart")]
    public class SCMatchStart : global::ProtoBuf.IExtensible
    {
        private uint _duration;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"duration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        /// <summary>
        /// An unpacked repeated message: each MapObjectInfo is its own length-prefixed field-2
        /// record, kept in wire order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<MapObjectInfo> _objects = new global::System.Collections.Generic.List<MapObjectInfo>();
        [global::ProtoBuf.ProtoMember(2, Name=@"objects", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<MapObjectInfo> objects
        {
            get { return _objects; }
        }

        private readonly global::System.Collections.Generic.List<MapItemInfo> _items = new global::System.Collections.Generic.List<MapItemInfo>();
        [global::ProtoBuf.ProtoMember(3, Name=@"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<MapItemInfo> items
        {
            get { return _items; }
        }

        private ExpInfo _exp;
        /// <summary>
        /// A required nested message under field 4; its own fields are declared in ExpInfo below.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public ExpInfo exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        private int? _cash_delta;
        /// <summary>
        /// A negative value such as -50 goes on the wire as a ten-byte two's-complement varint.
        /// When the field is absent the getter returns 0, so check cash_deltaSpecified first.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"cash_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int cash_delta
        {
            get { return _cash_delta ?? default(int); }
            set { _cash_delta = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool cash_deltaSpecified
        {
            get { return _cash_delta != null; }
            // Only changes presence: true on an absent delta stores 0, and false on a present
            // delta clears it.
            set { if (value == (_cash_delta == null)) _cash_delta = value ? this.cash_delta : (int?)null; }
        }

        private int? _lucci_delta;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"lucci_delta", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int lucci_delta
        {
            // Works the same way as cash_delta, but under field 6.
            get { return _lucci_delta ?? default(int); }
            set { _lucci_delta = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool lucci_deltaSpecified
        {
            get { return _lucci_delta != null; }
            set { if (value == (_lucci_delta == null)) _lucci_delta = value ? this.lucci_delta : (int?)null; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// The experience block: a 64-bit signed exp and an unsigned clover_amount, both required
        /// and both written as varints.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ExpInfo")]
        public class ExpInfo : global::ProtoBuf.IExtensible
        {
            private long _exp;
            /// <summary>
            /// Values up to 127 fit in one byte, and each further seven bits of magnitude adds one
            /// byte.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public long exp
            {
                get { return _exp; }
                set { _exp = value; }
            }

            private uint _clover_amount;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"clover_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint clover_amount
            {
                get { return _clover_amount; }
                set { _clover_amount = value; }
            }

            /// <summary>
            /// Keeps unknown fields inside the nested block for round-tripping.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
