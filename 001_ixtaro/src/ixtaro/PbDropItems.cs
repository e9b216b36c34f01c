/*
 * Protobuf-net contract nesting three levels. PbDropItems holds a repeated list of reward ids, a
 * required reward probability, a required treasure id and a required LucciDrop submessage.
 * LucciDrop holds a repeated list of Entry submessages, and each Entry pairs a required name with
 * a signed value. The lists are getter-only and filled in place, and every level keeps its own
 * extension slot for unknown fields.
 */
namespace ixtaro
{
    /// <summary>What a story stage may drop: materials, a treasure and lucci by name.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PbDropItems")]
    public class PbDropItems : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Each id is sent as its own unpacked tag-1 varint. An empty list writes nothing, and
        /// decoding into a reused object appends to the ids already there.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _rewards = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(1, Name=@"rewards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> rewards
        {
            get { return _rewards; }
        }

        private int _reward_prob;
        /// <summary>
        /// Nothing here bounds the probability, and its scale is not fixed by this class; it is
        /// written even when 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"reward_prob", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_prob
        {
            get { return _reward_prob; }
            set { _reward_prob = value; }
        }

        private int _treasure_id;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"treasure_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int treasure_id
        {
            get { return _treasure_id; }
            set { _treasure_id = value; }
        }

        private LucciDrop _lucci;
        /// <summary>
        /// Required reference field; a LucciDrop assigned here is shared, not copied, so later
        /// edits to it show up in this message's encoding.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"lucci", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public LucciDrop lucci
        {
            get { return _lucci; }
            set { _lucci = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LucciDrop")]
        public class LucciDrop : global::ProtoBuf.IExtensible
        {
            /// <summary>
            /// Entry order is kept on the wire, and two entries may share a name, since a list
            /// rather than a map holds them.
            /// </summary>
            private readonly global::System.Collections.Generic.List<Entry> _values = new global::System.Collections.Generic.List<Entry>();
            [global::ProtoBuf.ProtoMember(1, Name=@"values", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public global::System.Collections.Generic.List<Entry> values
            {
                get { return _values; }
            }

            private global::ProtoBuf.IExtension extensionObject;
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

            [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Entry")]
            public class Entry : global::ProtoBuf.IExtensible
            {
                private string _name;
                [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
                public string name
                {
                    get { return _name; }
                    set { _name = value; }
                }

                private int _value;
                /// <summary>
                /// Signed and not zigzagged, so a negative value encodes as ten bytes.
                /// </summary>
                [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
                public int value
                {
                    get { return _value; }
                    set { _value = value; }
                }

                private global::ProtoBuf.IExtension extensionObject;
                global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                    => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
            }
        }
    }
}
