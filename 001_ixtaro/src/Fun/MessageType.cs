#pragma warning disable 1591, 0612, 3021
#region Designer generated code

namespace Fun {

  /// <summary>
  /// Because every member sets its value, reordering or inserting lines changes no code. A new
  /// member needs a number not already taken. Casting an int such as 10 or 83, which no member
  /// uses, still gives a MessageType value, so Enum.IsDefined is needed to check one.
  /// </summary>
  public enum MessageType {

      /// <summary>
      /// multicast, cs_ping and pbuf_maintenance sit at 8, 9 and 15, ahead of the cs_ match block.
      /// Codes 10–14 are unused.
      /// </summary>
      multicast            = 8,

      cs_ping              = 9,


      pbuf_maintenance     = 15,

      /// <summary>
      /// In the 16–49 cs_ block, 28 and 32 are unused. A cs_ member's number here does not predict
      /// its sc_ partner's. For example, cs_match_start is 24 but sc_match_start is 65, and
      /// cs_app_resume is 49 but sc_app_resume is 103.
      /// </summary>
      cs_create_match      = 16,

      cs_join_match        = 17,

      cs_quit_match        = 18,

      cs_toggle_match_slot = 19,

      cs_move_match_slot   = 20,

      cs_toggle_match_ready = 21,

      cs_toggle_match_shopping = 22,

      cs_match_buy_item    = 23,

      cs_match_start       = 24,

      cs_match_move        = 25,

      cs_match_use_item    = 26,

      cs_match_loading_complete = 27,

      cs_match_put_bubble  = 29,

      cs_match_push_block  = 30,

      cs_match_throw_bubble = 31,

      cs_match_invitation_cancel = 33,

      cs_dummy             = 34,

      cs_cancel_join_match = 35,

      cs_friend_list       = 36,

      cs_tutorial          = 37,

      cs_controller        = 38,

      cs_chat_join         = 39,

      cs_chat_leave        = 40,

      cs_chat_message      = 41,

      cs_tss_anti_data     = 42,

      cs_stay_in_match     = 43,

      cs_playtime_acquire_reward = 44,

      cs_match_available_modes = 45,

      cs_check_alive       = 46,

      cs_tutorial_log      = 47,

      cs_logout            = 48,

      cs_app_resume        = 49,


      /// <summary>
      /// The sc_ block runs from 64 to 103 with 83 unused. Several of its names, such as
      /// sc_match_explode_bubble and sc_drop_item, have no cs_ counterpart.
      /// </summary>
      sc_match_update      = 64,

      sc_match_start       = 65,

      sc_match_move        = 66,

      sc_match_put_bubble  = 67,

      sc_match_explode_bubble = 68,

      sc_match_use_item    = 69,

      sc_match_update_object = 70,

      sc_drop_item         = 71,

      sc_quit_match        = 72,

      sc_match_result      = 73,

      sc_match_loading_complete = 74,

      sc_match_push_block  = 75,

      sc_match_in_bubble   = 76,

      sc_match_dead        = 77,

      sc_match_escape_bubble = 78,

      sc_match_item_effect = 79,

      sc_match_push_bubble = 80,

      sc_match_throw_bubble = 81,

      sc_match_user_status_update = 82,

      sc_match_invitation  = 84,

      sc_match_invitation_cancel = 85,

      sc_match_airplane    = 86,

      sc_match_item_spawn  = 87,

      sc_match_balloon_fire = 88,

      sc_match_ping        = 89,

      sc_match_join_failure = 90,

      sc_match_start_failure = 91,

      sc_join_match        = 92,

      sc_friend_list       = 93,

      sc_tutorial          = 94,

      sc_controller        = 95,

      sc_chat_message      = 96,

      sc_tss_anti_data     = 97,

      sc_playtime_acquire_reward = 98,

      sc_notice            = 99,

      sc_match_available_modes = 100,

      sc_check_alive       = 101,

      sc_force_quit        = 102,

      sc_app_resume        = 103,


      /// <summary>
      /// From here to 161 the values are consecutive. Each one is exactly 64 below its same-suffix
      /// sc_ member. For example, cs_user_profile 129 + 64 = 193 for sc_user_profile, and
      /// cs_game_buy_revive 161 + 64 = 225. Adding a pair should keep that offset.
      /// </summary>
      cs_user_profile      = 129,

      cs_chapt_reward      = 130,

      cs_match_ranking     = 131,

      cs_mail_list         = 132,

      cs_mail_receive      = 133,

      cs_season_reward_show = 134,

      cs_season_reward     = 135,

      cs_login             = 136,

      cs_signup            = 137,

      cs_char_change       = 138,

      cs_char_levelup      = 139,

      cs_item_equip        = 140,

      cs_item_sell         = 141,

      cs_item_manufacture  = 142,

      cs_enhance_item_mileage = 143,

      cs_enhance_item      = 144,

      cs_day_mis_list      = 145,

      cs_day_mis_select    = 146,

      cs_day_mis_giveup    = 147,

      cs_day_mis_comp      = 148,

      cs_day_mis_refresh   = 149,

      cs_mis_list          = 150,

      cs_mis_point_reward  = 151,

      cs_mis_reward        = 152,

      cs_shop_buy          = 153,

      cs_gachashop_buy     = 154,

      cs_stall_shop_menu   = 155,

      cs_stall_shop_buy    = 156,

      cs_shop_buy_inven_size = 157,

      cs_game_start        = 158,

      cs_game_end          = 159,

      cs_game_item_use     = 160,

      cs_game_buy_revive   = 161,


      /// <summary>
      /// Mirrors the 129–161 block in the same order, so each member here is its cs_ partner plus
      /// 64.
      /// </summary>
      sc_user_profile      = 193,

      sc_chapt_reward      = 194,

      sc_match_ranking     = 195,

      sc_mail_list         = 196,

      sc_mail_receive      = 197,

      sc_season_reward_show = 198,

      sc_season_reward     = 199,

      sc_login             = 200,

      sc_signup            = 201,

      sc_char_change       = 202,

      sc_char_levelup      = 203,

      sc_item_equip        = 204,

      sc_item_sell         = 205,

      sc_item_manufacture  = 206,

      sc_enhance_item_mileage = 207,

      sc_enhance_item      = 208,

      sc_day_mis_list      = 209,

      sc_day_mis_select    = 210,

      sc_day_mis_giveup    = 211,

      sc_day_mis_comp      = 212,

      sc_day_mis_refresh   = 213,

      sc_mis_list          = 214,

      sc_mis_point_reward  = 215,

      sc_mis_reward        = 216,

      sc_shop_buy          = 217,

      sc_gachashop_buy     = 218,

      sc_stall_shop_menu   = 219,

      sc_stall_shop_buy    = 220,

      sc_shop_buy_inven_size = 221,

      sc_game_start        = 222,

      sc_game_end          = 223,

      sc_game_item_use     = 224,

      sc_game_buy_revive   = 225,


      /// <summary>
      /// sc_mail_notify, at 226, falls outside the +64 pairing because no cs_ member uses 162.
      /// </summary>
      sc_mail_notify       = 226,
  }

}

#endregion Designer generated code
