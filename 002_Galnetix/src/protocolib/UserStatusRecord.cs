/*
 * A flat record of a player's account state. It covers currencies, clover counts, tutorial
 * progress and the active character. It also holds ladder and PvP statistics, per-item and
 * per-buff counts, puzzle pieces, slot counts, and gacha and reward progress. It has fields only,
 * with no methods or initializers, so every field starts at its type's default until it is set.
 */
using System;

using Galnetix;

namespace protocolib{
  public class UserStatusRecord {
    public string uid;
    public string id;
    public string nick_name;
    public short level;
    public long exp;
    public int cash;
    public long lucci;
    public int friend_coin;
    public byte vip_level;
    public int vip_exp;
    public int clover;
    public int max_clover;
    /// <summary>
    /// DateTime fields default to DateTime.MinValue until they are assigned.
    /// </summary>
    public DateTime last_clover_time;
    public byte clover_recv_state;
    public int current_tutorial_id;
    public int char_id;
    public byte char_slot;
    public int char_enhanced_level;
    public int char_level;
    public int char_exp;
    public string login_id;
    public byte push_state;
    public byte star_point_review;
    public int group_score;
    public string my_friends;
    public DateTime last_play_date;
    public long play_count;
    public int ladder_count;
    public int ladder_win;
    public int ladder_lose;
    public int ladder_draw;
    public int ladder_out;
    public int ladder_score;
    public int ladder_rank_reward;
    public int ladder_rank;
    public int ladder_no;
    /// <summary>
    /// League fields are bytes, so they hold values from 0 to 255.
    /// </summary>
    public byte ladder_reward_league;
    public byte ladder_current_league;
    public long ladder_coin;
    public int lastweek_ladder_rank;
    public int lastweek_ladder_score;
    /// <summary>
    /// Item and buff counts are shorts, so each one tops out at 32767.
    /// </summary>
    public short item_needle;
    public short item_shield;
    public short item_healingpotion;
    public short item_scope;
    public short item_spring;
    public short item_timebomb;
    public short item_plasmabomb;
    public short item_bigbomb;
    public short ginseng_buff;
    public short revival_buff;
    public short powerpotion_buff;
    public short ladderbonus_buff;
    public short winnersteak_buff;
    public short luccibonus_buff;
    public short supersave_buff;
    public short character_puzzle_1;
    public short character_puzzle_2;
    public short character_puzzle_3;
    public short character_puzzle_4;
    public short character_puzzle_5;
    public short character_puzzle_6;
    public short character_puzzle_7;
    public short character_puzzle_8;
    public byte parts_slotcount;
    public byte inven_slotcount;
    public int ladder_active_gacha_id;
    public int ladder_active_gacha_count;
    public int ladder_buff_gacha_id;
    public int ladder_buff_gacha_count;
    public int playtime_reward_id;
    /// <summary>
    /// Unlike the DateTime fields above, this time is held as a uint, and winning_streak_expire_ts
    /// is held as a long.
    /// </summary>
    public uint playtime_reward_ts_utc;
    public int inventory_capacity;
    public uint pvp_kills;
    public uint pvp_deaths;
    public uint pvp_saves;
    public long winning_streak_expire_ts;
    public uint ladder_winnig_streaks;
  }
}
