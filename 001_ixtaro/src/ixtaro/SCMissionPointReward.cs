/*
 * Carries a signed result code plus optional reward data: a daily mission block, lists of reward
 * items and treasures, an optional mission_id, a single rewarditem and a single mission entry.
 * Message-typed fields stay null when not sent and the lists stay empty, so each must be checked
 * on its own.
 */
namespace ixtaro
{
    /// <summary>Reply to a mission point reward claim.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMissionPointReward")]
    public class SCMissionPointReward : global::ProtoBuf.IExtensible
    {
        private int _result;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        private PbDailyMissionInfo _daily_missioninfo = null;
        /// <summary>
        /// A null value means field 2 is absent and is left unwritten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"daily_missioninfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbDailyMissionInfo daily_missioninfo
        {
            get { return _daily_missioninfo; }
            set { _daily_missioninfo = value; }
        }

        /// <summary>
        /// Separate from the single rewarditem under field 6. This list is appended in place during
        /// deserialization and is never null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PbItemIdCountPair> _rewarditems = new global::System.Collections.Generic.List<PbItemIdCountPair>();
        [global::ProtoBuf.ProtoMember(3, Name=@"rewarditems", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PbItemIdCountPair> rewarditems
        {
            get { return _rewarditems; }
        }

        private readonly global::System.Collections.Generic.List<PbTreasure> _treasures = new global::System.Collections.Generic.List<PbTreasure>();
        [global::ProtoBuf.ProtoMember(4, Name=@"treasures", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PbTreasure> treasures
        {
            get { return _treasures; }
        }

        private int? _mission_id;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"mission_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mission_id
        {
            // Reads as 0 when absent; mission_idSpecified separates an absent id from an id of 0.
            get { return _mission_id ?? default(int); }
            set { _mission_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool mission_idSpecified
        {
            get { return _mission_id != null; }
            // Changes presence only: true on an absent id stores 0, and false on a present id
            // clears it.
            set { if (value == (_mission_id == null)) _mission_id = value ? this.mission_id : (int?)null; }
        }

        private PbItemIdCountPair _rewarditem = null;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"rewarditem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbItemIdCountPair rewarditem
        {
            get { return _rewarditem; }
            set { _rewarditem = value; }
        }

        private PbProgressMission.Entry _mission = null;
        /// <summary>
        /// The type is the Entry class nested in PbProgressMission, written as a length-prefixed
        /// submessage under field 7.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"mission", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbProgressMission.Entry mission
        {
            get { return _mission; }
            set { _mission = value; }
        }

        /// <summary>
        /// Keeps unknown fields for round-tripping.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
