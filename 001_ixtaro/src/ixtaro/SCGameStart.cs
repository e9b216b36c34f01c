/*
 * Defines the message object that protobuf-net reads and writes for SCGameStart. It carries one
 * required result code, twenty-one optional integers, and two optional nested messages, one of
 * them the Stage type declared inside it. Each optional integer keeps a nullable backing field so
 * that "absent" and "zero" stay distinct. Its public getter turns absent into 0, while the paired
 * Specified property reports and toggles presence, and protobuf-net consults it when deciding
 * whether to write the field. Tags the contract does not list are kept in the extension object, so
 * a round trip carries them through.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ixtaro
{
    /// <summary>
    /// The contract name is what protobuf-net uses for this message in schema output.
    /// [Serializable] additionally lets .NET runtime serialization handle the type.
    /// </summary>
    [ProtoContract(Name="SCGameStart")]
    [Serializable]
    public class SCGameStart : IExtensible
    {
        /// <summary>
        /// Plain int, not nullable: result is required, so there is no absent state to track, and a
        /// fresh object holds 0.
        /// </summary>
        private int _result;

        /// <summary>
        /// IsRequired makes protobuf-net write tag 1 even when the value is 0, unlike the optional
        /// fields below. TwosComplement is the plain varint form, in which a negative value takes
        /// ten bytes on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]

        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// null means the field did not arrive or was never set. Any assignment through the clover
        /// setter, including 0, makes it present.
        /// </summary>
        private int? _clover;
        /// <summary>
        /// Tag numbers, not property names, identify fields on the wire. Renumbering breaks
        /// compatibility with the other side, while renaming the C# property alone does not, since
        /// Name fixes the schema name.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name=@"clover", DataFormat = DataFormat.TwosComplement)]
        public int clover
        {
            // An absent value reads as 0, so callers that must tell "sent as 0" from "not sent"
            // have to check cloverSpecified instead.
            get { return _clover ?? default(int); }
            set { _clover = value; }
        }
        /// <summary>
        /// XmlIgnore and Browsable(false) keep this flag out of XmlSerializer output and property
        /// grids, so only the value property shows up there.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool cloverSpecified
        {
            get { return _clover != null; }
            // Acts only when the requested state differs from the current one. Setting true on an
            // absent field stores clover, which reads 0 at that point, so the field becomes
            // present with value 0. Setting false on a present 5 stores null and drops the 5.
            // Setting true on 5, or false on null, changes nothing.
            set { if (value == (_clover == null)) _clover = value ? clover : (int?)null; }
        }

        /// <summary>
        /// Same nullable-plus-Specified pattern as clover; every optional integer from tag 3
        /// through tag 22 differs only in name and tag.
        /// </summary>
        private int? _max_clover;
        [ProtoMember(3, IsRequired = false, Name=@"max_clover", DataFormat = DataFormat.TwosComplement)]
        public int max_clover
        {
            get { return _max_clover ?? default(int); }
            // Assigning here always marks max_clover present, so writing 0 still sends tag 3 with
            // value 0.
            set { _max_clover = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool max_cloverSpecified
        {
            get { return _max_clover != null; }
            // Clearing presence here is the only way to stop tag 3 from being written once a value
            // has been assigned.
            set { if (value == (_max_clover == null)) _max_clover = value ? max_clover : (int?)null; }
        }

        private int? _level;
        [ProtoMember(4, IsRequired = false, Name=@"level", DataFormat = DataFormat.TwosComplement)]
        public int level
        {
            get { return _level ?? default(int); }
            set { _level = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool levelSpecified
        {
            get { return _level != null; }
            set { if (value == (_level == null)) _level = value ? level : (int?)null; }
        }

        private int? _reward_lucci_id;
        [ProtoMember(5, IsRequired = false, Name=@"reward_lucci_id", DataFormat = DataFormat.TwosComplement)]
        public int reward_lucci_id
        {
            get { return _reward_lucci_id ?? default(int); }
            set { _reward_lucci_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool reward_lucci_idSpecified
        {
            get { return _reward_lucci_id != null; }
            set { if (value == (_reward_lucci_id == null)) _reward_lucci_id = value ? reward_lucci_id : (int?)null; }
        }

        private int? _reward_treasure_id;
        [ProtoMember(6, IsRequired = false, Name=@"reward_treasure_id", DataFormat = DataFormat.TwosComplement)]
        public int reward_treasure_id
        {
            get { return _reward_treasure_id ?? default(int); }
            set { _reward_treasure_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool reward_treasure_idSpecified
        {
            get { return _reward_treasure_id != null; }
            set { if (value == (_reward_treasure_id == null)) _reward_treasure_id = value ? reward_treasure_id : (int?)null; }
        }

        /// <summary>
        /// Under TwosComplement a negative value, such as -3, costs ten bytes on the wire, while 3
        /// costs one.
        /// </summary>
        private int? _clover_delta;
        [ProtoMember(7, IsRequired = false, Name=@"clover_delta", DataFormat = DataFormat.TwosComplement)]
        public int clover_delta
        {
            get { return _clover_delta ?? default(int); }
            set { _clover_delta = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool clover_deltaSpecified
        {
            get { return _clover_delta != null; }
            set { if (value == (_clover_delta == null)) _clover_delta = value ? clover_delta : (int?)null; }
        }

        private int? _ginseng_buff;
        [ProtoMember(8, IsRequired = false, Name=@"ginseng_buff", DataFormat = DataFormat.TwosComplement)]
        public int ginseng_buff
        {
            get { return _ginseng_buff ?? default(int); }
            set { _ginseng_buff = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ginseng_buffSpecified
        {
            get { return _ginseng_buff != null; }
            set { if (value == (_ginseng_buff == null)) _ginseng_buff = value ? ginseng_buff : (int?)null; }
        }

        /// <summary>
        /// Carried as an int rather than a bool. A present 0 and an absent value both read back as
        /// 0 through the getter, so only is_ginseng_buffSpecified separates them.
        /// </summary>
        private int? _is_ginseng_buff;
        [ProtoMember(9, IsRequired = false, Name=@"is_ginseng_buff", DataFormat = DataFormat.TwosComplement)]
        public int is_ginseng_buff
        {
            get { return _is_ginseng_buff ?? default(int); }
            set { _is_ginseng_buff = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool is_ginseng_buffSpecified
        {
            get { return _is_ginseng_buff != null; }
            // Like the others, setting this flag to true on an absent field records 0 as a sent
            // value, which the other side then receives explicitly.
            set { if (value == (_is_ginseng_buff == null)) _is_ginseng_buff = value ? is_ginseng_buff : (int?)null; }
        }

        private int? _revival_buff;
        [ProtoMember(10, IsRequired = false, Name=@"revival_buff", DataFormat = DataFormat.TwosComplement)]
        public int revival_buff
        {
            get { return _revival_buff ?? default(int); }
            set { _revival_buff = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool revival_buffSpecified
        {
            get { return _revival_buff != null; }
            set { if (value == (_revival_buff == null)) _revival_buff = value ? revival_buff : (int?)null; }
        }

        private int? _is_revival_buff;
        [ProtoMember(11, IsRequired = false, Name=@"is_revival_buff", DataFormat = DataFormat.TwosComplement)]
        public int is_revival_buff
        {
            get { return _is_revival_buff ?? default(int); }
            set { _is_revival_buff = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool is_revival_buffSpecified
        {
            get { return _is_revival_buff != null; }
            set { if (value == (_is_revival_buff == null)) _is_revival_buff = value ? is_revival_buff : (int?)null; }
        }

        private int? _powerpotion_buff;
        [ProtoMember(12, IsRequired = false, Name=@"powerpotion_buff", DataFormat = DataFormat.TwosComplement)]
        public int powerpotion_buff
        {
            get { return _powerpotion_buff ?? default(int); }
            set { _powerpotion_buff = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool powerpotion_buffSpecified
        {
            get { return _powerpotion_buff != null; }
            set { if (value == (_powerpotion_buff == null)) _powerpotion_buff = value ? powerpotion_buff : (int?)null; }
        }

        private int? _is_powerpotion_buff;
        [ProtoMember(13, IsRequired = false, Name=@"is_powerpotion_buff", DataFormat = DataFormat.TwosComplement)]
        public int is_powerpotion_buff
        {
            get { return _is_powerpotion_buff ?? default(int); }
            set { _is_powerpotion_buff = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool is_powerpotion_buffSpecified
        {
            get { return _is_powerpotion_buff != null; }
            set { if (value == (_is_powerpotion_buff == null)) _is_powerpotion_buff = value ? is_powerpotion_buff : (int?)null; }
        }

        private int? _luccibonus_buff;
        [ProtoMember(14, IsRequired = false, Name=@"luccibonus_buff", DataFormat = DataFormat.TwosComplement)]
        public int luccibonus_buff
        {
            get { return _luccibonus_buff ?? default(int); }
            set { _luccibonus_buff = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool luccibonus_buffSpecified
        {
            get { return _luccibonus_buff != null; }
            set { if (value == (_luccibonus_buff == null)) _luccibonus_buff = value ? luccibonus_buff : (int?)null; }
        }

        private int? _is_luccibonus_buff;
        [ProtoMember(15, IsRequired = false, Name=@"is_luccibonus_buff", DataFormat = DataFormat.TwosComplement)]
        public int is_luccibonus_buff
        {
            get { return _is_luccibonus_buff ?? default(int); }
            set { _is_luccibonus_buff = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool is_luccibonus_buffSpecified
        {
            get { return _is_luccibonus_buff != null; }
            set { if (value == (_is_luccibonus_buff == null)) _is_luccibonus_buff = value ? is_luccibonus_buff : (int?)null; }
        }

        /// <summary>
        /// Absent reads as 0 here too, so an id of 0 cannot be told apart from no id without
        /// randombox_item_idSpecified.
        /// </summary>
        private int? _randombox_item_id;
        [ProtoMember(16, IsRequired = false, Name=@"randombox_item_id", DataFormat = DataFormat.TwosComplement)]
        public int randombox_item_id
        {
            get { return _randombox_item_id ?? default(int); }
            set { _randombox_item_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool randombox_item_idSpecified
        {
            get { return _randombox_item_id != null; }
            set { if (value == (_randombox_item_id == null)) _randombox_item_id = value ? randombox_item_id : (int?)null; }
        }

        private int? _current_tutorial_id;
        [ProtoMember(17, IsRequired = false, Name=@"current_tutorial_id", DataFormat = DataFormat.TwosComplement)]
        public int current_tutorial_id
        {
            get { return _current_tutorial_id ?? default(int); }
            set { _current_tutorial_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool current_tutorial_idSpecified
        {
            get { return _current_tutorial_id != null; }
            set { if (value == (_current_tutorial_id == null)) _current_tutorial_id = value ? current_tutorial_id : (int?)null; }
        }


        private int? _ingame_needle;
        /// <summary>
        /// The Name strings match the property names exactly, so schema output and C# use the same
        /// identifiers for tags 18 to 22.
        /// </summary>
        [ProtoMember(18, IsRequired = false, Name = @"ingame_needle", DataFormat = DataFormat.TwosComplement)]
        public int ingame_needle
        {
            get { return _ingame_needle ?? default(int); }
            set { _ingame_needle = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ingame_needleSpecified
        {
            get { return _ingame_needle != null; }
            set { if (value == (_ingame_needle == null)) _ingame_needle = value ? ingame_needle : (int?)null; }
        }

        private int? _ingame_shield;
        [ProtoMember(19, IsRequired = false, Name = @"ingame_shield", DataFormat = DataFormat.TwosComplement)]
        public int ingame_shield
        {
            get { return _ingame_shield ?? default(int); }
            set { _ingame_shield = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ingame_shieldSpecified
        {
            get { return _ingame_shield != null; }
            set { if (value == (_ingame_shield == null)) _ingame_shield = value ? ingame_shield : (int?)null; }
        }

        private int? _ingame_potion;
        [ProtoMember(20, IsRequired = false, Name = @"ingame_potion", DataFormat = DataFormat.TwosComplement)]
        public int ingame_potion
        {
            get { return _ingame_potion ?? default(int); }
            set { _ingame_potion = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool ingame_potionSpecified
        {
            get { return _ingame_potion != null; }
            set { if (value == (_ingame_potion == null)) _ingame_potion = value ? ingame_potion : (int?)null; }
        }

        private int? _active_gacha_id;
        [ProtoMember(21, IsRequired = false, Name = @"active_gacha_id", DataFormat = DataFormat.TwosComplement)]
        public int active_gacha_id
        {
            get { return _active_gacha_id ?? default(int); }
            set { _active_gacha_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool active_gacha_idSpecified
        {
            get { return _active_gacha_id != null; }
            set { if (value == (_active_gacha_id == null)) _active_gacha_id = value ? active_gacha_id : (int?)null; }
        }

        /// <summary>
        /// Tag 22 is the last optional integer. Tags 23 and 24 switch to reference-typed
        /// sub-messages, which use null instead of a Specified flag.
        /// </summary>
        private int? _active_gacha_count;
        [ProtoMember(22, IsRequired = false, Name = @"active_gacha_count", DataFormat = DataFormat.TwosComplement)]
        public int active_gacha_count
        {
            get { return _active_gacha_count ?? default(int); }
            set { _active_gacha_count = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool active_gacha_countSpecified
        {
            get { return _active_gacha_count != null; }
            set { if (value == (_active_gacha_count == null)) _active_gacha_count = value ? active_gacha_count : (int?)null; }
        }

        /// <summary>
        /// Reference-typed optional fields need no Specified flag, because null already means
        /// absent and protobuf-net writes nothing for a null member. DefaultValue(null) states that
        /// default to protobuf-net and to designers.
        /// </summary>
        private PbDropItems _drop_items = null;
        /// <summary>
        /// DataFormat.Default writes the nested object as a length-prefixed sub-message under tag
        /// 23.
        /// </summary>
        [ProtoMember(23, IsRequired = false, Name=@"drop_items", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbDropItems drop_items
        {
            // Returns null when tag 23 was not received, so readers must null-check before
            // touching drop_items.
            get { return _drop_items; }
            set { _drop_items = value; }
        }

        private Stage _stage = null;
        [ProtoMember(24, IsRequired = false, Name=@"stage", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public Stage stage
        {
            get { return _stage; }
            set { _stage = value; }
        }

        /// <summary>
        /// Nested message carried under tag 24. Its tag numbers form their own space, so stage_id's
        /// tag 1 is independent of the outer result's tag 1. It has its own extension object, so
        /// unknown Stage fields are kept apart from the outer message's.
        /// </summary>
        [global::System.Serializable, ProtoContract(Name=@"Stage")]
        public class Stage : IExtensible
        {
            /// <summary>
            /// Required like the outer result, so a serialized Stage always includes stage_id, 0
            /// included.
            /// </summary>
            private int _stage_id;
            [ProtoMember(1, IsRequired = true, Name=@"stage_id", DataFormat = DataFormat.TwosComplement)]
            public int stage_id
            {
                get { return _stage_id; }
                set { _stage_id = value; }
            }

            /// <summary>
            /// Read-only and created eagerly, so monster_id is never null. protobuf-net appends
            /// each incoming element to this existing list, so deserializing into an object that
            /// already holds entries adds to them rather than replacing them.
            /// </summary>
            private readonly List<int> _monster_id = new List<int>();
            /// <summary>
            /// No IsPacked option, so each element is written as its own tag 2 entry. An empty list
            /// writes nothing, and the reader sees that the same as an absent field: an empty list.
            /// </summary>
            [ProtoMember(2, Name=@"monster_id", DataFormat = DataFormat.TwosComplement)]
            public List<int> monster_id
            {
                get { return _monster_id; }
            }

            /// <summary>
            /// A separate list with its own tag; nothing in this type checks that its length
            /// matches monster_id's.
            /// </summary>
            private readonly List<int> _monster_level = new List<int>();
            [ProtoMember(3, Name=@"monster_level", DataFormat = DataFormat.TwosComplement)]
            public List<int> monster_level
            {
                get { return _monster_level; }
            }

            private int? _boss_id;
            [ProtoMember(4, IsRequired = false, Name=@"boss_id", DataFormat = DataFormat.TwosComplement)]
            public int boss_id
            {
                get { return _boss_id ?? default(int); }
                set { _boss_id = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool boss_idSpecified
            {
                get { return _boss_id != null; }
                // Same presence toggle as the outer fields: setting true on an absent boss_id
                // makes it present with value 0.
                set { if (value == (_boss_id == null)) _boss_id = value ? boss_id : (int?)null; }
            }

            private int? _boss_level;
            [ProtoMember(5, IsRequired = false, Name=@"boss_level", DataFormat = DataFormat.TwosComplement)]
            public int boss_level
            {
                get { return _boss_level ?? default(int); }
                set { _boss_level = value; }
            }
            [global::System.Xml.Serialization.XmlIgnore]
            [global::System.ComponentModel.Browsable(false)]
            public bool boss_levelSpecified
            {
                get { return _boss_level != null; }
                set { if (value == (_boss_level == null)) _boss_level = value ? boss_level : (int?)null; }
            }
            /// <summary>
            /// Starts null. Extensible.GetExtensionObject returns the current value when
            /// createIfMissing is false and allocates one on first need when it is true.
            /// </summary>
            private IExtension extensionObject;
            /// <summary>
            /// Explicit interface implementation, so it is reached only through an IExtensible
            /// reference; protobuf-net calls it to store and replay unknown Stage fields.
            /// </summary>
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// Holds unknown tags of the outer message only; Stage keeps its own in a separate field.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
