/*
 * A protobuf-net message with a required tutorial_stage and two optional reward ints. The optional
 * ones use nullable backing fields, so an absent tag reads as 0 while its Specified flag stays
 * false and the tag is not written.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCTutorial")]
    public class SCTutorial : global::ProtoBuf.IExtensible
    {
        private int _tutorial_stage;
        /// <summary>
        /// Required: written on every serialise, 0 included.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"tutorial_stage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int tutorial_stage
        {
            get { return _tutorial_stage; }
            set { _tutorial_stage = value; }
        }

        /// <summary>
        /// Assigning reward_cash, even 0, makes it present; only reward_cashSpecified = false
        /// removes it again.
        /// </summary>
        private int? _reward_cash;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"reward_cash", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_cash
        {
            get { return _reward_cash ?? default(int); }
            set { _reward_cash = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool reward_cashSpecified
        {
            get { return _reward_cash != null; }
            set { if (value == (_reward_cash == null)) _reward_cash = value ? this.reward_cash : (int?)null; }
        }

        private int? _reward_item_id;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"reward_item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_item_id
        {
            get { return _reward_item_id ?? default(int); }
            set { _reward_item_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool reward_item_idSpecified
        {
            get { return _reward_item_id != null; }
            // Example: with _reward_item_id null, setting the flag true stores 0; setting it true
            // again does nothing, and false then sets it back to null.
            set { if (value == (_reward_item_id == null)) _reward_item_id = value ? this.reward_item_id : (int?)null; }
        }

        /// <summary>
        /// Created only when protobuf-net meets an undeclared tag or a caller asks with
        /// createIfMissing true.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
