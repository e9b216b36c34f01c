/*
 * Defines the protobuf-net message SCSeasonReward: a required result followed by five optional
 * values. These are reward_id, two int deltas, and the long values cash and ladder_coin. Each
 * optional value sits in a nullable backing field; its getter turns absence into 0, and its
 * Specified property lets callers tell a real 0 from a missing field or clear it. Every number
 * uses ZigZag, so negative deltas encode as compactly as positive ones. Unknown tags read from the
 * input are kept in the extension object.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCSeasonReward")]
    public class SCSeasonReward : global::ProtoBuf.IExtensible
    {
        private int _result;
        private int? _reward_id;
        /// <summary>
        /// Kept as int, while cash and ladder_coin below are long, so the delta fields and those
        /// two values have different ranges.
        /// </summary>
        private int? _cash_delta;
        private int? _ladder_coin_delta;
        private long? _cash;
        private long? _ladder_coin;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"reward_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int reward_id
        {
            get { return _reward_id ?? default(int); }
            set { _reward_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool reward_idSpecified
        {
            get { return _reward_id != null; }
            set { if (value == (_reward_id == null)) _reward_id = value ? this.reward_id : (int?)null; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cash_delta", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int cash_delta
        {
            // Reading while the field is absent returns 0, so check cash_deltaSpecified before
            // treating 0 as a real value of zero.
            get { return _cash_delta ?? default(int); }
            set { _cash_delta = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool cash_deltaSpecified
        {
            get { return _cash_delta != null; }
            // Example: after cash_delta = -5, cash_deltaSpecified is true. Setting it to false
            // nulls the field, so the getter returns 0 and tag 3 is no longer written. Setting it
            // to true again stores 0, not -5.
            set { if (value == (_cash_delta == null)) _cash_delta = value ? this.cash_delta : (int?)null; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ladder_coin_delta", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int ladder_coin_delta
        {
            get { return _ladder_coin_delta ?? default(int); }
            set { _ladder_coin_delta = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ladder_coin_deltaSpecified
        {
            get { return _ladder_coin_delta != null; }
            set { if (value == (_ladder_coin_delta == null)) _ladder_coin_delta = value ? this.ladder_coin_delta : (int?)null; }
        }

        /// <summary>
        /// ZigZag on a long maps -1 to 1 and 1 to 2, so small values of either sign take one byte.
        /// Without ZigZag, a negative long would take ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"cash", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long cash
        {
            get { return _cash ?? default(long); }
            set { _cash = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool cashSpecified
        {
            get { return _cash != null; }
            // Same toggle rule as the other Specified setters: only a change of state does
            // anything, and switching on stores the getter's current 0.
            set { if (value == (_cash == null)) _cash = value ? this.cash : (long?)null; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ladder_coin", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public long ladder_coin
        {
            get { return _ladder_coin ?? default(long); }
            set { _ladder_coin = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ladder_coinSpecified
        {
            get { return _ladder_coin != null; }
            set { if (value == (_ladder_coin == null)) _ladder_coin = value ? this.ladder_coin : (long?)null; }
        }

        /// <summary>
        /// Returns the existing extension store and creates one only when createIfMissing is true,
        /// so reading an unextended message allocates nothing.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
