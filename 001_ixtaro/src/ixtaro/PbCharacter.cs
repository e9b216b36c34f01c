/*
 * Defines the protobuf-net message for one character: five required integers followed by five
 * optional item references of type PbItem. The integers use plain fields with no presence
 * tracking, so each one is written on every serialize, even when zero. An item is written only
 * when its reference is not null. An extension object keeps any fields this class does not
 * declare, so they are carried through a read and a write.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace ixtaro
{
    [global::System.Serializable, ProtoContract(Name = @"PbCharacter")]
    public class PbCharacter : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// These required ints treat 0 as a real value, not as absent. A negative value written
        /// with TwosComplement takes ten bytes.
        /// </summary>
        private int _char_slot;

        private int _char_id;

        private int _char_enhanced_level;

        private int _char_exp;

        private int _char_level;

        /// <summary>
        /// Optional item references: null means absent and there is no Specified flag, so the only
        /// way to drop an item is to set it to null.
        /// </summary>
        private PbItem _hat;
        private PbItem _wing;
        private PbItem _bubble;
        private PbItem _sha;
        private PbItem _background;
        /// <summary>
        /// Tags 1 to 5 are the required numbers and tags 6 to 10 are the items. The numbers, not
        /// the property names, fix the wire layout, so they must not change once data exists.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"char_slot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_slot
        {
            get { return _char_slot; }
            set { _char_slot = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"char_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_id
        {
            get { return _char_id; }
            set { _char_id = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"char_enhanced_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_enhanced_level
        {
            get { return _char_enhanced_level; }
            set { _char_enhanced_level = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"char_exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_exp
        {
            get { return _char_exp; }
            set { _char_exp = value; }
        }

        [ProtoMember(5, IsRequired = true, Name = @"char_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_level
        {
            get { return _char_level; }
            set { _char_level = value; }
        }

        /// <summary>
        /// DefaultValue(null) marks null as the default, so protobuf-net skips a null item when
        /// writing.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"hat", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbItem hat
        {
            get { return _hat; }
            set { _hat = value; }
        }

        [ProtoMember(7, IsRequired = false, Name = @"wing", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbItem wing
        {
            get { return _wing; }
            set { _wing = value; }
        }

        [ProtoMember(8, IsRequired = false, Name = @"bubble", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbItem bubble
        {
            get { return _bubble; }
            set { _bubble = value; }
        }

        [ProtoMember(9, IsRequired = false, Name = @"sha", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbItem sha
        {
            get { return _sha; }
            set { _sha = value; }
        }

        [ProtoMember(10, IsRequired = false, Name = @"background", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbItem background
        {
            get { return _background; }
            set { _background = value; }
        }

        /// <summary>
        /// Holds fields read from the wire that this class does not declare, so they are written
        /// back out on the next serialize.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
