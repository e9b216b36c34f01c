/*
 * Claims the achievement reward of one mission, named by a required integer id.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>미션 달성보상 수령</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSProgressMissionReward")]
    [global::System.Serializable]
    public class CSProgressMissionReward : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Written even when it is 0; the class does no range check, so any int, negative included,
        /// is sent as given.
        /// </summary>
        private int _mission_id;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mission_id", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int mission_id
        {
            get { return _mission_id; }
            set { _mission_id = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
