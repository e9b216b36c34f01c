/*
 * Maps each MessageType value to two things: the name string that Lookup returns and the .NET
 * class that GetType returns for that kind's body. Both methods are static switches over the same
 * list of enum members. The class has no fields and no shared state, so the two methods can be
 * called in any order and neither depends on the other. A value with no case gets string.Empty
 * from Lookup and null from GetType; neither method throws. Three kinds point at funapi library
 * classes, one of them the MaintenanceMessage contract shown below, and every other kind points at
 * a class in the ixtaro namespace.
 */
namespace Fun {
    /// <summary>
    /// Holds no data, only the two lookup methods. The two switches must be kept in step: each
    /// lists the same 141 members in the same order. If a member is added to only one switch, that
    /// switch still answers for it, while the other returns Empty or null as if the kind were
    /// unknown.
    /// </summary>
    public class MessageTable
    {
        /// <summary>
        /// Returns the name string for a kind by switching on the value. For every listed member
        /// the string is spelled exactly like the enum member, so MessageType.cs_login gives
        /// "cs_login". That is the same text Enum.ToString would produce; the difference is the
        /// default branch, where a value that matches no case gives string.Empty instead of its
        /// number. Each case returns at once with no fall-through, so the order of the cases
        /// changes no result.
        /// </summary>
        public static string Lookup(MessageType msg_type)
        {
            switch (msg_type)
            {
                // The first three kinds are transport-level messages. Their classes come from the
                // funapi namespaces, not from ixtaro; see GetType.
                case MessageType.multicast:
                    return "multicast";
                case MessageType.cs_ping:
                    return "cs_ping";
                // multicast and pbuf_maintenance are the only listed kinds whose names start with
                // neither cs_ nor sc_. The string still matches the enum member, not the name of
                // the class that GetType pairs with it.
                case MessageType.pbuf_maintenance:
                    return "pbuf_maintenance";
                // From here to the end, every case is one whose class is in the ixtaro namespace.
                // The list runs in four blocks: cs_ kinds from here, sc_ kinds from
                // sc_match_update, a second cs_ block from cs_user_profile, and a second sc_ block
                // from sc_user_profile.
                case MessageType.cs_create_match:
                    return "cs_create_match";
                case MessageType.cs_join_match:
                    return "cs_join_match";
                case MessageType.cs_quit_match:
                    return "cs_quit_match";
                case MessageType.cs_toggle_match_slot:
                    return "cs_toggle_match_slot";
                case MessageType.cs_move_match_slot:
                    return "cs_move_match_slot";
                case MessageType.cs_toggle_match_ready:
                    return "cs_toggle_match_ready";
                case MessageType.cs_toggle_match_shopping:
                    return "cs_toggle_match_shopping";
                case MessageType.cs_match_buy_item:
                    return "cs_match_buy_item";
                case MessageType.cs_match_start:
                    return "cs_match_start";
                case MessageType.cs_match_move:
                    return "cs_match_move";
                case MessageType.cs_match_use_item:
                    return "cs_match_use_item";
                case MessageType.cs_match_loading_complete:
                    return "cs_match_loading_complete";
                case MessageType.cs_match_put_bubble:
                    return "cs_match_put_bubble";
                case MessageType.cs_match_push_block:
                    return "cs_match_push_block";
                case MessageType.cs_match_throw_bubble:
                    return "cs_match_throw_bubble";
                // cs_match_invitation_cancel has a matching sc_match_invitation_cancel further
                // down, but this block has no cs_match_invitation; sc_match_invitation appears
                // only in the sc_ block.
                case MessageType.cs_match_invitation_cancel:
                    return "cs_match_invitation_cancel";
                case MessageType.cs_dummy:
                    return "cs_dummy";
                case MessageType.cs_cancel_join_match:
                    return "cs_cancel_join_match";
                case MessageType.cs_friend_list:
                    return "cs_friend_list";
                case MessageType.cs_tutorial:
                    return "cs_tutorial";
                case MessageType.cs_controller:
                    return "cs_controller";
                // cs_chat_join and cs_chat_leave have no sc_ counterpart anywhere in this table,
                // while cs_chat_message has sc_chat_message. A suffix under one prefix does not
                // mean the other prefix has it too.
                case MessageType.cs_chat_join:
                    return "cs_chat_join";
                case MessageType.cs_chat_leave:
                    return "cs_chat_leave";
                case MessageType.cs_chat_message:
                    return "cs_chat_message";
                case MessageType.cs_tss_anti_data:
                    return "cs_tss_anti_data";
                case MessageType.cs_stay_in_match:
                    return "cs_stay_in_match";
                case MessageType.cs_playtime_acquire_reward:
                    return "cs_playtime_acquire_reward";
                case MessageType.cs_match_available_modes:
                    return "cs_match_available_modes";
                case MessageType.cs_check_alive:
                    return "cs_check_alive";
                case MessageType.cs_tutorial_log:
                    return "cs_tutorial_log";
                case MessageType.cs_logout:
                    return "cs_logout";
                // The string keeps the short "app" form, while GetType maps this kind to
                // ixtaro.CSApplicationResume. A class name therefore cannot be built from these
                // strings by text; each pair has to be read from both switches.
                case MessageType.cs_app_resume:
                    return "cs_app_resume";
                // First sc_ block. Many of its suffixes repeat those of the first cs_ block, such
                // as cs_match_move and sc_match_move. Others appear only here, such as
                // sc_match_update, sc_match_explode_bubble, sc_drop_item and sc_notice.
                case MessageType.sc_match_update:
                    return "sc_match_update";
                case MessageType.sc_match_start:
                    return "sc_match_start";
                case MessageType.sc_match_move:
                    return "sc_match_move";
                case MessageType.sc_match_put_bubble:
                    return "sc_match_put_bubble";
                case MessageType.sc_match_explode_bubble:
                    return "sc_match_explode_bubble";
                case MessageType.sc_match_use_item:
                    return "sc_match_use_item";
                case MessageType.sc_match_update_object:
                    return "sc_match_update_object";
                case MessageType.sc_drop_item:
                    return "sc_drop_item";
                case MessageType.sc_quit_match:
                    return "sc_quit_match";
                case MessageType.sc_match_result:
                    return "sc_match_result";
                case MessageType.sc_match_loading_complete:
                    return "sc_match_loading_complete";
                case MessageType.sc_match_push_block:
                    return "sc_match_push_block";
                case MessageType.sc_match_in_bubble:
                    return "sc_match_in_bubble";
                case MessageType.sc_match_dead:
                    return "sc_match_dead";
                case MessageType.sc_match_escape_bubble:
                    return "sc_match_escape_bubble";
                case MessageType.sc_match_item_effect:
                    return "sc_match_item_effect";
                case MessageType.sc_match_push_bubble:
                    return "sc_match_push_bubble";
                case MessageType.sc_match_throw_bubble:
                    return "sc_match_throw_bubble";
                case MessageType.sc_match_user_status_update:
                    return "sc_match_user_status_update";
                case MessageType.sc_match_invitation:
                    return "sc_match_invitation";
                case MessageType.sc_match_invitation_cancel:
                    return "sc_match_invitation_cancel";
                case MessageType.sc_match_airplane:
                    return "sc_match_airplane";
                case MessageType.sc_match_item_spawn:
                    return "sc_match_item_spawn";
                case MessageType.sc_match_balloon_fire:
                    return "sc_match_balloon_fire";
                // sc_match_ping is distinct from cs_ping. It uses a ixtaro class, not the
                // funapi ping message.
                case MessageType.sc_match_ping:
                    return "sc_match_ping";
                // sc_match_join_failure and sc_match_start_failure are separate kinds with their
                // own classes in GetType. They are not variants of sc_join_match or
                // sc_match_start.
                case MessageType.sc_match_join_failure:
                    return "sc_match_join_failure";
                case MessageType.sc_match_start_failure:
                    return "sc_match_start_failure";
                case MessageType.sc_join_match:
                    return "sc_join_match";
                case MessageType.sc_friend_list:
                    return "sc_friend_list";
                case MessageType.sc_tutorial:
                    return "sc_tutorial";
                case MessageType.sc_controller:
                    return "sc_controller";
                case MessageType.sc_chat_message:
                    return "sc_chat_message";
                case MessageType.sc_tss_anti_data:
                    return "sc_tss_anti_data";
                case MessageType.sc_playtime_acquire_reward:
                    return "sc_playtime_acquire_reward";
                case MessageType.sc_notice:
                    return "sc_notice";
                case MessageType.sc_match_available_modes:
                    return "sc_match_available_modes";
                case MessageType.sc_check_alive:
                    return "sc_check_alive";
                case MessageType.sc_force_quit:
                    return "sc_force_quit";
                case MessageType.sc_app_resume:
                    return "sc_app_resume";
                // Second cs_ block, 33 kinds. The sc_ block that starts at sc_user_profile repeats
                // these suffixes one for one in the same order. After them it adds sc_mail_notify.
                case MessageType.cs_user_profile:
                    return "cs_user_profile";
                case MessageType.cs_chapt_reward:
                    return "cs_chapt_reward";
                // cs_match_ranking sits in this second block, not beside the other cs_match_ kinds
                // in the first one. Looking only near the cs_match_ cases above will miss it.
                case MessageType.cs_match_ranking:
                    return "cs_match_ranking";
                case MessageType.cs_mail_list:
                    return "cs_mail_list";
                case MessageType.cs_mail_receive:
                    return "cs_mail_receive";
                case MessageType.cs_season_reward_show:
                    return "cs_season_reward_show";
                case MessageType.cs_season_reward:
                    return "cs_season_reward";
                case MessageType.cs_login:
                    return "cs_login";
                case MessageType.cs_signup:
                    return "cs_signup";
                case MessageType.cs_char_change:
                    return "cs_char_change";
                case MessageType.cs_char_levelup:
                    return "cs_char_levelup";
                case MessageType.cs_item_equip:
                    return "cs_item_equip";
                case MessageType.cs_item_sell:
                    return "cs_item_sell";
                case MessageType.cs_item_manufacture:
                    return "cs_item_manufacture";
                case MessageType.cs_enhance_item_mileage:
                    return "cs_enhance_item_mileage";
                case MessageType.cs_enhance_item:
                    return "cs_enhance_item";
                // The five day_mis kinds keep their short form here. In GetType they map to longer
                // class names, for example cs_day_mis_comp maps to ixtaro.CSDailyMissionComplete.
                case MessageType.cs_day_mis_list:
                    return "cs_day_mis_list";
                case MessageType.cs_day_mis_select:
                    return "cs_day_mis_select";
                case MessageType.cs_day_mis_giveup:
                    return "cs_day_mis_giveup";
                case MessageType.cs_day_mis_comp:
                    return "cs_day_mis_comp";
                case MessageType.cs_day_mis_refresh:
                    return "cs_day_mis_refresh";
                case MessageType.cs_mis_list:
                    return "cs_mis_list";
                case MessageType.cs_mis_point_reward:
                    return "cs_mis_point_reward";
                case MessageType.cs_mis_reward:
                    return "cs_mis_reward";
                case MessageType.cs_shop_buy:
                    return "cs_shop_buy";
                case MessageType.cs_gachashop_buy:
                    return "cs_gachashop_buy";
                case MessageType.cs_stall_shop_menu:
                    return "cs_stall_shop_menu";
                case MessageType.cs_stall_shop_buy:
                    return "cs_stall_shop_buy";
                case MessageType.cs_shop_buy_inven_size:
                    return "cs_shop_buy_inven_size";
                case MessageType.cs_game_start:
                    return "cs_game_start";
                case MessageType.cs_game_end:
                    return "cs_game_end";
                case MessageType.cs_game_item_use:
                    return "cs_game_item_use";
                case MessageType.cs_game_buy_revive:
                    return "cs_game_buy_revive";
                // Second sc_ block. It repeats the suffixes of the cs_ block above in the same
                // order, from user_profile through game_buy_revive, so each pair sits 33 cases
                // apart.
                case MessageType.sc_user_profile:
                    return "sc_user_profile";
                case MessageType.sc_chapt_reward:
                    return "sc_chapt_reward";
                case MessageType.sc_match_ranking:
                    return "sc_match_ranking";
                case MessageType.sc_mail_list:
                    return "sc_mail_list";
                case MessageType.sc_mail_receive:
                    return "sc_mail_receive";
                case MessageType.sc_season_reward_show:
                    return "sc_season_reward_show";
                case MessageType.sc_season_reward:
                    return "sc_season_reward";
                case MessageType.sc_login:
                    return "sc_login";
                case MessageType.sc_signup:
                    return "sc_signup";
                case MessageType.sc_char_change:
                    return "sc_char_change";
                case MessageType.sc_char_levelup:
                    return "sc_char_levelup";
                case MessageType.sc_item_equip:
                    return "sc_item_equip";
                case MessageType.sc_item_sell:
                    return "sc_item_sell";
                case MessageType.sc_item_manufacture:
                    return "sc_item_manufacture";
                case MessageType.sc_enhance_item_mileage:
                    return "sc_enhance_item_mileage";
                case MessageType.sc_enhance_item:
                    return "sc_enhance_item";
                case MessageType.sc_day_mis_list:
                    return "sc_day_mis_list";
                case MessageType.sc_day_mis_select:
                    return "sc_day_mis_select";
                case MessageType.sc_day_mis_giveup:
                    return "sc_day_mis_giveup";
                case MessageType.sc_day_mis_comp:
                    return "sc_day_mis_comp";
                case MessageType.sc_day_mis_refresh:
                    return "sc_day_mis_refresh";
                case MessageType.sc_mis_list:
                    return "sc_mis_list";
                case MessageType.sc_mis_point_reward:
                    return "sc_mis_point_reward";
                case MessageType.sc_mis_reward:
                    return "sc_mis_reward";
                case MessageType.sc_shop_buy:
                    return "sc_shop_buy";
                case MessageType.sc_gachashop_buy:
                    return "sc_gachashop_buy";
                case MessageType.sc_stall_shop_menu:
                    return "sc_stall_shop_menu";
                case MessageType.sc_stall_shop_buy:
                    return "sc_stall_shop_buy";
                case MessageType.sc_shop_buy_inven_size:
                    return "sc_shop_buy_inven_size";
                case MessageType.sc_game_start:
                    return "sc_game_start";
                case MessageType.sc_game_end:
                    return "sc_game_end";
                case MessageType.sc_game_item_use:
                    return "sc_game_item_use";
                case MessageType.sc_game_buy_revive:
                    return "sc_game_buy_revive";
                // sc_mail_notify is the only kind in the second sc_ block with no cs_ counterpart.
                // It is also the last case, so a new member added here must also be added before
                // the default branch in GetType.
                case MessageType.sc_mail_notify:
                    return "sc_mail_notify";
                // Reached by any value with no case above, such as an integer cast to MessageType
                // that matches no member, or a member missing from this switch. It returns
                // string.Empty rather than throwing, so a caller has to compare against Empty to
                // detect an unknown kind.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the class whose instances carry the body of the given kind. The result comes
        /// from the switch below, for example MessageType.cs_mail_receive gives
        /// typeof(ixtaro.CSMailReceive). The method is static and takes a parameter, so it is a
        /// separate overload and leaves the inherited parameterless object.GetType() unchanged. A
        /// call inside this class with no argument still reaches object.GetType().
        /// </summary>
        public static System.Type GetType(MessageType msg_type)
        {
            switch (msg_type)
            {
                // The first three kinds use library message types from the funapi namespaces.
                // Every other kind uses a ixtaro class.
                case MessageType.multicast:
                    return typeof(funapi.service.multicast_message.FunMulticastMessage);
                case MessageType.cs_ping:
                    return typeof(funapi.network.ping_message.FunPingMessage);
                case MessageType.pbuf_maintenance:
                    // MaintenanceMessage is the protobuf-net contract shown below, with optional
                    // date_start, date_end and messages strings. Lookup names this kind
                    // "pbuf_maintenance", a name that shares no text with the class.
                    return typeof(funapi.management.maintenance_message.MaintenanceMessage);
                case MessageType.cs_create_match:
                    // Each typeof here is resolved when the code is compiled, not looked up by
                    // name at run time. Renaming or removing one of these classes makes the build
                    // fail instead of making this method return null.
                    return typeof(ixtaro.CSCreateMatch);
                case MessageType.cs_join_match:
                    return typeof(ixtaro.CSJoinMatch);
                case MessageType.cs_quit_match:
                    return typeof(ixtaro.CSQuitMatch);
                case MessageType.cs_toggle_match_slot:
                    return typeof(ixtaro.CSToggleMatchSlot);
                case MessageType.cs_move_match_slot:
                    return typeof(ixtaro.CSMoveMatchSlot);
                case MessageType.cs_toggle_match_ready:
                    return typeof(ixtaro.CSToggleMatchReady);
                case MessageType.cs_toggle_match_shopping:
                    return typeof(ixtaro.CSToggleMatchShopping);
                case MessageType.cs_match_buy_item:
                    return typeof(ixtaro.CSMatchBuyItem);
                case MessageType.cs_match_start:
                    return typeof(ixtaro.CSMatchStart);
                case MessageType.cs_match_move:
                    return typeof(ixtaro.CSMatchMove);
                case MessageType.cs_match_use_item:
                    return typeof(ixtaro.CSMatchUseItem);
                case MessageType.cs_match_loading_complete:
                    return typeof(ixtaro.CSMatchLoadingComplete);
                case MessageType.cs_match_put_bubble:
                    return typeof(ixtaro.CSMatchPutBubble);
                case MessageType.cs_match_push_block:
                    return typeof(ixtaro.CSMatchPushBlock);
                case MessageType.cs_match_throw_bubble:
                    return typeof(ixtaro.CSMatchThrowBubble);
                case MessageType.cs_match_invitation_cancel:
                    return typeof(ixtaro.CSMatchInvitationCancel);
                case MessageType.cs_dummy:
                    return typeof(ixtaro.CSDummy);
                case MessageType.cs_cancel_join_match:
                    return typeof(ixtaro.CSCancelJoinMatch);
                case MessageType.cs_friend_list:
                    return typeof(ixtaro.CSFriendList);
                case MessageType.cs_tutorial:
                    return typeof(ixtaro.CSTutorial);
                case MessageType.cs_controller:
                    return typeof(ixtaro.CSController);
                case MessageType.cs_chat_join:
                    return typeof(ixtaro.CSChatJoin);
                case MessageType.cs_chat_leave:
                    return typeof(ixtaro.CSChatLeave);
                case MessageType.cs_chat_message:
                    return typeof(ixtaro.CSChatMessage);
                case MessageType.cs_tss_anti_data:
                    return typeof(ixtaro.CSTssAntiData);
                case MessageType.cs_stay_in_match:
                    return typeof(ixtaro.CSStayInMatch);
                case MessageType.cs_playtime_acquire_reward:
                    return typeof(ixtaro.CSPlaytimeAcquireReward);
                case MessageType.cs_match_available_modes:
                    return typeof(ixtaro.CSMatchAvailableModes);
                case MessageType.cs_check_alive:
                    return typeof(ixtaro.CSCheckAlive);
                case MessageType.cs_tutorial_log:
                    return typeof(ixtaro.CSTutorialLog);
                case MessageType.cs_logout:
                    return typeof(ixtaro.CSLogout);
                case MessageType.cs_app_resume:
                    // Both cs_app_resume and sc_app_resume map to classes spelled with
                    // "Application" in full, while their Lookup strings keep "app".
                    return typeof(ixtaro.CSApplicationResume);
                case MessageType.sc_match_update:
                    return typeof(ixtaro.SCMatchUpdate);
                case MessageType.sc_match_start:
                    return typeof(ixtaro.SCMatchStart);
                case MessageType.sc_match_move:
                    return typeof(ixtaro.SCMatchMove);
                case MessageType.sc_match_put_bubble:
                    return typeof(ixtaro.SCMatchPutBubble);
                case MessageType.sc_match_explode_bubble:
                    return typeof(ixtaro.SCMatchExplodeBubble);
                case MessageType.sc_match_use_item:
                    return typeof(ixtaro.SCMatchUseItem);
                case MessageType.sc_match_update_object:
                    return typeof(ixtaro.SCMatchUpdateObject);
                case MessageType.sc_drop_item:
                    return typeof(ixtaro.SCDropItem);
                case MessageType.sc_quit_match:
                    return typeof(ixtaro.SCQuitMatch);
                case MessageType.sc_match_result:
                    return typeof(ixtaro.SCMatchResult);
                case MessageType.sc_match_loading_complete:
                    return typeof(ixtaro.SCMatchLoadingComplete);
                case MessageType.sc_match_push_block:
                    return typeof(ixtaro.SCMatchPushBlock);
                case MessageType.sc_match_in_bubble:
                    return typeof(ixtaro.SCMatchInBubble);
                case MessageType.sc_match_dead:
                    return typeof(ixtaro.SCMatchDead);
                case MessageType.sc_match_escape_bubble:
                    return typeof(ixtaro.SCMatchEscapeBubble);
                case MessageType.sc_match_item_effect:
                    return typeof(ixtaro.SCMatchItemEffect);
                case MessageType.sc_match_push_bubble:
                    return typeof(ixtaro.SCMatchPushBubble);
                case MessageType.sc_match_throw_bubble:
                    return typeof(ixtaro.SCMatchThrowBubble);
                case MessageType.sc_match_user_status_update:
                    return typeof(ixtaro.SCMatchUserStatusUpdate);
                case MessageType.sc_match_invitation:
                    return typeof(ixtaro.SCMatchInvitation);
                case MessageType.sc_match_invitation_cancel:
                    return typeof(ixtaro.SCMatchInvitationCancel);
                case MessageType.sc_match_airplane:
                    return typeof(ixtaro.SCMatchAirplane);
                case MessageType.sc_match_item_spawn:
                    return typeof(ixtaro.SCMatchItemSpawn);
                case MessageType.sc_match_balloon_fire:
                    return typeof(ixtaro.SCMatchBalloonFire);
                case MessageType.sc_match_ping:
                    // This sc_ ping kind resolves to an ixtaro class. The cs_ping case near the
                    // top resolves to the funapi FunPingMessage, so the two kinds take different
                    // body types.
                    return typeof(ixtaro.SCMatchPing);
                case MessageType.sc_match_join_failure:
                    return typeof(ixtaro.SCMatchJoinFailure);
                case MessageType.sc_match_start_failure:
                    return typeof(ixtaro.SCMatchStartFailure);
                case MessageType.sc_join_match:
                    return typeof(ixtaro.SCJoinMatch);
                case MessageType.sc_friend_list:
                    return typeof(ixtaro.SCFriendList);
                case MessageType.sc_tutorial:
                    return typeof(ixtaro.SCTutorial);
                case MessageType.sc_controller:
                    return typeof(ixtaro.SCController);
                case MessageType.sc_chat_message:
                    return typeof(ixtaro.SCChatMessage);
                case MessageType.sc_tss_anti_data:
                    return typeof(ixtaro.SCTssAntiData);
                case MessageType.sc_playtime_acquire_reward:
                    return typeof(ixtaro.SCPlaytimeAcquireReward);
                case MessageType.sc_notice:
                    return typeof(ixtaro.SCNotice);
                case MessageType.sc_match_available_modes:
                    return typeof(ixtaro.SCMatchAvailableModes);
                case MessageType.sc_check_alive:
                    return typeof(ixtaro.SCCheckAlive);
                case MessageType.sc_force_quit:
                    return typeof(ixtaro.SCForceQuit);
                case MessageType.sc_app_resume:
                    return typeof(ixtaro.SCApplicationResume);
                case MessageType.cs_user_profile:
                    // Second cs_ block, in the same order as the matching block in Lookup.
                    return typeof(ixtaro.CSUserProfile);
                case MessageType.cs_chapt_reward:
                    // The Lookup string keeps "chapt", but the class spells out ChapterReward.
                    // This is one of the cases where class and string differ by more than letter
                    // case.
                    return typeof(ixtaro.CSChapterReward);
                case MessageType.cs_match_ranking:
                    return typeof(ixtaro.CSMatchRanking);
                case MessageType.cs_mail_list:
                    return typeof(ixtaro.CSMailList);
                case MessageType.cs_mail_receive:
                    return typeof(ixtaro.CSMailReceive);
                case MessageType.cs_season_reward_show:
                    return typeof(ixtaro.CSSeasonRewardShow);
                case MessageType.cs_season_reward:
                    return typeof(ixtaro.CSSeasonReward);
                case MessageType.cs_login:
                    return typeof(ixtaro.CSLogin);
                case MessageType.cs_signup:
                    return typeof(ixtaro.CSSignup);
                case MessageType.cs_char_change:
                    return typeof(ixtaro.CSCharChange);
                case MessageType.cs_char_levelup:
                    return typeof(ixtaro.CSCharLevelup);
                case MessageType.cs_item_equip:
                    return typeof(ixtaro.CSItemEquip);
                case MessageType.cs_item_sell:
                    return typeof(ixtaro.CSItemSell);
                case MessageType.cs_item_manufacture:
                    return typeof(ixtaro.CSItemManufacture);
                case MessageType.cs_enhance_item_mileage:
                    return typeof(ixtaro.CSEnhanceItemMileage);
                case MessageType.cs_enhance_item:
                    return typeof(ixtaro.CSEnhanceItem);
                case MessageType.cs_day_mis_list:
                    // The five day_mis kinds map to CSDailyMission classes: list, select and
                    // refresh keep their words, giveup becomes Giveup and comp becomes Complete.
                    // The sc_ side follows the same pattern with SCDailyMission classes.
                    return typeof(ixtaro.CSDailyMissionList);
                case MessageType.cs_day_mis_select:
                    return typeof(ixtaro.CSDailyMissionSelect);
                case MessageType.cs_day_mis_giveup:
                    return typeof(ixtaro.CSDailyMissionGiveup);
                case MessageType.cs_day_mis_comp:
                    return typeof(ixtaro.CSDailyMissionComplete);
                case MessageType.cs_day_mis_refresh:
                    return typeof(ixtaro.CSDailyMissionRefresh);
                case MessageType.cs_mis_list:
                    return typeof(ixtaro.CSMissionList);
                case MessageType.cs_mis_point_reward:
                    return typeof(ixtaro.CSMissionPointReward);
                case MessageType.cs_mis_reward:
                    // cs_mis_reward maps to a class whose name adds "Progress",
                    // CSProgressMissionReward. Next to it, cs_mis_point_reward maps to
                    // CSMissionPointReward without that word. The same holds for sc_mis_reward
                    // below.
                    return typeof(ixtaro.CSProgressMissionReward);
                case MessageType.cs_shop_buy:
                    return typeof(ixtaro.CSShopBuy);
                case MessageType.cs_gachashop_buy:
                    return typeof(ixtaro.CSGachaShopBuy);
                case MessageType.cs_stall_shop_menu:
                    return typeof(ixtaro.CSStallShopMenu);
                case MessageType.cs_stall_shop_buy:
                    return typeof(ixtaro.CSStallShopBuy);
                case MessageType.cs_shop_buy_inven_size:
                    return typeof(ixtaro.CSShopBuyInvenSize);
                case MessageType.cs_game_start:
                    return typeof(ixtaro.CSGameStart);
                case MessageType.cs_game_end:
                    return typeof(ixtaro.CSGameEnd);
                case MessageType.cs_game_item_use:
                    return typeof(ixtaro.CSGameItemUse);
                case MessageType.cs_game_buy_revive:
                    return typeof(ixtaro.CSGameBuyRevive);
                case MessageType.sc_user_profile:
                    return typeof(ixtaro.SCUserProfile);
                case MessageType.sc_chapt_reward:
                    return typeof(ixtaro.SCChapterReward);
                case MessageType.sc_match_ranking:
                    return typeof(ixtaro.SCMatchRanking);
                case MessageType.sc_mail_list:
                    return typeof(ixtaro.SCMailList);
                case MessageType.sc_mail_receive:
                    return typeof(ixtaro.SCMailReceive);
                case MessageType.sc_season_reward_show:
                    return typeof(ixtaro.SCSeasonRewardShow);
                case MessageType.sc_season_reward:
                    return typeof(ixtaro.SCSeasonReward);
                case MessageType.sc_login:
                    return typeof(ixtaro.SCLogin);
                case MessageType.sc_signup:
                    return typeof(ixtaro.SCSignup);
                case MessageType.sc_char_change:
                    return typeof(ixtaro.SCCharChange);
                case MessageType.sc_char_levelup:
                    return typeof(ixtaro.SCCharLevelup);
                case MessageType.sc_item_equip:
                    return typeof(ixtaro.SCItemEquip);
                case MessageType.sc_item_sell:
                    return typeof(ixtaro.SCItemSell);
                case MessageType.sc_item_manufacture:
                    return typeof(ixtaro.SCItemManufacture);
                case MessageType.sc_enhance_item_mileage:
                    return typeof(ixtaro.SCEnhanceItemMileage);
                case MessageType.sc_enhance_item:
                    return typeof(ixtaro.SCEnhanceItem);
                case MessageType.sc_day_mis_list:
                    return typeof(ixtaro.SCDailyMissionList);
                case MessageType.sc_day_mis_select:
                    return typeof(ixtaro.SCDailyMissionSelect);
                case MessageType.sc_day_mis_giveup:
                    return typeof(ixtaro.SCDailyMissionGiveup);
                case MessageType.sc_day_mis_comp:
                    return typeof(ixtaro.SCDailyMissionComplete);
                case MessageType.sc_day_mis_refresh:
                    return typeof(ixtaro.SCDailyMissionRefresh);
                case MessageType.sc_mis_list:
                    return typeof(ixtaro.SCMissionList);
                case MessageType.sc_mis_point_reward:
                    return typeof(ixtaro.SCMissionPointReward);
                case MessageType.sc_mis_reward:
                    return typeof(ixtaro.SCProgressMissionReward);
                case MessageType.sc_shop_buy:
                    return typeof(ixtaro.SCShopBuy);
                case MessageType.sc_gachashop_buy:
                    return typeof(ixtaro.SCGachaShopBuy);
                case MessageType.sc_stall_shop_menu:
                    return typeof(ixtaro.SCStallShopMenu);
                case MessageType.sc_stall_shop_buy:
                    return typeof(ixtaro.SCStallShopBuy);
                case MessageType.sc_shop_buy_inven_size:
                    return typeof(ixtaro.SCShopBuyInvenSize);
                case MessageType.sc_game_start:
                    return typeof(ixtaro.SCGameStart);
                case MessageType.sc_game_end:
                    return typeof(ixtaro.SCGameEnd);
                case MessageType.sc_game_item_use:
                    return typeof(ixtaro.SCGameItemUse);
                case MessageType.sc_game_buy_revive:
                    return typeof(ixtaro.SCGameBuyRevive);
                case MessageType.sc_mail_notify:
                    // The Lookup string says "notify", but the class is SCMailNotification.
                    return typeof(ixtaro.SCMailNotification);
                default:
                    // Reached by any value with no case above. It returns null, so a caller that
                    // uses the result, for example by calling a method on it, gets a
                    // NullReferenceException unless it checks first.
                    return null;
            }
        }
    }
}
