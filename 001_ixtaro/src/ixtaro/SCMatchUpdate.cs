/*
 * Describes a match room with a MatchType, a stage_id and a list of MatchSlotInfo slots, plus the
 * optional ready_deadline and can_exit. The optional fields pair a nullable backing field with a
 * Specified flag. Readers must check that flag to tell "not sent" from 0 or false.
 */
namespace ixtaro
{
    /// <summary>The match room: type, stage and slots.</summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SCMatchUpdate")]
    public class SCMatchUpdate : global::ProtoBuf.IExtensible
    {
        private MatchType _type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MatchType type
        {
            get { return _type; }
            set { _type = value; }
        }

        private uint _stage_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint stage_id
        {
            get { return _stage_id; }
            set { _stage_id = value; }
        }

        /// <summary>
        /// An unpacked repeated message, appended in place in wire order during deserialization. It
        /// is empty, not null, when no slots arrive.
        /// </summary>
        private readonly global::System.Collections.Generic.List<MatchSlotInfo> _slots = new global::System.Collections.Generic.List<MatchSlotInfo>();
        [global::ProtoBuf.ProtoMember(3, Name=@"slots", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<MatchSlotInfo> slots
        {
            get { return _slots; }
        }

        private uint? _ready_deadline;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ready_deadline", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ready_deadline
        {
            // Reads as 0 when absent. Assigning any value, 0 included, makes field 4 present.
            get { return _ready_deadline ?? default(uint); }
            set { _ready_deadline = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ready_deadlineSpecified
        {
            get { return _ready_deadline != null; }
            set { if (value == (_ready_deadline == null)) _ready_deadline = value ? this.ready_deadline : (uint?)null; }
        }

        private bool? _can_exit;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"can_exit", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool can_exit
        {
            // Reads as false when absent, the same as an explicit false, so only can_exitSpecified
            // tells the two apart.
            get { return _can_exit ?? default(bool); }
            set { _can_exit = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool can_exitSpecified
        {
            get { return _can_exit != null; }
            // Changes presence only: true on an absent value stores false, and false on a present
            // value clears it. A stored true stays true when this is set to true.
            set { if (value == (_can_exit == null)) _can_exit = value ? this.can_exit : (bool?)null; }
        }

        /// <summary>
        /// Keeps unknown fields for round-tripping.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
