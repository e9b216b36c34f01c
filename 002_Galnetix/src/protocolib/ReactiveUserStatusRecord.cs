/*
 * Mirrors a UserStatusRecord as an observable model. Map assigns each declared field from the
 * same-named source member, writing some into plain fields and the rest into UniRx
 * ReactiveProperty instances. Subscribers attach to those property objects, which are created once
 * per instance, so refreshing means calling Map again on the same object. A ReactiveProperty
 * notifies only when its new value differs from the old one. Map writes in declaration order, so a
 * subscriber to an early property can see later properties that still hold their previous values.
 */
using MVP;
using protocolib;
using UniRx;
using System;

namespace protocolib {

    public class ReactiveUserStatusRecord : Model, IReactiveMapper<UserStatusRecord>
    {
        /// <summary>
        /// These identity strings are plain fields, so changing them raises no notification and
        /// views must reread them after Map.
        /// </summary>
        [Exportable("uid")]
        public string uid;

        [Exportable("id")]
        public string id;

        [Exportable("nick_name")]
        public string nick_name;

        /// <summary>
        /// Each ReactiveProperty starts at default(T), so before Map the value is 0, and a new
        /// subscriber receives that 0 immediately.
        /// </summary>
        [Exportable("level")]
        public ReactiveProperty<short> level = new ReactiveProperty<short>();

        [Exportable("exp")]
        public ReactiveProperty<long> exp = new ReactiveProperty<long>();

        /// <summary>
        /// cash is an int but lucci is a long, so lucci can go past int.MaxValue (2147483647)
        /// without wrapping.
        /// </summary>
        [Exportable("cash")]
        public ReactiveProperty<int> cash = new ReactiveProperty<int>();

        [Exportable("lucci")]
        public ReactiveProperty<long> lucci = new ReactiveProperty<long>();

        [Exportable("friend_coin")]
        public ReactiveProperty<int> friend_coin = new ReactiveProperty<int>();

        /// <summary>
        /// Map assigns this without a cast, so the source value is already a byte, in the range 0
        /// to 255.
        /// </summary>
        [Exportable("vip_level")]
        public ReactiveProperty<byte> vip_level = new ReactiveProperty<byte>();

        [Exportable("vip_exp")]
        public ReactiveProperty<int> vip_exp = new ReactiveProperty<int>();
        
        [Exportable("clover")]
        public ReactiveProperty<int> clover = new ReactiveProperty<int>();

        [Exportable("max_clover")]
        public ReactiveProperty<int> max_clover = new ReactiveProperty<int>();
        
        /// <summary>
        /// Before Map this holds default(DateTime), which equals DateTime.MinValue.
        /// </summary>
        [Exportable("last_clover_time")]
        public ReactiveProperty<DateTime> last_clover_time = new ReactiveProperty<DateTime>();

        [Exportable("clover_recv_state")]
        public ReactiveProperty<byte> clover_recv_state = new ReactiveProperty<byte>();

        /// <summary>
        /// This is a plain int, so changes made by Map cannot be observed and readers must poll it.
        /// </summary>
        [Exportable("current_tutorial_id")]
        public int current_tutorial_id;

        /// <summary>
        /// Map writes the five char_* properties one by one, so a char_id subscriber fires while
        /// char_slot, char_enhanced_level, char_level and char_exp still hold their old values.
        /// </summary>
        [Exportable("char_id")]
        public ReactiveProperty<int> char_id = new ReactiveProperty<int>();

        [Exportable("char_slot")]
        public ReactiveProperty<byte> char_slot = new ReactiveProperty<byte>();

        [Exportable("char_enhanced_level")]
        public ReactiveProperty<int> char_enhanced_level = new ReactiveProperty<int>();

        [Exportable("char_level")]
        public ReactiveProperty<int> char_level = new ReactiveProperty<int>();

        [Exportable("char_exp")]
        public ReactiveProperty<int> char_exp = new ReactiveProperty<int>();
        
        /// <summary>
        /// login_id, push_state, star_point_review, group_score and my_friends are plain fields,
        /// copied without notification.
        /// </summary>
        [Exportable("login_id")]
        public string login_id;

        [Exportable("push_state")]
        public byte push_state;

        [Exportable("star_point_review")]
        public byte star_point_review;

        [Exportable("group_score")]
        public int group_score;

        [Exportable("my_friends")]
        public string my_friends;

        [Exportable("last_play_date")]
        public ReactiveProperty<DateTime> last_play_date = new ReactiveProperty<DateTime>();

        /// <summary>
        /// play_count is a long, unlike the int ladder values below.
        /// </summary>
        [Exportable("play_count")]
        public ReactiveProperty<long> play_count = new ReactiveProperty<long>();

        /// <summary>
        /// Map writes ladder_count before ladder_win, so if the count goes from 10 to 11 and the
        /// wins from 6 to 7, a ladder_count subscriber that reads ladder_win still sees 6.
        /// </summary>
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

        [Exportable("ladder_rank")]
        public ReactiveProperty<int> ladder_rank = new ReactiveProperty<int>();
        
        [Exportable("ladder_no")]
        public ReactiveProperty<int> ladder_no = new ReactiveProperty<int>();
        
        [Exportable("ladder_reward_league")]
        public ReactiveProperty<byte> ladder_reward_league = new ReactiveProperty<byte>();

        [Exportable("ladder_current_league")]
        public ReactiveProperty<byte> ladder_current_league = new ReactiveProperty<byte>();
        
        /// <summary>
        /// ladder_coin is a long, unlike its int neighbours.
        /// </summary>
        [Exportable("ladder_coin")]
        public ReactiveProperty<long> ladder_coin = new ReactiveProperty<long>();

        /// <summary>
        /// The lastweek_* values are copied as received; nothing here derives them from the current
        /// ladder values.
        /// </summary>
        [Exportable("lastweek_ladder_rank")]
        public ReactiveProperty<int> lastweek_ladder_rank = new ReactiveProperty<int>();

        [Exportable("lastweek_ladder_score")]
        public ReactiveProperty<int> lastweek_ladder_score = new ReactiveProperty<int>();

        /// <summary>
        /// The item_* assignments in Map compile without casts, so the source members are no wider
        /// than short and each value tops out at 32767.
        /// </summary>
        [Exportable("item_needle")]
        public ReactiveProperty<short> item_needle = new ReactiveProperty<short>();

        [Exportable("item_shield")]
        public ReactiveProperty<short> item_shield= new ReactiveProperty<short>();

        [Exportable("item_healingpotion")]
        public ReactiveProperty<short> item_healingpotion = new ReactiveProperty<short>();

        [Exportable("item_scope")]
        public ReactiveProperty<short> item_scope = new ReactiveProperty<short>();

        [Exportable("item_spring")]
        public ReactiveProperty<short> item_spring= new ReactiveProperty<short>();

        [Exportable("item_timebomb")]
        public ReactiveProperty<short> item_timebomb= new ReactiveProperty<short>();

        [Exportable("item_plasmabomb")]
        public ReactiveProperty<short> item_plasmabomb = new ReactiveProperty<short>();

        [Exportable("item_bigbomb")]
        public ReactiveProperty<short> item_bigbomb = new ReactiveProperty<short>();

        /// <summary>
        /// The *_buff values are shorts, and each notifies on its own when Map changes it.
        /// </summary>
        [Exportable("ginseng_buff")]
        public ReactiveProperty<short> ginseng_buff = new ReactiveProperty<short>();

        [Exportable("revival_buff")]
        public ReactiveProperty<short> revival_buff= new ReactiveProperty<short>();

        [Exportable("powerpotion_buff")]
        public ReactiveProperty<short> powerpotion_buff = new ReactiveProperty<short>();

        [Exportable("ladderbonus_buff")]
        public ReactiveProperty<short> ladderbonus_buff = new ReactiveProperty<short>();

        [Exportable("winnersteak_buff")]
        public ReactiveProperty<short> winnersteak_buff = new ReactiveProperty<short>();

        [Exportable("luccibonus_buff")]
        public ReactiveProperty<short> luccibonus_buff= new ReactiveProperty<short>();

        [Exportable("supersave_buff")]
        public ReactiveProperty<short> supersave_buff = new ReactiveProperty<short>();

        /// <summary>
        /// These are eight numbered properties rather than an array, so code that needs an index
        /// must choose among the names; Map copies them in order from 1 to 8.
        /// </summary>
        [Exportable("character_puzzle_1")]
        public ReactiveProperty<short> character_puzzle_1 = new ReactiveProperty<short>();

        [Exportable("character_puzzle_2")]
        public ReactiveProperty<short> character_puzzle_2 = new ReactiveProperty<short>();

        [Exportable("character_puzzle_3")]
        public ReactiveProperty<short> character_puzzle_3 = new ReactiveProperty<short>();

        [Exportable("character_puzzle_4")]
        public ReactiveProperty<short> character_puzzle_4 = new ReactiveProperty<short>();

        [Exportable("character_puzzle_5")]
        public ReactiveProperty<short> character_puzzle_5 = new ReactiveProperty<short>();

        [Exportable("character_puzzle_6")]
        public ReactiveProperty<short> character_puzzle_6 = new ReactiveProperty<short>();

        [Exportable("character_puzzle_7")]
        public ReactiveProperty<short> character_puzzle_7 = new ReactiveProperty<short>();


        [Exportable("character_puzzle_8")]
        public ReactiveProperty<short> character_puzzle_8 = new ReactiveProperty<short>();

        /// <summary>
        /// Slot counts are bytes, in the range 0 to 255.
        /// </summary>
        [Exportable("parts_slotcount")]
        public ReactiveProperty<byte> parts_slotcount = new ReactiveProperty<byte>();

        [Exportable("inven_slotcount")]
        public ReactiveProperty<byte> inven_slotcount = new ReactiveProperty<byte>();

        /// <summary>
        /// Each gacha id and its count are separate properties, so an id subscriber fires before
        /// the matching count is updated.
        /// </summary>
        [Exportable("ladder_active_gacha_id")]
        public ReactiveProperty<int> ladder_active_gacha_id = new ReactiveProperty<int>();

        [Exportable("ladder_active_gacha_count")]
        public ReactiveProperty<int> ladder_active_gacha_count = new ReactiveProperty<int>();
        
        [Exportable("ladder_buff_gacha_id")]
        public ReactiveProperty<int> ladder_buff_gacha_id = new ReactiveProperty<int>();

        [Exportable("ladder_buff_gacha_count")]
        public ReactiveProperty<int> ladder_buff_gacha_count = new ReactiveProperty<int>();

        /// <summary>
        /// playtime_reward_id and playtime_reward_ts_utc are plain fields, so they change without
        /// notification when Map runs.
        /// </summary>
        [Exportable("playtime_reward_id")]
        public int playtime_reward_id;

        /// <summary>
        /// This is an unsigned 32-bit value stored as received; nothing here converts it to a
        /// DateTime.
        /// </summary>
        [Exportable("playtime_reward_ts_utc")]
        public uint playtime_reward_ts_utc;
        
        /// <summary>
        /// This is a plain int, separate from the reactive inven_slotcount byte; both are copied as
        /// given.
        /// </summary>
        [Exportable("inventory_capacity")]
        public int inventory_capacity;

        /// <summary>
        /// The pvp values are uint, so they cannot be negative.
        /// </summary>
        [Exportable("pvp_kills")]
        public ReactiveProperty<uint> pvp_kills = new ReactiveProperty<uint>();

        [Exportable("pvp_deaths")]
        public ReactiveProperty<uint> pvp_deaths= new ReactiveProperty<uint>();

        [Exportable("pvp_saves")]
        public ReactiveProperty<uint> pvp_saves = new ReactiveProperty<uint>();

        /// <summary>
        /// Int64 is the same type as long; the value is stored as received, with no conversion.
        /// </summary>
        [Exportable("winning_streak_expire_ts")]
        public ReactiveProperty<Int64> winning_streak_expire_ts = new ReactiveProperty<Int64>();

        [Exportable("ladder_winnig_streaks")]
        public ReactiveProperty<uint> ladder_winnig_streaks = new ReactiveProperty<uint>();

        /// <summary>
        /// Both constructors chain to base(), and field initializers run first, so every
        /// ReactiveProperty exists before Map runs.
        /// </summary>
        public ReactiveUserStatusRecord() : base() { }
        /// <summary>
        /// A null mappable throws NullReferenceException inside Map at its first read of src.
        /// </summary>
        public ReactiveUserStatusRecord(UserStatusRecord mappable) : base() { Map(mappable); }

        /// <summary>
        /// Overwrites every field from src; because ReactiveProperty skips equal values, calling
        /// Map with unchanged data triggers no subscriber.
        /// </summary>
        public void Map(UserStatusRecord src)
        {
            this.uid = src.uid;
            this.id = src.id;
            this.nick_name = src.nick_name;
            // Notifications run synchronously inside each setter, so subscribers execute partway
            // through Map.
            this.level.Value = src.level;
            this.exp.Value = src.exp;
            this.cash.Value = src.cash;
            this.lucci.Value = src.lucci;
            this.friend_coin.Value = src.friend_coin;
            this.vip_level.Value = src.vip_level;
            this.vip_exp.Value = src.vip_exp;
            this.clover.Value = src.clover;
            this.max_clover.Value = src.max_clover;
            // DateTime equality compares ticks only, so a new value that differs only in Kind
            // raises no notification.
            this.last_clover_time.Value = src.last_clover_time;
            this.clover_recv_state.Value = src.clover_recv_state;
            this.current_tutorial_id = src.current_tutorial_id;
            this.char_id.Value = src.char_id;
            this.char_slot.Value = src.char_slot;
            this.char_enhanced_level.Value = src.char_enhanced_level;
            this.char_level.Value = src.char_level;
            this.char_exp.Value = src.char_exp;
            this.login_id = src.login_id;
            this.push_state = src.push_state;
            this.star_point_review = src.star_point_review;
            this.group_score = src.group_score;
            this.my_friends = src.my_friends;
            this.last_play_date.Value = src.last_play_date;
            this.play_count.Value = src.play_count;
            this.ladder_count.Value = src.ladder_count;
            this.ladder_win.Value = src.ladder_win;
            this.ladder_lose.Value = src.ladder_lose;
            this.ladder_draw.Value = src.ladder_draw;
            this.ladder_out.Value = src.ladder_out;
            this.ladder_score.Value = src.ladder_score;
            this.ladder_rank_reward.Value = src.ladder_rank_reward;
            this.ladder_rank.Value = src.ladder_rank;
            this.ladder_no.Value = src.ladder_no;
            this.ladder_reward_league.Value = src.ladder_reward_league;
            this.ladder_current_league.Value = src.ladder_current_league;            
            this.ladder_coin.Value = src.ladder_coin;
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
            // A subscriber to character_puzzle_1 runs while puzzles 2 to 8 still hold their old
            // values.
            this.character_puzzle_1.Value = src.character_puzzle_1;
            this.character_puzzle_2.Value = src.character_puzzle_2;
            this.character_puzzle_3.Value = src.character_puzzle_3;
            this.character_puzzle_4.Value = src.character_puzzle_4;
            this.character_puzzle_5.Value = src.character_puzzle_5;
            this.character_puzzle_6.Value = src.character_puzzle_6;
            this.character_puzzle_7.Value = src.character_puzzle_7;
            this.character_puzzle_8.Value = src.character_puzzle_8;
            this.parts_slotcount.Value = src.parts_slotcount;
            this.inven_slotcount.Value = src.inven_slotcount;
            this.ladder_active_gacha_id.Value = src.ladder_active_gacha_id;
            this.ladder_active_gacha_count.Value = src.ladder_active_gacha_count;
            this.ladder_buff_gacha_id.Value = src.ladder_buff_gacha_id;
            this.ladder_buff_gacha_count.Value = src.ladder_buff_gacha_count;
            this.playtime_reward_id = src.playtime_reward_id;
            this.playtime_reward_ts_utc = src.playtime_reward_ts_utc;
            this.inventory_capacity = src.inventory_capacity;
            // The pvp values and ladder_winnig_streaks are written last, so they are the final
            // properties to notify in each Map.
            this.pvp_kills.Value = src.pvp_kills;
            this.pvp_deaths.Value = src.pvp_deaths;
            this.pvp_saves.Value = src.pvp_saves;
            this.winning_streak_expire_ts.Value = src.winning_streak_expire_ts;
            this.ladder_winnig_streaks.Value = src.ladder_winnig_streaks;
        }
    }
}
