/*
 * Protobuf-net message for joining a match: a required MatchType, then an optional MatchMode and
 * an optional stage id. Each optional field has a nullable backing field and a ...Specified flag
 * that decides whether it is written. Absent fields read back as MM_LADDER and 0, so callers must
 * check the flags to tell absence from a real value.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ixtaro
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSJoinMatch")]
    public partial class CSJoinMatch : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The enum is sent as its integer value in field 1. It is required, so it is written even
        /// when the value is 0.
        /// </summary>
        private MatchType _type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MatchType type
        {
            get { return _type; }
            set { _type = value; }
        }

        private MatchMode? _mode;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"mode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public MatchMode mode
        {
            // When absent, mode reads as MM_LADDER, not the enum's zero value. Setting
            // modeSpecified to true while absent stores MM_LADDER explicitly.
            get { return _mode ?? MatchMode.MM_LADDER; }
            set { _mode = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool modeSpecified
        {
            get { return _mode != null; }
            set { if (value == (_mode == null)) _mode = value ? this.mode : (MatchMode?)null; }
        }

        /// <summary>
        /// Unsigned, sent as a varint in field 3; when absent it reads as 0.
        /// </summary>
        private uint? _stage_id;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint stage_id
        {
            get { return _stage_id ?? default(uint); }
            set { _stage_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool stage_idSpecified
        {
            get { return _stage_id != null; }
            set { if (value == (_stage_id == null)) _stage_id = value ? this.stage_id : (uint?)null; }
        }
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
