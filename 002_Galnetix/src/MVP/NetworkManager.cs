/*
 * Sends game-server requests and copies the server's replies into the shared ModelManager reactive
 * state. Each public method pairs a request type with its expected reply and hands both, along
 * with itself, the success handler, the error handler and the withRetryOnFailure flag, to
 * SimpleTcpExpectPacketBnb (TCP message-type pairs) or SimpleHTTPRequest (a PacketType). Every
 * success handler first updates models such as UserStatusRecord, CharacterStatusRecords,
 * StageProceedRecords and the friend lists, then calls the caller's callback, so subscribers see
 * the new values before the callback runs. Every request is sent with isMustBeLoggedIn set to
 * true. EndGame depends on an order of steps: it computes deltas from the old model values before
 * overwriting them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System.Diagnostics;
using UnityEngine.UI;
using System.Net.Sockets;
using ProtoBuf;
using Debug = UnityEngine.Debug;
using ProtoBuf.Meta;
using ixtaro;
using LitJson;
using UniLinq;
using System.Net.NetworkInformation;
using protocolib;
using GalvaTor;
using Galnetix;
namespace MVP
{
    public partial class NetworkManager  : MonoSingleton<NetworkManager> {
        private DelegatePVPResultWaitState delegatePVPResultWaitState;
        public string host;
        public ushort httpPort;
        public ushort tcpPort;
        public string loginId;
        public string initialLoginId;
        private Dictionary<string, CachedUserProfile> _cachedUserProfiles = new Dictionary<string, CachedUserProfile>();

        /// <summary>
        /// Captured once when the component is constructed. The methods below use both this field
        /// and Singleton&lt;ModelManager&gt;.Instance directly, so both must refer to the same
        /// model instance.
        /// </summary>
        public ModelManager Models = Singleton<ModelManager>.Instance;
        private ReactiveProperty<FunapiConnection> _mainServerConnection = new ReactiveProperty<FunapiConnection>();

        /// <summary>
        /// One Rx subject per registered packet handler, keyed by the handler.
        /// </summary>
        private Dictionary<RegisteredPacketHandler, Subject<object>> _packetSubjects = new Dictionary<RegisteredPacketHandler, Subject<object>>();
        private ReactiveProperty<float> _pendingStart = new ReactiveProperty<float>();
        public float turningTermToLongerPending = 1;
        private int _pendingCount;
        private int _pingActingCounts;
        private string pausedSid;
        private DelegateGetWaitTime delegateGetWaitTime;
        private DateTime lastPausedTime = DateTime.UtcNow;
        /// <summary>
        /// 接続を確認するボタン(気持ち的なものです)
        /// </summary>
        public delegate void ObserveConfirmCallbackDelegate(Action OnConfirm, Action OnError, params System.IDisposable[] disposable);
        public ObserveConfirmDelegate ObserveConfirm;

        /// <summary>
        /// iOSのプッシュ通知確認用
        /// </summary>
        public delegate void ObserveNotificationAcceptedCallbackDelegate(Action OnAccepted, Action OnRejected);
        public ObserveNotificationAcceptedDelegate ObserveNotificationAccepted;

        public Action QuitToLoginScreenAction;




        #region Game Play
        /// <summary>
        /// Starts an adventure-mode stage. The reply fills the "playing" models and buff state that
        /// the in-game scene reads.
        /// </summary>
        public IDisposable StartGame(CSGameStart req, Action<SCGameStart> onResponse, Action<Exception> onError, bool withRetryOnFailure = true)
        {
            // Rejects stage ids that are missing from StagesMaster or that belong to a user-made
            // map. In that case nothing is sent and an empty disposable is returned, so the caller
            // can still dispose the result.
            if (!Singleton<ModelManager>.Instance.StagesMaster.ContainsKey(req.stage_id) || Singleton<ModelManager>.Instance.GetMapMode(req.stage_id) == Map_Mode.User)
            {
                if (onError != null)
                    onError(new ArgumentException("Invalid Stage Id has requested for sending StartGame : " + req.stage_id));
                return Disposable.Empty;
            }

            return SimpleTcpExpectPacketBnb<CSGameStart, SCGameStart>(
                Fun.MessageType.cs_game_start,
                Fun.MessageType.sc_game_start,
                req, StartGame, (ack)=> {
                    Models.PlayingAdventureModeInfo.Value = ack;
                    Models.PlayingGameID.Value = ack.stage.stage_id;
                    Models.PlayingGameType.Value = Galnetix.GamingModeType.ADVENTURE_MODE;

                    // clover is optional in the reply and overwrites the local count only when the
                    // server set it. The buff counts below are always overwritten.
                    if (ack.cloverSpecified)
                        Models.UserStatusRecord.clover.Value = ack.clover;
                    Models.UserStatusRecord.ginseng_buff.Value = ack.ginseng_buff;
                    Models.UserStatusRecord.revival_buff.Value = ack.revival_buff;
                    Models.UserStatusRecord.powerpotion_buff.Value = ack.powerpotion_buff;
                    Models.UserStatusRecord.luccibonus_buff.Value = ack.luccibonus_buff;

                    // Converts the numeric buff flags to booleans. For example, is_ginseng_buff of
                    // 2 gives true and 0 gives false.
                    Models.HasGinsengBuff.Value = ack.is_ginseng_buff > 0;
                    Models.HasRevivaBuff.Value = ack.is_revival_buff > 0;
                    Models.HasPowerPotion.Value = ack.is_powerpotion_buff > 0;
                    Models.HasLucciBuff.Value = ack.is_luccibonus_buff > 0;

                    Models.BossTreasureID.Value = ack.reward_treasure_id;
                    Models.InGameNeedleCount.Value = ack.ingame_needle;
                    Models.InGameShieldCount.Value = ack.ingame_shield;
                    Models.CurrentTutorialID.Value = ack.current_tutorial_id;

                    Models.m_dropItems.Value = ack.drop_items;

                    if (onResponse != null)
                        onResponse(ack);
                }, onError, isMustBeLoggedIn: true, withRetryOnFailure: withRetryOnFailure);
        }

        /// <summary>
        /// Ends a stage. It reconciles experience, levels, stage progress and inventory, and
        /// publishes an extended result that carries the deltas.
        /// </summary>
        public IDisposable EndGame(CSGameEnd req, Action<SCGameEnd> onResponse, Action<Exception> onError, bool withRetryOnFailure = true)
        {
            // Items used during play are deducted from the local user record before the stage id
            // is checked and before anything is sent.
            if (null != req.use_items)
                foreach (var puItem in req.use_items)
                    ixtaro.ReactivePbUserController.UseItem(Models.UserStatusRecord, puItem.item_id, puItem.item_count);

            // Unlike StartGame, an invalid stage here throws to the caller instead of going to
            // onError.
            if (!Singleton<ModelManager>.Instance.StagesMaster.ContainsKey(req.stage_id) || Singleton<ModelManager>.Instance.GetMapMode(req.stage_id) == Map_Mode.User)
                throw new ArgumentException("Invalid Stage Id has requested for sending EndGame : " + req.stage_id);

            return SimpleTcpExpectPacketBnb<CSGameEnd, SCGameEnd>(
                Fun.MessageType.cs_game_end,
                Fun.MessageType.sc_game_end,
                req, EndGame, (ack) =>
                {
                    var ackEx = new SCGameEndEx(ack);

                    // Reads the character record before it is updated below, so the deltas compare
                    // the server's new values with the old local ones.
                    var characterRecord = ixtaro.ReactivePbCharacterController.Get(Models.CharacterStatusRecords, ack.character.char_slot);
                    if (characterRecord != null)
                    {
                        // Example: a local char_exp of 120 and a reply of 150 give a
                        // char_exp_delta of 30. An unknown slot gives deltas of 0.
                        ackEx.char_exp_delta = ackEx.character.char_exp - characterRecord.char_exp.Value;
                        ackEx.char_level_delta = ackEx.character.char_level - characterRecord.char_level.Value;
                    }
                    else
                    {
                        ackEx.char_exp_delta = 0;
                        ackEx.char_level_delta = 0;
                    }
                    // User exp and level deltas are taken against UserStatusRecord, which is only
                    // overwritten near the end of this handler. Moving that overwrite earlier
                    // would make both deltas 0.
                    ackEx.exp_delta = ack.exp - Models.UserStatusRecord.exp.Value;
                    ackEx.level_delta = (short)(ack.level - Models.UserStatusRecord.level.Value);
                    // Reset on every end. It only becomes non-zero again below when a cleared
                    // stage is completed for the first time.
                    Models.LastOpenedProceedingStage.Value = 0;

                    // Set on any level change. It is not cleared in this handler.
                    if (Models.UserStatusRecord.level.Value != ack.level)
                        Models.IsLevelUp.Value = true;

                    // Published before the character and user records are updated, so subscribers
                    // still see the old values in those records.
                    Models.LastAdventureModeLeaveInfo.Value = ackEx;

                    // Reuses characterRecord. A slot that is missing is skipped without creating a
                    // record.
                    if (Models.CharacterStatusRecords.TryGetValue(ack.character.char_slot, out characterRecord))
                    {
                        characterRecord.char_exp.Value = ack.character.char_exp;
                        characterRecord.char_level.Value = ack.character.char_level;
                        characterRecord.char_enhanced_level.Value = ack.character.char_enhanced_level;
                    }

                    // Gacha selections are cleared on success and again in the error handler, so
                    // they never survive a finished stage.
                    Models.ActiveGachaItemID.Value = 0;
                    Models.ActiveGachaItemCount.Value = 0;
                    Models.BuffGachaItemID.Value = 0;

                    if (ack.is_clear)
                    {
                        // Maps the server stage id to an unleveled stage id. A result of 0 means
                        // there is no matching stage and the step is skipped.
                        var currentUnleveledStageID = Models.GetUnleveledStageID(ack.stage_server_id);
                        if (currentUnleveledStageID != 0)
                        {
                            ReactivePbStage_Entry entry;
                            if (Models.StageProceedRecords.TryGetValue(currentUnleveledStageID, out entry))
                            {
                                // A stored level of 0 means this is the first clear, and the stage
                                // is recorded as just opened.
                                if (entry.stage_level.Value == 0)
                                    Models.LastOpenedProceedingStage.Value = currentUnleveledStageID;
                                // Keeps the best level reached. For example, a stored level of 2
                                // and a reply of 1 stay at 2.
                                entry.stage_level.Value = (byte)Mathf.Max(entry.stage_level.Value, ack.stage_level);
                            }
                        }

                        // Creates a level-0 progress entry for the stage that this clear unlocks,
                        // unless one already exists.
                        var openUnleveledStageId = Models.GetOpenStageUnleveledId(ack.stage_server_id);
                        if (openUnleveledStageId != 0)
                            if (!Models.StageProceedRecords.TryGetValue(openUnleveledStageId, out var dummyEntry))
                                Models.StageProceedRecords[openUnleveledStageId] = new ReactivePbStage_Entry() { stage_server_id = openUnleveledStageId, stage_level = new ReactiveProperty<int>(0) };

                        // Recomputed only after the stage records above have changed.
                        Singleton<ModelManager>.Instance.UpdateAdventureModeStars();
                        Singleton<ModelManager>.Instance.UpdateAdventureModeAvailables();
                    }

                    if (ack.getitems != null)
                    {
                        foreach (var item in ack.getitems)
                            ixtaro.ReactivePbItemController.UpdateItem(Models.InventoryRecords, item);
                    }

                    // A treasure is applied only when it carries an item with a positive item_idx.
                    if (ack.treasure != null && ack.treasure.item != null && ack.treasure.item.item_idx > 0)
                    {
                        ixtaro.ReactivePbItemController.UpdateItem(Models.InventoryRecords, ack.treasure.item);
                    }

                    if (ack.rewarditems != null)
                    {
                        // Reward items are added to existing counts with AddItem, while getitems
                        // replace inventory entries through UpdateItem.
                        foreach (var rItem in ack.rewarditems)
                            ixtaro.ReactivePbUserController.AddItem(Models.UserStatusRecord, rItem.item_id, rItem.item_count);
                    }

                    // Overwritten last because the deltas above needed the old values. clover is
                    // set here even when the reply did not mark it as specified.
                    Models.UserStatusRecord.level.Value = ack.level;
                    Models.UserStatusRecord.lucci.Value = ack.lucci;
                    Models.UserStatusRecord.exp.Value = ack.exp;
                    Models.UserStatusRecord.clover.Value = ack.clover;
                    Models.UserStatusRecord.max_clover.Value = ack.max_clover;
                    Models.HasLucciBuff.Value = ack.islucci_buff;

                    if (onResponse != null)
                        onResponse(ackEx);
                }, (ex)=> {
                    // The error path clears the same gacha state as the success path before
                    // forwarding the exception.
                    Models.ActiveGachaItemID.Value = 0;
                    Models.ActiveGachaItemCount.Value = 0;
                    Models.BuffGachaItemID.Value = 0;
                if (onError != null)
                    onError(ex);
            }, isMustBeLoggedIn: true, withRetryOnFailure:withRetryOnFailure);
        }

        public IDisposable GameItemUse(CSGameItemUse req, Action<SCGameItemUse> onResponse, Action<Exception> onError, bool withRetryOnFailure = true)
        {
            return SimpleTcpExpectPacketBnb<CSGameItemUse, SCGameItemUse>(
                Fun.MessageType.cs_game_item_use,
                Fun.MessageType.sc_game_item_use,
                req, GameItemUse, onResponse, onError, isMustBeLoggedIn: true, withRetryOnFailure:withRetryOnFailure);
        }
        #endregion

        #region Character

        /// <summary>
        /// Switches the active character and points ActiveCharacter at the local record for the
        /// returned slot. That record may be null if the slot is not in CharacterStatusRecords.
        /// </summary>
        public IDisposable ChangeCharacter(CSCharChange req, Action<SCCharChange> onResponse, Action<Exception> onError, bool withRetryOnFailure = true)
        {
            return SimpleTcpExpectPacketBnb<CSCharChange, SCCharChange>(
                Fun.MessageType.cs_char_change,
                Fun.MessageType.sc_char_change,
                req, ChangeCharacter, (ack)=> {
                    Models.ActiveCharacterSlot.Value = ack.char_slot;
                    Models.ActiveCharacterId.Value = ack.char_id;
                    Models.ActiveCharacter.Value = ixtaro.ReactivePbCharacterController.Get(Models.CharacterStatusRecords, ack.char_slot);

                    if (onResponse != null)
                        onResponse(ack);
                }, onError, isMustBeLoggedIn: true, withRetryOnFailure: withRetryOnFailure);
        }

        public IDisposable LevelUpCharacter(CSCharLevelup req, Action<SCCharLevelup> onResponse, Action<Exception> onError, bool withRetryOnFailure = true)
        {
            return SimpleTcpExpectPacketBnb<CSCharLevelup, SCCharLevelup>(
                Fun.MessageType.cs_char_levelup,
                Fun.MessageType.sc_char_levelup,
                req, LevelUpCharacter, (ack) => {
                    // The puzzle count for the character is set from the reply rather than
                    // decremented locally.
                    ixtaro.ReactivePbUserController.SetPuzzleCount(Models.UserStatusRecord, ack.character.char_id, ack.puzzle_count);
                    
                    var character = ixtaro.ReactivePbCharacterController.Get(Models.CharacterStatusRecords, ack.character.char_slot);
                    // For a known slot only the enhanced level is refreshed. For an unknown slot a
                    // new record is built from the reply and stored under its slot.
                    if (character != null)
                    {
                        character.char_enhanced_level.Value = ack.character.char_enhanced_level;
                    }
                    else
                    {
                        character = new ReactivePbCharacter(ack.character);
                        Models.CharacterStatusRecords[ack.character.char_slot] = character;
                    }

                    if (onResponse != null)
                        onResponse(ack);
                }, onError, isMustBeLoggedIn: true, withRetryOnFailure: withRetryOnFailure);
        }
        #endregion

        #region PlayTime
        /// <summary>
        /// Claims a play-time reward and advances the next reward id and the time it becomes due.
        /// </summary>
        public IDisposable PlaytimeAcquireReward(CSPlaytimeAcquireReward req, Action<SCPlaytimeAcquireReward> onLoad, Action<Exception> onError, bool withRetryOnFailure = true)
        {
            return SimpleTcpExpectPacketBnb<CSPlaytimeAcquireReward, SCPlaytimeAcquireReward>(
                Fun.MessageType.cs_playtime_acquire_reward,
                Fun.MessageType.sc_playtime_acquire_reward,
                req, PlaytimeAcquireReward, (ack) => {
                    Galnetix.ConnectionTimeRewardMaster lpTimerRewardMaster;
                    // The next reward id changes only when the reply names a reward that exists in
                    // ConnectionTimeRewardsMaster. Otherwise the previous id stays.
                    if (ack.reward_idSpecified && Models.ConnectionTimeRewardsMaster.TryGetValue(ack.reward_id, out lpTimerRewardMaster))
                        Models.NextPlaytimeRewardID.Value = lpTimerRewardMaster.next_time_reward_id;

                    Models.NextPlaytimeRewardTimeRecord.Value = ack.reward_utc_timestamp.FromUtcTimestamp();

                    if (onLoad != null)
                        onLoad(ack);
                }, (ex) =>
                {
                    // A failed claim may still carry a reply in BnbNetworkException.Ack. Its
                    // timestamp is applied so the countdown matches the server even on error.
                    if(ex is BnbNetworkException)
                    {
                        var ne = ex as BnbNetworkException;
                        var ack = ne.Ack as SCPlaytimeAcquireReward;
                        if(ack != null)
                            Models.NextPlaytimeRewardTimeRecord.Value = ack.reward_utc_timestamp.FromUtcTimestamp();
                    }

                    if (onError != null)
                        onError(ex);
                }, isMustBeLoggedIn: true, withRetryOnFailure: withRetryOnFailure);
        }

        #endregion

        #region NewFunctionality
        /// <summary>
        /// Replaces the local daily-mission candidate list with the server's list. onLoad is called
        /// without a null check, so callers must pass one.
        /// </summary>
        public IDisposable ExampleDailyMission(CSDailyMissionList request, Action<SCDailyMissionList> onLoad, Action<Exception> onError, bool withRetryOnFailure = true)
        {
            return SimpleTcpExpectPacketBnb<CSDailyMissionList, SCDailyMissionList>(
                Fun.MessageType.cs_day_mis_list, Fun.MessageType.sc_day_mis_list, request, ExampleDailyMission,
                ack =>
                {
                    // Cleared before refilling, so a reply with no candidates leaves the list
                    // empty.
                    Models.DailyMissionCandidateRecords.Clear();
                    foreach(var mission in ack.daily_missions.candidates)
                        Models.DailyMissionCandidateRecords.Add(new ReactivePbDailyMission(mission));
                    
                    onLoad(ack);
                },
                onError, isMustBeLoggedIn: true, withRetryOnFailure:withRetryOnFailure);
        }
        #endregion
        #region Social

        /// <summary>
        /// Sent over HTTP. FriendCandidates is replaced by the single user found, or left empty
        /// when the reply has no user.
        /// </summary>
        public IDisposable SearchUser(UserSearchReq req, Action<UserSearchAck> onResponse, Action<Exception> onError, bool withRetryOnFailure = true)
        {
            return SimpleHTTPRequest<UserSearchReq, UserSearchAck>(
                PacketType.USER_SEARCH,
                req, SearchUser, ack => {
                    Singleton<ModelManager>.Instance.FriendCandidates.Clear();
                    if(ack.user != null)
                        Singleton<ModelManager>.Instance.FriendCandidates.Add(new ReactiveFriendInfo(ack.user.ToFriendInfo()));
                    if (onResponse != null)
                        onResponse(ack);
                }, onError, isMustBeLoggedIn: true, withRetryOnFailure: withRetryOnFailure);
        }

        public IDisposable FriendRecommendList(FriendRecommendListReq req, Action<FriendRecommendListAck> onResponse, Action<Exception> onError, bool withRetryOnFailure = true)
        {
            return SimpleHTTPRequest<FriendRecommendListReq, FriendRecommendListAck>(
                PacketType.FRIEND_RECOMMEND_LIST,
                req, FriendRecommendList, ack => {
                    Singleton<ModelManager>.Instance.FriendCandidates.Clear();
                    // Replaces the candidate list with the recommended users after converting each
                    // one to a FriendInfo.
                    ReactiveMapperTools.MapList(ack.list.Select(info=>info.ToFriendInfo()).ToArray(), Singleton<ModelManager>.Instance.FriendCandidates);

                    if (onResponse != null)
                        onResponse(ack);
                }, onError, isMustBeLoggedIn: true, withRetryOnFailure: withRetryOnFailure);
        }

        public IDisposable FriendList(CSFriendList req, Action<SCFriendList> onResponse, Action<Exception> onError, bool withRetryOnFailure = true)
        {
            return SimpleTcpExpectPacketBnb<CSFriendList, SCFriendList>(
                Fun.MessageType.cs_friend_list, Fun.MessageType.sc_friend_list,
                req, FriendList, ack =>
                {
                    // Each list is remapped only when the request both specified and asked for it.
                    // A list that was not requested keeps its previous contents.
                    if (req.need_friendsSpecified && req.need_friends)
                        ReactiveMapperTools.MapList(ack.friends, Singleton<ModelManager>.Instance.GameFriends);
                    if (req.need_platform_friendsSpecified && req.need_platform_friends)
                        ReactiveMapperTools.MapList(ack.platform_friends, Singleton<ModelManager>.Instance.SNSFriends);

                    if (onResponse != null)
                        onResponse(ack);
                }, onError, isMustBeLoggedIn: true, withRetryOnFailure: withRetryOnFailure);
        }

        public IDisposable FriendRequest(FriendRequestReq req, Action<FriendRequestAck> onResponse, Action<Exception> onError, bool withRetryOnFailure = true)
        {
            return SimpleHTTPRequest<FriendRequestReq, FriendRequestAck>(
                PacketType.FRIEND_REQUEST,
                req, FriendRequest,
                ack => {
                    // Moves the requested user from the candidates to the awaiting-acceptance
                    // list. Only the first candidate with a matching login_id is removed, and the
                    // user is added even if none matched.
                    var another = Singleton<ModelManager>.Instance.FriendCandidates.Where(other => other.login_id == ack.friend.login_id);
                    if(another.Any())
                    {
                        Singleton<ModelManager>.Instance.FriendCandidates.Remove(another.First());
                    }
                    Singleton<ModelManager>.Instance.AwaitingAcceptionFriends.Add(new ReactiveFriendInfo(ack.friend.ToFriendInfo()));

                    // Logs the request serialized as JSON with Newtonsoft.
                    Debug.Log("Friend requested : " + Newtonsoft.Json.JsonConvert.SerializeObject(req));
                    if (onResponse != null)
                        onResponse(ack);
                }, onError, isMustBeLoggedIn: true, withRetryOnFailure: withRetryOnFailure);
        }

        public IDisposable SendFriendCoin(SendFriendCoinReq req, Action<Ack> onResponse, Action<Exception> onError, bool withRetryOnFailure = true)
        {
            return SimpleHTTPRequest<SendFriendCoinReq, Ack>(
                PacketType.FRIEND_COIN_SEND,
                req, SendFriendCoin,
                ack => {
                    // Marks the first game friend with a matching login_id as unable to receive
                    // another coin. If no friend matches, only the callback runs.
                    var friends = Models.GameFriends.Where(friend => friend.login_id == req.friend_login_id);
                    if (friends.Any())
                    {
                        friends.First().can_send_coin.Value = false;
                    }
                    if (onResponse != null)
                        onResponse(ack);
                    
                }, onError, isMustBeLoggedIn: true, withRetryOnFailure: withRetryOnFailure);
        }
        #endregion
    }

}
