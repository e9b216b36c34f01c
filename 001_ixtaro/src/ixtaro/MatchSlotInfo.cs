/*
 * Defines the protobuf-net message for one slot of a match, plus a nested item message used for
 * its four equipment members. Each optional scalar keeps a nullable backing field. Its public
 * property returns the type's default when that field is null, and a paired Specified property
 * reports and toggles whether the member is present; protobuf-net checks that flag to decide
 * whether to write the member. The required member uses a plain field and is written every time.
 * Item members are plain references, where null means absent. Both classes keep an extension
 * object, so fields they do not declare are carried through a read and a later write.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>
    /// The member tags below, not the property names, decide the wire layout. A tag must never be
    /// changed, or reused for another meaning, once data has been written with it.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"MatchSlotInfo")]
    public class MatchSlotInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// This field is not nullable because locked is required: it has no absent state, so false
        /// is written as well as true.
        /// </summary>
        private bool _locked;
        /// <summary>
        /// This and the other nullable backing fields hold null for absent. Any stored value, even
        /// false or 0, means the member was set and will be written.
        /// </summary>
        private bool? _available;

        /// <summary>
        /// Strings use null for absent, and the getter turns null into an empty string.
        /// </summary>
        private string _nickname;

        private bool? _leader;
        private bool? _me;
        private bool? _ready;
        private int? _ready_deadline;
        private bool? _shopping;
        /// <summary>
        /// Item references have no Specified pair, so null alone means the item is absent and not
        /// written.
        /// </summary>
        private ItemInfo _hat;
        private ItemInfo _wing;
        private ItemInfo _bubble;
        private ItemInfo _sha;
        private uint? _character_id;
        private uint? _character_enhanced_level;
        private bool? _inviting;
        private int? _team;
        private uint? _ladder_score;
        private string _platform_nickname;
        private string _platform_picture;

        private bool? _stay;

        private bool? _detached;

        /// <summary>
        /// Nested message for one equipped item: two required ids and a repeated list of skill ids.
        /// </summary>
        [global::System.Serializable, ProtoContract(Name = @"ItemInfo")]
        public class ItemInfo : global::ProtoBuf.IExtensible
        {
            private uint _item_id;

            private uint _class_id;

            /// <summary>
            /// The list is created once and has no setter, so protobuf-net fills this same list
            /// when reading and adds to whatever it already holds. An empty list writes nothing.
            /// </summary>
            private readonly global::System.Collections.Generic.List<uint> _skills = new global::System.Collections.Generic.List<uint>();

            /// <summary>
            /// TwosComplement on a uint gives the plain varint encoding, so an id below 128 takes
            /// one byte.
            /// </summary>
            [ProtoMember(1, IsRequired = true, Name = @"item_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint item_id
            {
                get { return _item_id; }
                set { _item_id = value; }
            }

            [ProtoMember(2, IsRequired = true, Name = @"class_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public uint class_id
            {
                get { return _class_id; }
                set { _class_id = value; }
            }

            /// <summary>
            /// Without IsPacked, each skill id is written as its own tagged entry rather than as
            /// one packed block.
            /// </summary>
            [ProtoMember(3, Name = @"skills", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public global::System.Collections.Generic.List<uint> skills
            {
                get { return _skills; }
            }

            /// <summary>
            /// Holds fields read from the wire that this nested class does not declare, so that
            /// protobuf-net can write them back out.
            /// </summary>
            private global::ProtoBuf.IExtension extensionObject;
            /// <summary>
            /// The helper creates the store only when createIfMissing is true; otherwise it hands
            /// back whatever is already there.
            /// </summary>
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        [ProtoMember(1, IsRequired = true, Name = @"locked", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool locked
        {
            get { return _locked; }
            set { _locked = value; }
        }
        
        [ProtoMember(2, IsRequired = false, Name = @"available", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool available
        {
            // Reads false when absent, so this property alone cannot tell unset from false; check
            // availableSpecified.
            get { return _available ?? default(bool); }
            // Any assignment, false included, marks the member present.
            set { _available = value; }
        }

        /// <summary>
        /// The setter acts only when the request differs from the current state. True while the
        /// field is null stores the getter's default (false); false while a value is stored sets
        /// the field back to null; any other request does nothing. For example, on a new instance,
        /// availableSpecified = true leaves available reading false but now written. XmlIgnore
        /// keeps the flag out of XML, and Browsable(false) hides it from property grids.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool availableSpecified { get { return _available != null; } set { if (value == (_available==null)) _available = value ? this.available : (bool?)null; } }

        [ProtoMember(3, IsRequired = false, Name = @"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickname
        {
            // Absent and empty both read as "", so use nicknameSpecified to tell them apart.
            get { return _nickname ?? "";}
            set { _nickname = value; }
        }

        /// <summary>
        /// Turning presence on for an absent nickname stores an empty string, which is then
        /// written. Turning it off drops any stored text.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool nicknameSpecified { get { return _nickname != null; } set { if (value == (_nickname == null)) _nickname = value ? this.nickname : null; } }

        [ProtoMember(4, IsRequired = false, Name = @"leader", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool leader
        {
            // Reads false when absent; an explicit false is still written because presence comes
            // from the nullable field.
            get { return _leader ?? default(bool); }
            set { _leader = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool leaderSpecified { get { return _leader != null; } set { if (value == (_leader == null)) _leader = value ? this.leader : (bool?)null; } }

        [ProtoMember(5, IsRequired = false, Name = @"me", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool me
        {
            get { return _me ?? default(bool); }
            set { _me = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool meSpecified { get { return _me != null; } set { if (value == (_me == null)) _me = value ? this.me : (bool?)null; } }

        [ProtoMember(6, IsRequired = false, Name = @"ready", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool ready
        {
            get { return _ready ?? default(bool); }
            set { _ready = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool readySpecified { get { return _ready != null; } set { if (value == (_ready == null)) _ready = value ? this.ready : (bool?)null; } }

        /// <summary>
        /// This is a signed int written with TwosComplement: a negative deadline takes ten bytes on
        /// the wire, while a small positive one takes a single byte.
        /// </summary>
        [ProtoMember(7, IsRequired = false, Name = @"ready_deadline", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ready_deadline
        {
            get { return _ready_deadline ?? default(int); }
            set { _ready_deadline = value; }
        }

        /// <summary>
        /// Turning presence on for an absent deadline stores 0, so 0 is then written.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool ready_deadlineSpecified { get { return _ready_deadline != null; } set { if (value == (_ready_deadline == null)) _ready_deadline = value ? this.ready_deadline : (int?)null; } }

        [ProtoMember(8, IsRequired = false, Name = @"shopping", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool shopping
        {
            get { return _shopping ?? default(bool); }
            set { _shopping = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool shoppingSpecified { get { return _shopping != null; } set { if (value == (_shopping == null)) _shopping = value ? this.shopping : (bool?)null; } }

        /// <summary>
        /// DefaultValue(null) marks null as the default, so a null hat is skipped when writing.
        /// </summary>
        [ProtoMember(9, IsRequired = false, Name = @"hat", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ItemInfo hat
        {
            get { return _hat; }
            set { _hat = value; }
        }

        /// <summary>
        /// Tags in this class are not contiguous. A new member needs a number that is not already
        /// used here.
        /// </summary>
        [ProtoMember(11, IsRequired = false, Name = @"wing", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ItemInfo wing
        {
            get { return _wing; }
            set { _wing = value; }
        }

        [ProtoMember(12, IsRequired = false, Name = @"bubble", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public ItemInfo bubble
        {
            get { return _bubble; }
            set { _bubble = value; }
        }

        [ProtoMember(13, IsRequired = false, Name = @"sha", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(null)]
        public ItemInfo sha
        {
            get { return _sha; }
            set { _sha = value; }
        }

        /// <summary>
        /// Reads 0 when absent; an explicit 0 is still written, because presence is tracked by the
        /// nullable field, not by the value.
        /// </summary>
        [ProtoMember(15, IsRequired = false, Name = @"character_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint character_id
        {
            get { return _character_id ?? default(uint); }
            set { _character_id = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool character_idSpecified { get { return _character_id != null; } set { if (value == (_character_id == null)) _character_id = value ? this.character_id : (uint?)null; } }

        /// <summary>
        /// Uses the same nullable pattern: absent reads 0, and character_enhanced_levelSpecified
        /// reports presence.
        /// </summary>
        [ProtoMember(16, IsRequired = false, Name = @"character_enhanced_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint character_enhanced_level
        {
            get { return _character_enhanced_level ?? default(uint); }
            set { _character_enhanced_level = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool character_enhanced_levelSpecified { get { return _character_enhanced_level != null; } set { if (value == (_character_enhanced_level == null)) _character_enhanced_level = value ? this.character_enhanced_level : (uint?)null; } }

        [ProtoMember(17, IsRequired = false, Name = @"inviting", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool inviting
        {
            get { return _inviting ?? default(bool); }
            set { _inviting = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool invitingSpecified { get { return _inviting != null; } set { if (value == (_inviting == null)) _inviting = value ? this.inviting : (bool?)null; } }

        [ProtoMember(18, IsRequired = false, Name = @"team", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int team
        {
            // Absent reads 0, so team 0 and no team look the same unless teamSpecified is checked.
            get { return _team ?? default(int); }
            set { _team = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool teamSpecified { get { return _team != null; } set { if (value == (_team == null)) _team = value ? this.team : (int?)null; } }

        /// <summary>
        /// This is an unsigned varint, so it can never hold a negative score; a score below 128
        /// takes one byte.
        /// </summary>
        [ProtoMember(19, IsRequired = false, Name = @"ladder_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint ladder_score
        {
            get { return _ladder_score ?? default(uint); }
            set { _ladder_score = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool ladder_scoreSpecified { get { return _ladder_score != null; } set { if (value == (_ladder_score == null)) _ladder_score = value ? this.ladder_score : (uint?)null; } }

        [ProtoMember(20, IsRequired = false, Name = @"platform_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string platform_nickname
        {
            get { return _platform_nickname ?? ""; }
            // Assigning null clears presence directly. The bool and number setters cannot take
            // null and must use their Specified flags instead.
            set { _platform_nickname = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool platform_nicknameSpecified { get { return _platform_nickname != null; } set { if (value == (_platform_nickname == null)) _platform_nickname = value ? this.platform_nickname : null; } }

        [ProtoMember(21, IsRequired = false, Name = @"platform_picture", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string platform_picture
        {
            get { return _platform_picture ?? ""; }
            set { _platform_picture = value; }
        }

        /// <summary>
        /// Turning presence on for an absent picture stores "", and turning it off drops the stored
        /// string.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool platform_pictureSpecified { get { return _platform_picture != null; } set { if (value == (_platform_picture == null)) _platform_picture = value ? this.platform_picture : null; } }

        [ProtoMember(22, IsRequired = false, Name = @"stay", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool stay
        {
            // Reads false when absent; staySpecified tells an unset flag from an explicit false.
            get { return _stay ?? default(bool); }
            set { _stay = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool staySpecified { get { return _stay != null; } set { if (value == (_stay == null)) _stay = value ? this.stay : (bool?)null; } }

        [ProtoMember(23, IsRequired = false, Name = @"detached", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool detached
        {
            // Reads false when absent; any assignment marks detached as present and to be written.
            get { return _detached ?? default(bool); }
            set { _detached = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool detachedSpecified { get { return _detached != null; } set { if (value == (_detached == null)) _detached = value ? this.detached : (bool?)null; } }

        /// <summary>
        /// Stores unknown fields for the slot message itself, separately from each ItemInfo's own
        /// store.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
