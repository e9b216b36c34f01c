/*
 * Defines the protobuf-net message SCProgressMissionReward, which has a required result, an
 * optional mission_id and two optional nested messages: a PbItemIdCountPair and the nested Mission
 * type. The scalar's presence is kept in a nullable field with a Specified switch. The two object
 * members use null to mark absence, so neither an unset id nor a missing object is written. The
 * outer class and the nested class each keep their own extension object for tags they do not
 * recognize.
 */
namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCProgressMissionReward")]
    public class SCProgressMissionReward : global::ProtoBuf.IExtensible
    {
        private int _result;
        private int? _mission_id;
        /// <summary>
        /// Null until assigned. A null reference is skipped when writing, and reading fills it only
        /// when tag 3 appears in the input.
        /// </summary>
        private PbItemIdCountPair _rewarditem = null;
        private Mission _mission = null;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"mission_id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int mission_id
        {
            get { return _mission_id ?? default(int); }
            set { _mission_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool mission_idSpecified
        {
            get { return _mission_id != null; }
            // Example: if mission_id was never set, setting this to true stores 0 and tag 2 is
            // then written with 0. Setting it to false afterwards clears the field to null, and
            // the getter returns 0 again.
            set { if (value == (_mission_id == null)) _mission_id = value ? this.mission_id : (int?)null; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rewarditem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbItemIdCountPair rewarditem
        {
            get { return _rewarditem; }
            set { _rewarditem = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"mission", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Mission mission
        {
            get { return _mission; }
            set { _mission = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Both members are required, so a Mission on the wire always carries an id and a count,
        /// each written even when it is 0.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Mission")]
        public class Mission : global::ProtoBuf.IExtensible
        {
            private int _id;
            private int _count;
            private global::ProtoBuf.IExtension extensionObject;
            
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
            public int id
            {
                get { return _id; }
                set { _id = value; }
            }
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }

            /// <summary>
            /// This store is separate from the outer message's extension object, so unknown tags
            /// inside a Mission stay with that Mission.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
  
    }
}
