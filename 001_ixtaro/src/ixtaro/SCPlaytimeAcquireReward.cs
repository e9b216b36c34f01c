/*
 * Defines the protobuf-net message SCPlaytimeAcquireReward, which has one required signed result
 * and three optional numbers. Each optional number is kept in a nullable field, so an absent field
 * can be told apart from a 0. Reading an absent number gives 0, assigning any value marks it
 * present, and the matching Specified property both reports and toggles that presence. Tags this
 * class does not know are held in the extension object.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCPlaytimeAcquireReward")]
    public class SCPlaytimeAcquireReward : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required tag 1 with a non-nullable field, so it is always written, even when it is 0.
        /// </summary>
        private int _result;
        private uint? _reward_utc_timestamp;
        private uint? _playtime_sec;
        private int? _reward_id;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Unsigned with plain varint encoding: 0 takes one byte, and values near the uint maximum
        /// take five bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"reward_utc_timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint reward_utc_timestamp
        {
            get { return _reward_utc_timestamp ?? default(uint); }
            set { _reward_utc_timestamp = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool reward_utc_timestampSpecified
        {
            get { return _reward_utc_timestamp != null; }
            // Acts only when the requested state differs from the current one. Setting true on an
            // absent field stores the getter's 0, and setting false on a present field puts it
            // back to null. Repeating the current state changes nothing.
            set { if (value == (_reward_utc_timestamp == null)) _reward_utc_timestamp = value ? this.reward_utc_timestamp : (uint?)null; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"playtime_sec", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint playtime_sec
        {
            get { return _playtime_sec ?? default(uint); }
            set { _playtime_sec = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool playtime_secSpecified
        {
            get { return _playtime_sec != null; }
            set { if (value == (_playtime_sec == null)) _playtime_sec = value ? this.playtime_sec : (uint?)null; }
        }

        /// <summary>
        /// ZigZag maps -1 to 1 and 1 to 2, so a negative id stays short on the wire instead of
        /// taking ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"reward_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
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

        /// <summary>
        /// Returns the existing extension store and creates one only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}
