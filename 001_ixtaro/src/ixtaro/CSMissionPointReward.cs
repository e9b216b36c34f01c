/*
 * Claims a mission point reward for one reward level, sent as a required signed integer.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>미션 점수 보상</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSMissionPointReward")]
    [global::System.Serializable]
    public class CSMissionPointReward : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A signed int under TwosComplement, so a negative level would be written as a ten-byte
        /// varint, while a small positive such as 2 takes one byte.
        /// </summary>
        private int _reward_level;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"reward_level", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_level
        {
            get { return _reward_level; }
            set { _reward_level = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
