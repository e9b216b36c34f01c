/*
 * Holds one user's profile as a protobuf-net message, so it can be turned to and from protobuf
 * bytes. Each property maps to one fixed field tag from 1 to 73. Most scalars are required, so
 * they are always written, and a read fails if one is missing. Fields 60 to 62 are optional: a
 * nullable backing field plus a matching Specified property decide whether they are sent. Repeated
 * fields use read-only lists that the serializer fills during a read. Tags the class does not
 * declare are kept in an extension object and written back out.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ProtoBuf;

namespace ixtaro
{
	/// <summary>
	/// The contract name sets the message name protobuf-net uses, for example when it emits a
	/// schema. Implementing IExtensible lets an instance carry fields it has no property for. The
	/// tag numbers on the members below are the wire identity of each field, so renumbering any of
	/// them breaks reading of data already stored or sent.
	/// </summary>
	[global::System.Serializable, ProtoContract(Name=@"PbUser")]
	public class PbUser : IExtensible
    {
		/// <summary>
		/// protobuf-net builds an instance through this constructor and then assigns fields as they
		/// arrive. The list fields already exist by then, because their field initializers run
		/// first.
		/// </summary>
		public PbUser() {}
		
		private string _uid;
		/// <summary>
		/// Being required, uid is written on every serialization, and a message lacking tag 1 fails
		/// to read. Strings use the Default format, which is length-prefixed UTF-8.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"uid", DataFormat = DataFormat.Default)]
		public string uid
		{
			get { return _uid; }
			set { _uid = value; }
		}

		private string _id;
		[ProtoMember(2, IsRequired = true, Name=@"id", DataFormat = DataFormat.Default)]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}

		private string _nick_name;
		[ProtoMember(3, IsRequired = true, Name=@"nick_name", DataFormat = DataFormat.Default)]
		public string nick_name
		{
			get { return _nick_name; }
			set { _nick_name = value; }
		}

		private int _level;
		/// <summary>
		/// TwosComplement writes the int as a plain varint. Small positive levels take one byte,
		/// but any negative value takes ten bytes. Changing to ZigZag would alter the wire encoding
		/// and break readers of existing data.
		/// </summary>
		[ProtoMember(4, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}

		private long _exp;
		/// <summary>
		/// The long fields use the same plain varint encoding as the ints. They hold 64-bit totals
		/// such as exp, cash and lucci without overflow where an int would wrap past about 2.1
		/// billion.
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name=@"exp", DataFormat = DataFormat.TwosComplement)]
		public long exp
		{
			get { return _exp; }
			set { _exp = value; }
		}

		private long _cash;
		[ProtoMember(6, IsRequired = true, Name=@"cash", DataFormat = DataFormat.TwosComplement)]
		public long cash
		{
			get { return _cash; }
			set { _cash = value; }
		}

		private long _lucci;
		[ProtoMember(7, IsRequired = true, Name=@"lucci", DataFormat = DataFormat.TwosComplement)]
		public long lucci
		{
			get { return _lucci; }
			set { _lucci = value; }
		}

		private long _friend_coin;
		[ProtoMember(8, IsRequired = true, Name=@"friend_coin", DataFormat = DataFormat.TwosComplement)]
		public long friend_coin
		{
			get { return _friend_coin; }
			set { _friend_coin = value; }
		}

		private int _vip_level;
		[ProtoMember(9, IsRequired = true, Name=@"vip_level", DataFormat = DataFormat.TwosComplement)]
		public int vip_level
		{
			get { return _vip_level; }
			set { _vip_level = value; }
		}

		private long _vip_exp;
		[ProtoMember(10, IsRequired = true, Name=@"vip_exp", DataFormat = DataFormat.TwosComplement)]
		public long vip_exp
		{
			get { return _vip_exp; }
			set { _vip_exp = value; }
		}

		private int _clover;
		[ProtoMember(11, IsRequired = true, Name=@"clover", DataFormat = DataFormat.TwosComplement)]
		public int clover
		{
			get { return _clover; }
			set { _clover = value; }
		}

		private int _max_clover;
		[ProtoMember(12, IsRequired = true, Name=@"max_clover", DataFormat = DataFormat.TwosComplement)]
		public int max_clover
		{
			get { return _max_clover; }
			set { _max_clover = value; }
		}

		private long _last_clover_time;
		[ProtoMember(13, IsRequired = true, Name=@"last_clover_time", DataFormat = DataFormat.TwosComplement)]
		public long last_clover_time
		{
			get { return _last_clover_time; }
			set { _last_clover_time = value; }
		}

		private bool _clover_recv_state;
		/// <summary>
		/// Bools in Default format go out as a varint of 0 or 1. Because the field is required,
		/// false is still written rather than omitted.
		/// </summary>
		[ProtoMember(14, IsRequired = true, Name=@"clover_recv_state", DataFormat = DataFormat.Default)]
		public bool clover_recv_state
		{
			get { return _clover_recv_state; }
			set { _clover_recv_state = value; }
		}

		private int _current_tutorial_id;
		[ProtoMember(15, IsRequired = true, Name=@"current_tutorial_id", DataFormat = DataFormat.TwosComplement)]
		public int current_tutorial_id
		{
			get { return _current_tutorial_id; }
			set { _current_tutorial_id = value; }
		}

		private int _inventory_capacity;
		[ProtoMember(16, IsRequired = true, Name=@"inventory_capacity", DataFormat = DataFormat.TwosComplement)]
		public int inventory_capacity
		{
			get { return _inventory_capacity; }
			set { _inventory_capacity = value; }
		}

		private string _login_id;
		[ProtoMember(17, IsRequired = true, Name=@"login_id", DataFormat = DataFormat.Default)]
		public string login_id
		{
			get { return _login_id; }
			set { _login_id = value; }
		}

		private bool _push_state;
		[ProtoMember(18, IsRequired = true, Name=@"push_state", DataFormat = DataFormat.Default)]
		public bool push_state
		{
			get { return _push_state; }
			set { _push_state = value; }
		}

		private bool _start_point_review;
		[ProtoMember(19, IsRequired = true, Name=@"start_point_review", DataFormat = DataFormat.Default)]
		public bool start_point_review
		{
			get { return _start_point_review; }
			set { _start_point_review = value; }
		}

		private int _group_score;
		[ProtoMember(20, IsRequired = true, Name=@"group_score", DataFormat = DataFormat.TwosComplement)]
		public int group_score
		{
			get { return _group_score; }
			set { _group_score = value; }
		}

		private int _play_count;
		[ProtoMember(21, IsRequired = true, Name=@"play_count", DataFormat = DataFormat.TwosComplement)]
		public int play_count
		{
			get { return _play_count; }
			set { _play_count = value; }
		}

		private int _ladder_count;
		[ProtoMember(22, IsRequired = true, Name=@"ladder_count", DataFormat = DataFormat.TwosComplement)]
		public int ladder_count
		{
			get { return _ladder_count; }
			set { _ladder_count = value; }
		}

		private int _ladder_win;
		[ProtoMember(23, IsRequired = true, Name=@"ladder_win", DataFormat = DataFormat.TwosComplement)]
		public int ladder_win
		{
			get { return _ladder_win; }
			set { _ladder_win = value; }
		}

		private int _ladder_lose;
		[ProtoMember(24, IsRequired = true, Name=@"ladder_lose", DataFormat = DataFormat.TwosComplement)]
		public int ladder_lose
		{
			get { return _ladder_lose; }
			set { _ladder_lose = value; }
		}

		private int _ladder_draw;
		[ProtoMember(25, IsRequired = true, Name=@"ladder_draw", DataFormat = DataFormat.TwosComplement)]
		public int ladder_draw
		{
			get { return _ladder_draw; }
			set { _ladder_draw = value; }
		}

		private int _ladder_out;
		[ProtoMember(26, IsRequired = true, Name=@"ladder_out", DataFormat = DataFormat.TwosComplement)]
		public int ladder_out
		{
			get { return _ladder_out; }
			set { _ladder_out = value; }
		}

		private int _ladder_score;
		[ProtoMember(27, IsRequired = true, Name=@"ladder_score", DataFormat = DataFormat.TwosComplement)]
		public int ladder_score
		{
			get { return _ladder_score; }
			set { _ladder_score = value; }
		}

		private int _ladder_rank_reward;
		[ProtoMember(28, IsRequired = true, Name=@"ladder_rank_reward", DataFormat = DataFormat.TwosComplement)]
		public int ladder_rank_reward
		{
			get { return _ladder_rank_reward; }
			set { _ladder_rank_reward = value; }
		}

		private int _ladder_winnig_streaks;
		[ProtoMember(29, IsRequired = true, Name=@"ladder_winnig_streaks", DataFormat = DataFormat.TwosComplement)]
		public int ladder_winnig_streaks
		{
			get { return _ladder_winnig_streaks; }
			set { _ladder_winnig_streaks = value; }
		}

		private int _ladder_league;
		[ProtoMember(30, IsRequired = true, Name=@"ladder_league", DataFormat = DataFormat.TwosComplement)]
		public int ladder_league
		{
			get { return _ladder_league; }
			set { _ladder_league = value; }
		}

		private int _ladder_highest_league;
		[ProtoMember(31, IsRequired = true, Name=@"ladder_highest_league", DataFormat = DataFormat.TwosComplement)]
		public int ladder_highest_league
		{
			get { return _ladder_highest_league; }
			set { _ladder_highest_league = value; }
		}

		private int _pvp_kills;
		[ProtoMember(32, IsRequired = true, Name=@"pvp_kills", DataFormat = DataFormat.TwosComplement)]
		public int pvp_kills
		{
			get { return _pvp_kills; }
			set { _pvp_kills = value; }
		}

		private int _pvp_saves;
		[ProtoMember(33, IsRequired = true, Name=@"pvp_saves", DataFormat = DataFormat.TwosComplement)]
		public int pvp_saves
		{
			get { return _pvp_saves; }
			set { _pvp_saves = value; }
		}

		private int _pvp_deaths;
		[ProtoMember(34, IsRequired = true, Name=@"pvp_deaths", DataFormat = DataFormat.TwosComplement)]
		public int pvp_deaths
		{
			get { return _pvp_deaths; }
			set { _pvp_deaths = value; }
		}

		private long _ladder_coin;
		[ProtoMember(35, IsRequired = true, Name=@"ladder_coin", DataFormat = DataFormat.TwosComplement)]
		public long ladder_coin
		{
			get { return _ladder_coin; }
			set { _ladder_coin = value; }
		}

		private int _ladder_active_gacha_id;
		[ProtoMember(36, IsRequired = true, Name=@"ladder_active_gacha_id", DataFormat = DataFormat.TwosComplement)]
		public int ladder_active_gacha_id
		{
			get { return _ladder_active_gacha_id; }
			set { _ladder_active_gacha_id = value; }
		}

		private int _ladder_active_gacha_count;
		[ProtoMember(37, IsRequired = true, Name=@"ladder_active_gacha_count", DataFormat = DataFormat.TwosComplement)]
		public int ladder_active_gacha_count
		{
			get { return _ladder_active_gacha_count; }
			set { _ladder_active_gacha_count = value; }
		}

		private int _ladder_buff_gacha_id;
		[ProtoMember(38, IsRequired = true, Name=@"ladder_buff_gacha_id", DataFormat = DataFormat.TwosComplement)]
		public int ladder_buff_gacha_id
		{
			get { return _ladder_buff_gacha_id; }
			set { _ladder_buff_gacha_id = value; }
		}

		private int _ladder_buff_gacha_count;
		[ProtoMember(39, IsRequired = true, Name=@"ladder_buff_gacha_count", DataFormat = DataFormat.TwosComplement)]
		public int ladder_buff_gacha_count
		{
			get { return _ladder_buff_gacha_count; }
			set { _ladder_buff_gacha_count = value; }
		}

		private int _lastweek_ladder_rank;
		[ProtoMember(40, IsRequired = true, Name=@"lastweek_ladder_rank", DataFormat = DataFormat.TwosComplement)]
		public int lastweek_ladder_rank
		{
			get { return _lastweek_ladder_rank; }
			set { _lastweek_ladder_rank = value; }
		}

		private int _lastweek_ladder_score;
		[ProtoMember(41, IsRequired = true, Name=@"lastweek_ladder_score", DataFormat = DataFormat.TwosComplement)]
		public int lastweek_ladder_score
		{
			get { return _lastweek_ladder_score; }
			set { _lastweek_ladder_score = value; }
		}

		private int _item_needle;
		[ProtoMember(42, IsRequired = true, Name=@"item_needle", DataFormat = DataFormat.TwosComplement)]
		public int item_needle
		{
			get { return _item_needle; }
			set { _item_needle = value; }
		}

		private int _item_shield;
		[ProtoMember(43, IsRequired = true, Name=@"item_shield", DataFormat = DataFormat.TwosComplement)]
		public int item_shield
		{
			get { return _item_shield; }
			set { _item_shield = value; }
		}

		private int _item_healingpotion;
		[ProtoMember(44, IsRequired = true, Name=@"item_healingpotion", DataFormat = DataFormat.TwosComplement)]
		public int item_healingpotion
		{
			get { return _item_healingpotion; }
			set { _item_healingpotion = value; }
		}

		private int _item_scope;
		[ProtoMember(45, IsRequired = true, Name=@"item_scope", DataFormat = DataFormat.TwosComplement)]
		public int item_scope
		{
			get { return _item_scope; }
			set { _item_scope = value; }
		}

		private int _item_spring;
		[ProtoMember(46, IsRequired = true, Name=@"item_spring", DataFormat = DataFormat.TwosComplement)]
		public int item_spring
		{
			get { return _item_spring; }
			set { _item_spring = value; }
		}

		private int _item_timebomb;
		[ProtoMember(47, IsRequired = true, Name=@"item_timebomb", DataFormat = DataFormat.TwosComplement)]
		public int item_timebomb
		{
			get { return _item_timebomb; }
			set { _item_timebomb = value; }
		}

		private int _item_plasmabomb;
		[ProtoMember(48, IsRequired = true, Name=@"item_plasmabomb", DataFormat = DataFormat.TwosComplement)]
		public int item_plasmabomb
		{
			get { return _item_plasmabomb; }
			set { _item_plasmabomb = value; }
		}

		private int _item_bigbomb;
		[ProtoMember(49, IsRequired = true, Name=@"item_bigbomb", DataFormat = DataFormat.TwosComplement)]
		public int item_bigbomb
		{
			get { return _item_bigbomb; }
			set { _item_bigbomb = value; }
		}

		private int _ginseng_buff;
		[ProtoMember(50, IsRequired = true, Name=@"ginseng_buff", DataFormat = DataFormat.TwosComplement)]
		public int ginseng_buff
		{
			get { return _ginseng_buff; }
			set { _ginseng_buff = value; }
		}

		private int _revival_buff;
		[ProtoMember(51, IsRequired = true, Name=@"revival_buff", DataFormat = DataFormat.TwosComplement)]
		public int revival_buff
		{
			get { return _revival_buff; }
			set { _revival_buff = value; }
		}

		private int _powerpotion_buff;
		[ProtoMember(52, IsRequired = true, Name=@"powerpotion_buff", DataFormat = DataFormat.TwosComplement)]
		public int powerpotion_buff
		{
			get { return _powerpotion_buff; }
			set { _powerpotion_buff = value; }
		}

		private int _ladderbonus_buff;
		[ProtoMember(53, IsRequired = true, Name=@"ladderbonus_buff", DataFormat = DataFormat.TwosComplement)]
		public int ladderbonus_buff
		{
			get { return _ladderbonus_buff; }
			set { _ladderbonus_buff = value; }
		}

		private int _winnersteak_buff;
		[ProtoMember(54, IsRequired = true, Name=@"winnersteak_buff", DataFormat = DataFormat.TwosComplement)]
		public int winnersteak_buff
		{
			get { return _winnersteak_buff; }
			set { _winnersteak_buff = value; }
		}

		private int _luccibonus_buff;
		[ProtoMember(55, IsRequired = true, Name=@"luccibonus_buff", DataFormat = DataFormat.TwosComplement)]
		public int luccibonus_buff
		{
			get { return _luccibonus_buff; }
			set { _luccibonus_buff = value; }
		}

		private int _supersave_buff;
		[ProtoMember(56, IsRequired = true, Name=@"supersave_buff", DataFormat = DataFormat.TwosComplement)]
		public int supersave_buff
		{
			get { return _supersave_buff; }
			set { _supersave_buff = value; }
		}
		
		private readonly List<int> _character_puzzle = new List<int>();
		/// <summary>
		/// A repeated field has no IsRequired flag: an empty list writes nothing, and an absent tag
		/// simply leaves the list empty. Without a packed setting, each int is written as its own
		/// tag-57 entry. There is no setter, so a read appends into this existing list instead of
		/// replacing it. Reading twice into the same instance therefore doubles the entries.
		/// </summary>
		[ProtoMember(57, Name=@"character_puzzle", DataFormat = DataFormat.TwosComplement)]
		public List<int> character_puzzle
		{
			get { return _character_puzzle; }
		}
		
		private int _active_gacha_id;
		[ProtoMember(58, IsRequired = true, Name=@"active_gacha_id", DataFormat = DataFormat.TwosComplement)]
		public int active_gacha_id
		{
			get { return _active_gacha_id; }
			set { _active_gacha_id = value; }
		}

		private int _active_gacha_count;
		[ProtoMember(59, IsRequired = true, Name=@"active_gacha_count", DataFormat = DataFormat.TwosComplement)]
		public int active_gacha_count
		{
			get { return _active_gacha_count; }
			set { _active_gacha_count = value; }
		}

		/// <summary>
		/// The nullable backing field is what makes tag 60 optional: null means the field is absent
		/// and is not written. Any value, including 0, means it is present.
		/// </summary>
		private long? _winning_streak_expire_ts;
		[ProtoMember(60, IsRequired = false, Name=@"winning_streak_expire_ts", DataFormat = DataFormat.TwosComplement)]
		public long winning_streak_expire_ts
		{
			// When absent, the getter returns 0. Callers cannot tell "absent" from "zero" through
			// this property alone and need winning_streak_expire_tsSpecified for that.
			get { return _winning_streak_expire_ts.HasValue ? _winning_streak_expire_ts.Value : default(long); }
			// Assigning through this setter always marks the field present. Setting it to 0
			// therefore still causes tag 60 to be written, with value 0.
			set { _winning_streak_expire_ts = value; }
		}

		/// <summary>
		/// XmlIgnore and Browsable(false) keep this helper out of XML serialization and property
		/// grids. protobuf-net recognises the Specified suffix paired with winning_streak_expire_ts
		/// and uses it to decide whether tag 60 is emitted.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool winning_streak_expire_tsSpecified
		{
			get { return _winning_streak_expire_ts != null; }
			set 
			{
				// The branch only runs when the requested state differs from the current one. For
				// example, true on an absent field stores the getter's fallback of 0, making the
				// field present with value 0. False on a present field clears it to null. True on
				// a present field, or false on an absent one, changes nothing, so an existing
				// value is never overwritten.
				if (value == (_winning_streak_expire_ts == null)) 
					_winning_streak_expire_ts = value ? winning_streak_expire_ts : (long?)null;
			}
		}

		private int? _playtime_reward_id;
		/// <summary>
		/// Same optional pattern as tag 60, with an int backing field: null means tag 61 is
		/// omitted, and the getter returns 0 in that case.
		/// </summary>
		[ProtoMember(61, IsRequired = false, Name=@"playtime_reward_id", DataFormat = DataFormat.TwosComplement)]
		public int playtime_reward_id
		{
			get { return _playtime_reward_id.HasValue ? _playtime_reward_id.Value : default(int); }
			set { _playtime_reward_id = value; }
		}

		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool playtime_reward_idSpecified
		{
			get { return _playtime_reward_id != null; }
			set 
			{
				// Mirrors the winning_streak_expire_tsSpecified setter. Turning presence on for an
				// absent playtime_reward_id stores 0, and turning it off drops any stored id.
				if (value == (_playtime_reward_id == null)) 
					_playtime_reward_id = value ? playtime_reward_id : (int?)null;
			}
		}

		private long? _playtime_reward_ts_utc;
		/// <summary>
		/// Optional long under tag 62, using the same nullable-plus-Specified pattern. When absent,
		/// the getter reports 0.
		/// </summary>
		[ProtoMember(62, IsRequired = false, Name=@"playtime_reward_ts_utc", DataFormat = DataFormat.TwosComplement)]
		public long playtime_reward_ts_utc
		{
			get { return _playtime_reward_ts_utc.HasValue ? _playtime_reward_ts_utc.Value : default(long); }
			set { _playtime_reward_ts_utc = value; }
		}

		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool playtime_reward_ts_utcSpecified
		{
			get { return _playtime_reward_ts_utc != null; }
			set 
			{
				if (value == (_playtime_reward_ts_utc == null)) 
					_playtime_reward_ts_utc = value ? playtime_reward_ts_utc : (long?)null;
			}
		}

		/// <summary>
		/// An optional nested message. DefaultValue(null) marks null as the default, so a null
		/// current_character is simply not written. A read that lacks tag 63 leaves it null, so
		/// callers must check for null before using it.
		/// </summary>
		private PbCharacter _current_character = null;
		[ProtoMember(63, IsRequired = false, Name=@"current_character", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public PbCharacter current_character
		{
			get { return _current_character; }
			set { _current_character = value; }
		}
		
		/// <summary>
		/// Each PbCharacter in this list is written as its own length-delimited tag-64 entry. As
		/// with the other read-only lists, a read appends elements rather than replacing them.
		/// </summary>
		private readonly List<PbCharacter> _character = new List<PbCharacter>();
		[ProtoMember(64, Name=@"character", DataFormat = DataFormat.Default)]
		public List<PbCharacter> character
		{
			get { return _character; }
		}
		
		/// <summary>
		/// The inven list follows the same append-on-read rule under tag 65. Nothing here ties its
		/// count to inventory_capacity; the two fields are serialized independently.
		/// </summary>
		private readonly List<PbItem> _inven = new List<PbItem>();
		[ProtoMember(65, Name=@"inven", DataFormat = DataFormat.Default)]
		public List<PbItem> inven
		{
			get { return _inven; }
		}
		
		/// <summary>
		/// Unlike the optional message fields, stages and hidden_stages are required. A message
		/// missing tag 66 or 67 fails to read. The backing fields start out null on a fresh
		/// instance until they are assigned.
		/// </summary>
		private PbStage _stages;
		[ProtoMember(66, IsRequired = true, Name=@"stages", DataFormat = DataFormat.Default)]
		public PbStage stages
		{
			get { return _stages; }
			set { _stages = value; }
		}

		private PbHiddenStage _hidden_stages;
		[ProtoMember(67, IsRequired = true, Name=@"hidden_stages", DataFormat = DataFormat.Default)]
		public PbHiddenStage hidden_stages
		{
			get { return _hidden_stages; }
			set { _hidden_stages = value; }
		}
		
		/// <summary>
		/// Holds entries of the nested ChapterReward type declared below, each written as a
		/// length-delimited tag-68 entry.
		/// </summary>
		private readonly List<ChapterReward> _chapter_rewards = new List<ChapterReward>();
		[ProtoMember(68, Name=@"chapter_rewards", DataFormat = DataFormat.Default)]
		public List<ChapterReward> chapter_rewards
		{
			get { return _chapter_rewards; }
		}
		
		/// <summary>
		/// daily_mission, missions and daily_missioninfo are optional messages that default to
		/// null. Each is only written when it is set, and each stays null after a read that lacks
		/// its tag.
		/// </summary>
		private PbDailyMission _daily_mission = null;
		[ProtoMember(69, IsRequired = false, Name=@"daily_mission", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public PbDailyMission daily_mission
		{
			get { return _daily_mission; }
			set { _daily_mission = value; }
		}

		private PbProgressMission _missions = null;
		[ProtoMember(70, IsRequired = false, Name=@"missions", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public PbProgressMission missions
		{
			get { return _missions; }
			set { _missions = value; }
		}

		private PbDailyMissionInfo _daily_missioninfo = null;
		[ProtoMember(71, IsRequired = false, Name=@"daily_missioninfo", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public PbDailyMissionInfo daily_missioninfo
		{
			get { return _daily_missioninfo; }
			set { _daily_missioninfo = value; }
		}

		private int _buff_gacha_id;
		/// <summary>
		/// buff_gacha_id and buff_gacha_count under tags 72 and 73 are separate from
		/// ladder_buff_gacha_id and ladder_buff_gacha_count under tags 38 and 39. Each pair is
		/// stored and sent on its own.
		/// </summary>
		[ProtoMember(72, IsRequired = true, Name=@"buff_gacha_id", DataFormat = DataFormat.TwosComplement)]
		public int buff_gacha_id
		{
			get { return _buff_gacha_id; }
			set { _buff_gacha_id = value; }
		}

		private int _buff_gacha_count;
		[ProtoMember(73, IsRequired = true, Name=@"buff_gacha_count", DataFormat = DataFormat.TwosComplement)]
		public int buff_gacha_count
		{
			get { return _buff_gacha_count; }
			set { _buff_gacha_count = value; }
		}

		#region sub-classes
		/// <summary>
		/// A nested message whose tags start again at 1. Its numbering is independent of PbUser's,
		/// because each instance is encoded inside its own tag-68 entry.
		/// </summary>
		[global::System.Serializable, ProtoContract(Name=@"ChapterReward")]
		public class ChapterReward : IExtensible
	    {
			public ChapterReward() {}
			
			private int _chapter;
			/// <summary>
			/// Both chapter and reward are required, so a ChapterReward entry missing either tag
			/// fails to read, which also fails the enclosing PbUser read.
			/// </summary>
			[ProtoMember(1, IsRequired = true, Name=@"chapter", DataFormat = DataFormat.TwosComplement)]
			public int chapter
			{
				get { return _chapter; }
				set { _chapter = value; }
			}

			private long _reward;
			[ProtoMember(2, IsRequired = true, Name=@"reward", DataFormat = DataFormat.TwosComplement)]
			public long reward
			{
				get { return _reward; }
				set { _reward = value; }
			}

			/// <summary>
			/// Per-instance storage for unknown tags found inside a ChapterReward entry. It stays
			/// null until something asks for it with creation allowed.
			/// </summary>
			private IExtension extensionObject;
			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{
				// Extensible.GetExtensionObject creates the store through the ref field when
				// createIfMissing is true. Otherwise it returns whatever is already there, which
				// can be null.
				return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
			}
		}
		#endregion
		
		/// <summary>
		/// Collects any tags this class does not declare that arrive in a PbUser message, so that
		/// writing the object back out reproduces them.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			// Delegates to protobuf-net's helper, which creates the store through the ref field on
			// first request and reuses it afterwards, so all unknown fields of one instance share
			// one store.
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
