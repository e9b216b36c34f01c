/*
 * Holds one user's state as a reactive model built from a PbUser message: currencies, counters,
 * ladder and PvP statistics, item and buff counts, and nested characters, inventory and chapter
 * rewards. Map copies each field of the message into the model. Subscribers can react to changes
 * in the ReactiveProperty and ReactiveCollection members, while plain fields and the protocol
 * objects kept as they are just get overwritten. Each Exportable attribute ties a member to a key
 * string equal to its protocol field name. The parameterised constructor runs Map once, and Map
 * can be called again later to refresh the same instance in place.
 */
using UniRx;
using protocolib;

namespace ixtaro
{
	public class ReactivePbUser : MVP.Model, IReactiveMapper, IReactiveMapper<PbUser>
	{
		/// <summary>
		/// uid, id and nick_name are plain strings, so Map overwrites them without any notification
		/// and nothing can subscribe to a change of name.
		/// </summary>
		[Exportable("uid")]
		public string uid;
		[Exportable("id")]
		public string id;
		[Exportable("nick_name")]
		public string nick_name;
		[Exportable("level")]
		public ReactiveProperty<int> level = new ReactiveProperty<int>();
		[Exportable("exp")]
		public ReactiveProperty<long> exp = new ReactiveProperty<long>();
		[Exportable("cash")]
		public ReactiveProperty<long> cash = new ReactiveProperty<long>();
		[Exportable("lucci")]
		public ReactiveProperty<long> lucci = new ReactiveProperty<long>();
		[Exportable("friend_coin")]
		public ReactiveProperty<long> friend_coin = new ReactiveProperty<long>();
		[Exportable("vip_level")]
		public ReactiveProperty<int> vip_level = new ReactiveProperty<int>();
		[Exportable("vip_exp")]
		public ReactiveProperty<long> vip_exp = new ReactiveProperty<long>();
		[Exportable("clover")]
		public ReactiveProperty<int> clover = new ReactiveProperty<int>();
		[Exportable("max_clover")]
		public ReactiveProperty<int> max_clover = new ReactiveProperty<int>();
		[Exportable("last_clover_time")]
		public ReactiveProperty<long> last_clover_time = new ReactiveProperty<long>();
		[Exportable("clover_recv_state")]
		public ReactiveProperty<bool> clover_recv_state = new ReactiveProperty<bool>();
		/// <summary>
		/// current_tutorial_id, like login_id, push_state, start_point_review and group_score
		/// below, is a plain field that Map overwrites silently.
		/// </summary>
		[Exportable("current_tutorial_id")]
		public int current_tutorial_id;
		[Exportable("inventory_capacity")]
		public ReactiveProperty<int> inventory_capacity = new ReactiveProperty<int>();
		[Exportable("login_id")]
		public string login_id;
		[Exportable("push_state")]
		public bool push_state;
		[Exportable("start_point_review")]
		public bool start_point_review;
		[Exportable("group_score")]
		public int group_score;
		[Exportable("play_count")]
		public ReactiveProperty<int> play_count = new ReactiveProperty<int>();
		[Exportable("ladder_count")]
		public ReactiveProperty<int> ladder_count = new ReactiveProperty<int>();
		[Exportable("ladder_win")]
		public ReactiveProperty<int> ladder_win = new ReactiveProperty<int>();
		[Exportable("ladder_lose")]
		public ReactiveProperty<int> ladder_lose = new ReactiveProperty<int>();
		[Exportable("ladder_draw")]
		public ReactiveProperty<int> ladder_draw = new ReactiveProperty<int>();
		[Exportable("ladder_out")]
		public ReactiveProperty<int> ladder_out = new ReactiveProperty<int>();
		[Exportable("ladder_score")]
		public ReactiveProperty<int> ladder_score = new ReactiveProperty<int>();
		[Exportable("ladder_rank_reward")]
		public ReactiveProperty<int> ladder_rank_reward = new ReactiveProperty<int>();
		[Exportable("ladder_winnig_streaks")]
		public ReactiveProperty<int> ladder_winnig_streaks = new ReactiveProperty<int>();
		/// <summary>
		/// ladder_league and ladder_highest_league are plain ints, unlike the reactive ladder
		/// counters around them. A league change raises no event, and the value is current only
		/// when read after Map.
		/// </summary>
		[Exportable("ladder_league")]
		public int ladder_league;
		[Exportable("ladder_highest_league")]
		public int ladder_highest_league;
		[Exportable("pvp_kills")]
		public ReactiveProperty<int> pvp_kills = new ReactiveProperty<int>();
		[Exportable("pvp_saves")]
		public ReactiveProperty<int> pvp_saves = new ReactiveProperty<int>();
		[Exportable("pvp_deaths")]
		public ReactiveProperty<int> pvp_deaths = new ReactiveProperty<int>();
		[Exportable("ladder_coin")]
		public ReactiveProperty<long> ladder_coin = new ReactiveProperty<long>();
		[Exportable("ladder_active_gacha_id")]
		public ReactiveProperty<int> ladder_active_gacha_id = new ReactiveProperty<int>();
		[Exportable("ladder_active_gacha_count")]
		public ReactiveProperty<int> ladder_active_gacha_count = new ReactiveProperty<int>();
		[Exportable("ladder_buff_gacha_id")]
		public ReactiveProperty<int> ladder_buff_gacha_id = new ReactiveProperty<int>();
		[Exportable("ladder_buff_gacha_count")]
		public ReactiveProperty<int> ladder_buff_gacha_count = new ReactiveProperty<int>();
		[Exportable("lastweek_ladder_rank")]
		public ReactiveProperty<int> lastweek_ladder_rank = new ReactiveProperty<int>();
		[Exportable("lastweek_ladder_score")]
		public ReactiveProperty<int> lastweek_ladder_score = new ReactiveProperty<int>();
		[Exportable("item_needle")]
		public ReactiveProperty<int> item_needle = new ReactiveProperty<int>();
		[Exportable("item_shield")]
		public ReactiveProperty<int> item_shield = new ReactiveProperty<int>();
		[Exportable("item_healingpotion")]
		public ReactiveProperty<int> item_healingpotion = new ReactiveProperty<int>();
		[Exportable("item_scope")]
		public ReactiveProperty<int> item_scope = new ReactiveProperty<int>();
		[Exportable("item_spring")]
		public ReactiveProperty<int> item_spring = new ReactiveProperty<int>();
		[Exportable("item_timebomb")]
		public ReactiveProperty<int> item_timebomb = new ReactiveProperty<int>();
		[Exportable("item_plasmabomb")]
		public ReactiveProperty<int> item_plasmabomb = new ReactiveProperty<int>();
		[Exportable("item_bigbomb")]
		public ReactiveProperty<int> item_bigbomb = new ReactiveProperty<int>();
		[Exportable("ginseng_buff")]
		public ReactiveProperty<int> ginseng_buff = new ReactiveProperty<int>();
		[Exportable("revival_buff")]
		public ReactiveProperty<int> revival_buff = new ReactiveProperty<int>();
		[Exportable("powerpotion_buff")]
		public ReactiveProperty<int> powerpotion_buff = new ReactiveProperty<int>();
		[Exportable("ladderbonus_buff")]
		public ReactiveProperty<int> ladderbonus_buff = new ReactiveProperty<int>();
		[Exportable("winnersteak_buff")]
		public ReactiveProperty<int> winnersteak_buff = new ReactiveProperty<int>();
		[Exportable("luccibonus_buff")]
		public ReactiveProperty<int> luccibonus_buff = new ReactiveProperty<int>();
		[Exportable("supersave_buff")]
		public ReactiveProperty<int> supersave_buff = new ReactiveProperty<int>();
		/// <summary>
		/// character_puzzle is refreshed through ReactiveMapperTools.MapList when the message
		/// carries a list. When it carries none, the collection is cleared, so an absent list
		/// empties the model.
		/// </summary>
		[Exportable("character_puzzle")]
		public ReactiveCollection<int> character_puzzle = new ReactiveCollection<int>();
		[Exportable("active_gacha_id")]
		public int active_gacha_id;
		[Exportable("active_gacha_count")]
		public int active_gacha_count;
		/// <summary>
		/// These two flags are plain bools, while winning_streak_expire_tsSpecified below is a
		/// ReactiveProperty. Map only ever sets any of the three to true.
		/// </summary>
		[Exportable("playtime_reward_idSpecified")]
		public bool playtime_reward_idSpecified;
		[Exportable("playtime_reward_ts_utcSpecified")]
		public bool playtime_reward_ts_utcSpecified;
		[Exportable("winning_streak_expire_ts")]
		public ReactiveProperty<long> winning_streak_expire_ts = new ReactiveProperty<long>();
		[Exportable("winning_streak_expire_tsSpecified")]
		public ReactiveProperty<bool> winning_streak_expire_tsSpecified = new ReactiveProperty<bool>();
		[Exportable("playtime_reward_id")]
		public ReactiveProperty<int> playtime_reward_id = new ReactiveProperty<int>();
		[Exportable("playtime_reward_ts_utc")]
		public ReactiveProperty<long> playtime_reward_ts_utc = new ReactiveProperty<long>();
		/// <summary>
		/// Once current_character holds a ReactivePbCharacter, later Map calls keep that same
		/// object and map into it; see Map for when it is replaced or set to null.
		/// </summary>
		[Exportable("current_character")]
		public ReactiveProperty<ReactivePbCharacter> current_character = new ReactiveProperty<ReactivePbCharacter>();
		[Exportable("character")]
		public ReactiveCollection<ReactivePbCharacter> character = new ReactiveCollection<ReactivePbCharacter>();
		[Exportable("inven")]
		public ReactiveCollection<ReactivePbItem> inven = new ReactiveCollection<ReactivePbItem>();
		/// <summary>
		/// stages, hidden_stages, daily_mission, missions and daily_missioninfo hold the protocol
		/// types directly, with no reactive wrapper around them here.
		/// </summary>
		[Exportable("stages")]
		public PbStage stages;
		[Exportable("hidden_stages")]
		public PbHiddenStage hidden_stages;
		[Exportable("chapter_rewards")]
		public ReactiveCollection<ReactivePbUser_ChapterReward> chapter_rewards = new ReactiveCollection<ReactivePbUser_ChapterReward>();
		[Exportable("daily_mission")]
		public PbDailyMission daily_mission;
		[Exportable("missions")]
		public PbProgressMission missions;
		[Exportable("daily_missioninfo")]
		public PbDailyMissionInfo daily_missioninfo;
		[Exportable("buff_gacha_id")]
		public int buff_gacha_id;
		[Exportable("buff_gacha_count")]
		public int buff_gacha_count;
		/// <summary>
		/// Leaves every reactive member at its default (0, false, null or an empty collection) and
		/// the protocol objects null until Map is called.
		/// </summary>
		public ReactivePbUser()
		{
		}
		/// <summary>
		/// ctor that maps from given mappable data.
		/// </summary>
		/// <param name="mappable">data to map from.</param>
		public ReactivePbUser( PbUser mappable )
		{
			// mappable must not be null, since Map reads from it on its first line.
			Map( mappable );
		}
		/// <summary>
		/// Copies src into this model in a fixed order: first the scalars, then the optional values
		/// guarded by their Specified flags, then nested objects, lists and protocol objects.
		/// Setting a ReactiveProperty's Value notifies its subscribers at once, so an observer can
		/// run while Map is still going. Such an observer may see later fields still holding the
		/// previous message's values.
		/// </summary>
		public void Map( PbUser src )
		{
			this.uid = src.uid;
			this.id = src.id;
			this.nick_name = src.nick_name;
			// A UniRx ReactiveProperty notifies only when the new value differs from the current
			// one. For example, mapping level 12 onto a model already at level 12 raises nothing,
			// while 12 to 13 pushes 13 to subscribers.
			this.level.Value = src.level;
			this.exp.Value = src.exp;
			this.cash.Value = src.cash;
			this.lucci.Value = src.lucci;
			this.friend_coin.Value = src.friend_coin;
			this.vip_level.Value = src.vip_level;
			this.vip_exp.Value = src.vip_exp;
			this.clover.Value = src.clover;
			this.max_clover.Value = src.max_clover;
			this.last_clover_time.Value = src.last_clover_time;
			this.clover_recv_state.Value = src.clover_recv_state;
			this.current_tutorial_id = src.current_tutorial_id;
			this.inventory_capacity.Value = src.inventory_capacity;
			this.login_id = src.login_id;
			this.push_state = src.push_state;
			this.start_point_review = src.start_point_review;
			this.group_score = src.group_score;
			this.play_count.Value = src.play_count;
			this.ladder_count.Value = src.ladder_count;
			this.ladder_win.Value = src.ladder_win;
			this.ladder_lose.Value = src.ladder_lose;
			this.ladder_draw.Value = src.ladder_draw;
			this.ladder_out.Value = src.ladder_out;
			this.ladder_score.Value = src.ladder_score;
			this.ladder_rank_reward.Value = src.ladder_rank_reward;
			this.ladder_winnig_streaks.Value = src.ladder_winnig_streaks;
			this.ladder_league = src.ladder_league;
			this.ladder_highest_league = src.ladder_highest_league;
			this.pvp_kills.Value = src.pvp_kills;
			this.pvp_saves.Value = src.pvp_saves;
			this.pvp_deaths.Value = src.pvp_deaths;
			this.ladder_coin.Value = src.ladder_coin;
			this.ladder_active_gacha_id.Value = src.ladder_active_gacha_id;
			this.ladder_active_gacha_count.Value = src.ladder_active_gacha_count;
			this.ladder_buff_gacha_id.Value = src.ladder_buff_gacha_id;
			this.ladder_buff_gacha_count.Value = src.ladder_buff_gacha_count;
			this.lastweek_ladder_rank.Value = src.lastweek_ladder_rank;
			this.lastweek_ladder_score.Value = src.lastweek_ladder_score;
			this.item_needle.Value = src.item_needle;
			this.item_shield.Value = src.item_shield;
			this.item_healingpotion.Value = src.item_healingpotion;
			this.item_scope.Value = src.item_scope;
			this.item_spring.Value = src.item_spring;
			this.item_timebomb.Value = src.item_timebomb;
			this.item_plasmabomb.Value = src.item_plasmabomb;
			this.item_bigbomb.Value = src.item_bigbomb;
			this.ginseng_buff.Value = src.ginseng_buff;
			this.revival_buff.Value = src.revival_buff;
			this.powerpotion_buff.Value = src.powerpotion_buff;
			this.ladderbonus_buff.Value = src.ladderbonus_buff;
			this.winnersteak_buff.Value = src.winnersteak_buff;
			this.luccibonus_buff.Value = src.luccibonus_buff;
			this.supersave_buff.Value = src.supersave_buff;
			if ( src.character_puzzle != null ) ReactiveMapperTools.MapList( src.character_puzzle, this.character_puzzle );
			else this.character_puzzle.Clear();
			// active_gacha_id and active_gacha_count, like buff_gacha_id and buff_gacha_count at
			// the end, are plain ints, while the ladder gacha ids and counts above are reactive.
			this.active_gacha_id = src.active_gacha_id;
			this.active_gacha_count = src.active_gacha_count;
			// Optional fields: when the message's Specified flag is false, both the value and the
			// model's flag stay as they were, so a value from an earlier message survives. When
			// the flag is true, the value is written before the flag, so a subscriber to
			// winning_streak_expire_tsSpecified already reads the new timestamp.
			if( src.winning_streak_expire_tsSpecified )
			{
				this.winning_streak_expire_ts.Value = src.winning_streak_expire_ts;
				this.winning_streak_expire_tsSpecified.Value = true;
			}
			if( src.playtime_reward_idSpecified )
			{
				this.playtime_reward_id.Value = src.playtime_reward_id;
				this.playtime_reward_idSpecified = true;
			}
			if( src.playtime_reward_ts_utcSpecified )
			{
				this.playtime_reward_ts_utc.Value = src.playtime_reward_ts_utc;
				this.playtime_reward_ts_utcSpecified = true;
			}
			// A present current_character is mapped into the existing ReactivePbCharacter, so the
			// current_character property itself emits nothing and only that object's own members
			// change. A new object is created only when none exists yet. An absent character sets
			// the property to null, which subscribers see as a change.
			if( src.current_character != null )
			{
				if ( this.current_character.Value == null ) this.current_character.Value = new ReactivePbCharacter( src.current_character );
				else this.current_character.Value.Map( src.current_character );
			}
			else this.current_character.Value = null;
			// character, inven and chapter_rewards follow the same pattern as character_puzzle:
			// MapList with explicit source and target types when the list exists, otherwise Clear,
			// which raises the collection's reset notification.
			if ( src.character != null ) ReactiveMapperTools.MapList<PbCharacter, ReactivePbCharacter>( src.character, this.character );
			else this.character.Clear();
			if ( src.inven != null ) ReactiveMapperTools.MapList<PbItem, ReactivePbItem>( src.inven, this.inven );
			else this.inven.Clear();
			// These protocol objects are assigned just as they come from src, so a null in the
			// message becomes null here.
			this.stages = src.stages;
			this.hidden_stages = src.hidden_stages;
			if ( src.chapter_rewards != null ) ReactiveMapperTools.MapList<PbUser.ChapterReward, ReactivePbUser_ChapterReward>( src.chapter_rewards, this.chapter_rewards );
			else this.chapter_rewards.Clear();
			this.daily_mission = src.daily_mission;
			this.missions = src.missions;
			this.daily_missioninfo = src.daily_missioninfo;
			this.buff_gacha_id = src.buff_gacha_id;
			this.buff_gacha_count = src.buff_gacha_count;
		}
	}
}
