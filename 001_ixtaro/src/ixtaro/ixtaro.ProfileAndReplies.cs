/*
 * Defines six protobuf-net message contracts: a user profile, a friend entry, and four reply
 * messages that each carry a required integer result at tag 1. Every class uses the same scheme.
 * Required fields are plain backing fields. Optional scalars live in nullable backing fields, and
 * a paired Specified property tells the serializer whether to write them. Nested messages use null
 * for absent, and repeated fields are read-only lists filled in place. Each class also keeps an
 * extension object so fields with unknown tags survive a read-and-write round trip, and the types
 * share no state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ixtaro {

    /// <summary>
    /// The wire name PbUserProfile is given explicitly, so renaming the C# class leaves the
    /// contract name unchanged. Tags 1 to 8 are required and tags 9 to 16 are optional. On the wire
    /// a field is identified only by its tag number, not the property name, so renumbering a member
    /// breaks compatibility with peers that use the old number.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PbUserProfile")]
    public class PbUserProfile : global::ProtoBuf.IExtensible
    {
        private string _openid;
        private string _nickname;
        private string _profile_url;
        private int _level;
        private int _vip_level;
        private int _char_index;
        private int _char_level;
        private int _char_enhanced_level;
        /// <summary>
        /// Optional fields use int? so that never set (null) stays distinct from an explicit 0. The
        /// public getters hide the difference by returning 0 for both, and only the matching
        /// Specified property tells them apart.
        /// </summary>
        private int? _hat_id;
        private int? _wing_id;
        private int? _bubble_id;
        private int? _sha_id;
        private int? _current_league;
        private int? _highest_league;
        private int? _star_count;
        private int? _last_stage_id;
        /// <summary>
        /// Holds fields read from the wire whose tags this class does not declare. It stays null
        /// until GetExtensionObject is asked to create it.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// IsRequired = true makes protobuf-net write this field even when it holds its default
        /// value. The setter performs no check on what it is given.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"openid", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string openid
        {
            get { return _openid; }
            set { _openid = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"profile_url", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string profile_url
        {
            get { return _profile_url; }
            set { _profile_url = value; }
        }

        /// <summary>
        /// TwosComplement encodes the int as a plain varint. Small non-negative values take one or
        /// two bytes, but a negative value such as -1 is sign-extended to 64 bits and takes ten
        /// bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"vip_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int vip_level
        {
            get { return _vip_level; }
            set { _vip_level = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"char_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_index
        {
            get { return _char_index; }
            set { _char_index = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"char_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_level
        {
            get { return _char_level; }
            set { _char_level = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"char_enhanced_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_enhanced_level
        {
            get { return _char_enhanced_level; }
            set { _char_enhanced_level = value; }
        }

        /// <summary>
        /// Reading hat_id when it was never set yields 0, exactly like an explicit 0. Assigning any
        /// value, including 0, makes hat_idSpecified true, so tag 9 will be written.
        /// </summary>
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"hat_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int hat_id
        {
            get { return _hat_id ?? default(int); }
            set { _hat_id = value; }
        }

        /// <summary>
        /// XmlIgnore keeps this flag out of XML serialization and Browsable(false) hides it from
        /// property grids. protobuf-net recognises the member-name-plus-Specified pattern and
        /// consults it to decide whether to emit tag 9.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool hat_idSpecified
        {
            get { return _hat_id != null; }
            set
            {
                // Acts only when the requested state differs from the current one. With _hat_id
                // null, setting true stores the getter's value 0, so tag 9 is then written as 0.
                // With _hat_id 5, setting true does nothing and keeps 5, while setting false
                // clears it to null and the getter returns 0 again.
                if (value == (_hat_id == null))
                    _hat_id = value ? hat_id : (int?)null;
            }
        }

        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"wing_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int wing_id
        {
            get { return _wing_id ?? default(int); }
            set { _wing_id = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool wing_idSpecified
        {
            get { return _wing_id != null; }
            set
            {
                // Same toggle as hat_idSpecified. Clearing discards a stored wing_id such as 7,
                // and setting the flag true afterwards restores 0, not 7.
                if (value == (_wing_id == null))
                    _wing_id = value ? wing_id : (int?)null;
            }
        }

        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"bubble_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int bubble_id
        {
            get { return _bubble_id ?? default(int); }
            set { _bubble_id = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool bubble_idSpecified
        {
            get { return _bubble_id != null; }
            set
            {
                // Setting true on an already present bubble_id leaves its value untouched; only a
                // transition from absent to present writes the default 0.
                if (value == (_bubble_id == null))
                    _bubble_id = value ? bubble_id : (int?)null;
            }
        }

        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"sha_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sha_id
        {
            get { return _sha_id ?? default(int); }
            set { _sha_id = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool sha_idSpecified
        {
            get { return _sha_id != null; }
            set
            {
                // Clearing this flag is the only way to drop sha_id from the output once it has
                // been assigned, since the setter of sha_id itself always makes the field present.
                if (value == (_sha_id == null))
                    _sha_id = value ? sha_id : (int?)null;
            }
        }

        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"current_league", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int current_league
        {
            get { return _current_league ?? default(int); }
            set { _current_league = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool current_leagueSpecified
        {
            get { return _current_league != null; }
            set
            {
                // Switching this flag on while current_league is absent stores 0, which is then
                // serialized even though no league value was ever assigned.
                if (value == (_current_league == null))
                    _current_league = value ? current_league : (int?)null;
            }
        }

        [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"highest_league", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int highest_league
        {
            // Like the other optional ints, a highest_league of 0 read from the wire and one never
            // received look identical here; check highest_leagueSpecified to tell them apart.
            get { return _highest_league ?? default(int); }
            set { _highest_league = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool highest_leagueSpecified
        {
            get { return _highest_league != null; }
            set
            {
                if (value == (_highest_league == null))
                    _highest_league = value ? highest_league : (int?)null;
            }
        }

        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"star_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int star_count
        {
            get { return _star_count ?? default(int); }
            set { _star_count = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool star_countSpecified
        {
            get { return _star_count != null; }
            set
            {
                // Setting false twice in a row is harmless: the second call finds the field
                // already null and leaves it alone.
                if (value == (_star_count == null))
                    _star_count = value ? star_count : (int?)null;
            }
        }

        [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"last_stage_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int last_stage_id
        {
            get { return _last_stage_id ?? default(int); }
            set { _last_stage_id = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool last_stage_idSpecified
        {
            get { return _last_stage_id != null; }
            set
            {
                // A stored last_stage_id of 12 survives setting this flag to true; it is lost only
                // when the flag is set to false.
                if (value == (_last_stage_id == null))
                    _last_stage_id = value ? last_stage_id : (int?)null;
            }
        }
        /// <summary>
        /// Explicit IExtensible implementation that protobuf-net uses to stash unknown fields
        /// during reads and replay them during writes. With createIfMissing true, the shared helper
        /// allocates the holder into extensionObject through the ref parameter, so later calls
        /// reuse the same instance.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    } // Class PbUserProfile

    /// <summary>
    /// Friend entry in which all eight fields are required, so none has a Specified flag and every
    /// one is written each time. The login identity and the platform identity travel as separate
    /// sets of string fields.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"PlatformFriendInfo")]
    public class PlatformFriendInfo : global::ProtoBuf.IExtensible
    {
        private string _login_id;
        private string _nickname;
        /// <summary>
        /// A uint with TwosComplement is written as an unsigned varint, so values above
        /// int.MaxValue still encode without sign extension, taking at most five bytes.
        /// </summary>
        private uint _character_id;
        /// <summary>
        /// A 64-bit varint: the whole long range round-trips, though any negative value costs ten
        /// bytes on the wire.
        /// </summary>
        private long _last_play_time;
        private bool _is_online;
        private string _platform_id;
        private string _platform_nickname;
        private string _platform_picture;
        /// <summary>
        /// Same unknown-field holder as in PbUserProfile, separate per instance.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"login_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string login_id
        {
            get { return _login_id; }
            set { _login_id = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"character_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint character_id
        {
            get { return _character_id; }
            set { _character_id = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"last_play_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long last_play_time
        {
            get { return _last_play_time; }
            set { _last_play_time = value; }
        }

        /// <summary>
        /// A bool with Default format is a one-byte varint, 0 or 1. Because the field is required,
        /// false is still written rather than omitted.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"is_online", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool is_online
        {
            get { return _is_online; }
            set { _is_online = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"platform_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string platform_id
        {
            get { return _platform_id; }
            set { _platform_id = value; }
        }

        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"platform_nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string platform_nickname
        {
            get { return _platform_nickname; }
            set { _platform_nickname = value; }
        }

        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"platform_picture", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string platform_picture
        {
            get { return _platform_picture; }
            set { _platform_picture = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    } // Class PlatformFriendInfo

    /// <summary>
    /// Chapter reward reply: result is required, chapter and reward are optional scalars, and the
    /// reward items and treasures are repeated nested messages at tags 4 and 5.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCChapterReward")]
    public class SCChapterReward : global::ProtoBuf.IExtensible
    {
        private int _result;
        private int? _chapter;
        /// <summary>
        /// Uses long? so a reward above int.MaxValue, such as 3,000,000,000, fits. The getter still
        /// reports 0 when the field is absent.
        /// </summary>
        private long? _reward;
        /// <summary>
        /// Readonly and initialised inline, so both lists are never null. Deserialization appends
        /// decoded elements to them, and an empty list simply produces no tag 4 or tag 5 entries on
        /// the wire.
        /// </summary>
        private readonly List<PbItemIdCountPair> _rewarditems = new List<PbItemIdCountPair>();
        private readonly List<PbTreasure> _treasures = new List<PbTreasure>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"chapter", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int chapter
        {
            get { return _chapter ?? default(int); }
            set { _chapter = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool chapterSpecified
        {
            get { return _chapter != null; }
            set
            {
                if (value == (_chapter == null))
                    _chapter = value ? chapter : (int?)null;
            }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"reward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long reward
        {
            get { return _reward ?? default(long); }
            set { _reward = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool rewardSpecified
        {
            get { return _reward != null; }
            set
            {
                // The cast here is to long?, matching the wider backing field. Otherwise it is the
                // same toggle as the int flags: from absent, setting true stores 0L.
                if (value == (_reward == null))
                    _reward = value ? reward : (long?)null;
            }
        }

        /// <summary>
        /// Getter-only, so callers change the contents through Add or Clear instead of assigning a
        /// new list. Merging a second payload into the same instance appends its items after the
        /// existing ones.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name=@"rewarditems", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PbItemIdCountPair> rewarditems => _rewarditems;

        /// <summary>
        /// Each PbTreasure element is written as its own length-delimited field with tag 5, in list
        /// order, and read back in that order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, Name=@"treasures", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PbTreasure> treasures => _treasures;
        /// <summary>
        /// Keeps unknown fields for this reply, so a message with tags beyond 5 can be read and
        /// rewritten without losing them.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    } // Class SCChapterReward

    /// <summary>
    /// Character change reply: result at tag 1, plus optional char_id and char_slot. Readers must
    /// check the Specified flags, because both getters report 0 when the fields were left out.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCCharChange")]
    public class SCCharChange : global::ProtoBuf.IExtensible
    {
        private int _result;
        private int? _char_id;
        private int? _char_slot;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"char_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_id
        {
            get { return _char_id ?? default(int); }
            set { _char_id = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool char_idSpecified
        {
            get { return _char_id != null; }
            set
            {
                // With _char_id null, setting char_idSpecified true makes char_id 0 and puts it on
                // the wire. Setting it false when char_id holds 3 removes the 3.
                if (value == (_char_id == null))
                    _char_id = value ? char_id : (int?)null;
            }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"char_slot", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int char_slot
        {
            get { return _char_slot ?? default(int); }
            set { _char_slot = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool char_slotSpecified
        {
            get { return _char_slot != null; }
            set
            {
                // Same toggle for char_slot. A slot of 0 assigned explicitly and a slot of 0
                // produced by this flag serialize identically.
                if (value == (_char_slot == null))
                    _char_slot = value ? char_slot : (int?)null;
            }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    } // Class SCCharChange

    /// <summary>
    /// Level-up reply carrying an optional nested character message and an optional puzzle count.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCCharLevelup")]
    public class SCCharLevelup : global::ProtoBuf.IExtensible
    {
        private int _result;
        private PbCharacter _character;
        private int? _puzzle_count;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// Message-typed optional field: null is the absent state instead of a Specified flag. A
        /// null character is not written, and after a read it stays null when tag 2 was missing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"character", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbCharacter character
        {
            get { return _character; }
            set { _character = value; }
        }

        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"puzzle_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int puzzle_count
        {
            get { return _puzzle_count ?? default(int); }
            set { _puzzle_count = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool puzzle_countSpecified
        {
            get { return _puzzle_count != null; }
            set
            {
                // Setting false drops puzzle_count from the output. Setting true from absent sends
                // 0.
                if (value == (_puzzle_count == null))
                    _puzzle_count = value ? puzzle_count : (int?)null;
            }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    } // Class SCCharLevelup

    /// <summary>
    /// Daily mission completion reply: a required result, an optional reward_point, and three
    /// optional nested messages for the granted item, the mission info and the mission candidates.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCDailyMissionComplete")]
    public class SCDailyMissionComplete : global::ProtoBuf.IExtensible
    {
        private int _result;
        private int? _reward_point;
        /// <summary>
        /// The three nested-message fields default to null and are only written when a caller
        /// assigns an instance.
        /// </summary>
        private PbItemIdCountPair _rewarditem;
        private PbDailyMissionInfo _daily_missioninfo;
        private PbDailyMissionCandidates _daily_missions;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"reward_point", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_point
        {
            get { return _reward_point ?? default(int); }
            set { _reward_point = value; }
        }

        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool reward_pointSpecified
        {
            get { return _reward_point != null; }
            set
            {
                if (value == (_reward_point == null))
                    _reward_point = value ? reward_point : (int?)null;
            }
        }

        /// <summary>
        /// A single optional item here, unlike the list of items that SCChapterReward uses for its
        /// rewards.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rewarditem", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbItemIdCountPair rewarditem
        {
            get { return _rewarditem; }
            set { _rewarditem = value; }
        }

        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"daily_missioninfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbDailyMissionInfo daily_missioninfo
        {
            get { return _daily_missioninfo; }
            set { _daily_missioninfo = value; }
        }

        /// <summary>
        /// The getter hands back the stored reference itself, so code that edits daily_missions
        /// through it changes this reply's contents in place.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"daily_missions", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public PbDailyMissionCandidates daily_missions
        {
            get { return _daily_missions; }
            set { _daily_missions = value; }
        }
        /// <summary>
        /// Same unknown-field handling as the other contracts; the holder is created only on
        /// demand.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    } // Class SCDailyMissionComplete
}
