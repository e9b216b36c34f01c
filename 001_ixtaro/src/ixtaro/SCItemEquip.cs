/*
 * Defines the protobuf-net message for SCItemEquip: a required result code followed by seven
 * optional sub-messages, one PbCharacter and six PbItem slots. Each slot is a plain reference
 * where null means absent, so there are no Specified flags. Unset slots are simply not written,
 * and unknown tags are kept in the extension object.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace ixtaro
{
    [ProtoContract(Name="SCItemEquip")]
    [Serializable]
    public class SCItemEquip : IExtensible
    {
        /// <summary>
        /// Required and non-nullable, so tag 1 is always written, 0 included.
        /// </summary>
        private int _result;
        [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        private PbCharacter _character = null;
        [ProtoMember(2, IsRequired = false, Name=@"character", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public PbCharacter character
        {
            get { return _character; }
            set { _character = value; }
        }

        /// <summary>
        /// The six PbItem slots share one type and differ only by tag (3 to 8). Changing which tag
        /// a property carries would swap the slot that received data lands in.
        /// </summary>
        private PbItem _hat = null;
        [ProtoMember(3, IsRequired = false, Name=@"hat", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public PbItem hat
        {
            get { return _hat; }
            set { _hat = value; }
        }

        private PbItem _wing = null;
        [ProtoMember(4, IsRequired = false, Name=@"wing", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public PbItem wing
        {
            get { return _wing; }
            set { _wing = value; }
        }

        private PbItem _bubble = null;
        [ProtoMember(5, IsRequired = false, Name=@"bubble", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public PbItem bubble
        {
            get { return _bubble; }
            set { _bubble = value; }
        }

        private PbItem _background = null;
        [ProtoMember(6, IsRequired = false, Name=@"background", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public PbItem background
        {
            get { return _background; }
            set { _background = value; }
        }

        private PbItem _sha = null;
        [ProtoMember(7, IsRequired = false, Name=@"sha", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public PbItem sha
        {
            get { return _sha; }
            set { _sha = value; }
        }

        private PbItem _inven = null;
        [ProtoMember(8, IsRequired = false, Name = @"inven", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public PbItem inven
        {
            get { return _inven; }
            set { _inven = value; }
        }
        /// <summary>
        /// Allocated only when protobuf-net first needs to keep an unrecognised field.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
