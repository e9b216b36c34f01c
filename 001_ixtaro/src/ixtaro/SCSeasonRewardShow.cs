/*
 * Defines the protobuf-net message SCSeasonRewardShow with the same first four tags and encodings
 * as SCSeasonReward, but without cash and ladder_coin. Because the numbers match, bytes written by
 * either message and read into the other keep result, reward_id, cash_delta and ladder_coin_delta.
 * Tags 5 and 6 from SCSeasonReward land in this class's extension object.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCSeasonRewardShow")]
    public class SCSeasonRewardShow : global::ProtoBuf.IExtensible
    {
        private int _result;
        private int? _reward_id;
        private int? _cash_delta;
        private int? _ladder_coin_delta;
        private global::ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// Required and non-nullable, so tag 1 is always written, even when it is 0.
        /// </summary>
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
            // Example: with reward_id unset, setting this to true stores 0 and tag 2 is written as
            // 0. Setting it to false when reward_id is 7 nulls the field, and the getter then
            // returns 0.
            set { if (value == (_reward_id == null)) _reward_id = value ? this.reward_id : (int?)null; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"cash_delta", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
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
            set { if (value == (_cash_delta == null)) _cash_delta = value ? this.cash_delta : (int?)null; }
        }

        /// <summary>
        /// ZigZag encoding: -3 is written as 5 and 3 as 6, so a negative change costs the same few
        /// bytes as a positive one.
        /// </summary>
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
        /// Creates the extension store only on request, so it is not allocated until a field this
        /// class does not know needs somewhere to go.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }  
}
