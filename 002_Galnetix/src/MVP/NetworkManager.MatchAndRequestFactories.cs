/*
 * Handles the server's PVP match packets by updating the shared ModelManager state, and supplies
 * helpers that wrap callback-style requests. A match update merges slot data into
 * PVPRoomMatchInfo, moves PVPGameState, tracks per-slot deadlines and decides whether the player
 * still holds a slot. A match result folds the player's own outcome into UserStatusRecord.
 * Invitation packets keep PVPFriendInvitations keyed by match id, each entry expiring after 30
 * seconds. The ranking requests set rank_type and send each response through UpdateMatchRank
 * before the caller's callback, and the remaining methods turn request delegates into single-value
 * observables, retry closures or a pending-tracked HTTP call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using Galnetix;
using protocolib;
using Fun;
using LitJson;
using MVP;

namespace MVP
{
    public partial class NetworkManager : MonoSingleton<NetworkManager> {

        /// <summary>
        /// Merges a match update into PVPRoomMatchInfo in a fixed order: slot fields, state move,
        /// slot resets, leaders, quit notices, deadlines and game id. The last step checks whether
        /// the player still holds a slot, and it can undo the earlier state move by setting
        /// OUT_OF_GAME.
        /// </summary>
        [PacketBind(Fun.MessageType.sc_match_update, Fun.TransportProtocol.kTcp)]
        void OnPacketReceived(ixtaro.SCMatchUpdate ack)
        {
            // The value is null until the first update arrives. After that the same object is
            // updated in place through Map rather than replaced.
            if (Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value == null)
            {
                Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value = new ixtaro.ReactiveSCMatchUpdate(ack);
            }
            else
            {
                Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.Map(ack);
            }

            //slots[i]에 대한 정보가 누락되어 있을 경우 빌드완성 게임 상에서 오류가 발생 할 수 있습니다. 이를 방지하기위해 Map과는 별도로 약간의 보정을 거친 뒤
            //값을 대입하여 줍니다.
            for(int i = 0; i < ack.slots.Count; ++i)
            {
                // The reactive slots are indexed by the packet's slot positions, so after Map they
                // must hold at least ack.slots.Count entries or the indexer fails.
                Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].me.Value = ack.slots[i].me;
                Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].meSpecified.Value = ack.slots[i].meSpecified;
            }

            // Only two states advance here: OUT_OF_GAME becomes SETTING_ROOM, and MATCHING_JOIN
            // becomes WAITING_ROOM. Any other state is left as it is.
            switch (Singleton<ModelManager>.Instance.PVPGameState.Value)
            {
                case Galnetix.PVPGameState.OUT_OF_GAME:
                    {
                        ixtaro.ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, Galnetix.PVPGameState.SETTING_ROOM);
                    }
                    break;
                case Galnetix.PVPGameState.MATCHING_JOIN:
                    {
                        ixtaro.ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, Galnetix.PVPGameState.WAITING_ROOM);
                    }
                    break;
            }

            // Writes three lines per incoming slot (meSpecified, me, nickname) between two banner
            // lines.
            Debug.Log("================SERVER_SLOT_INFO================");
            for(int i = 0; i < ack.slots.Count; ++i)
            {
                Debug.Log(i + "_th Slot meSpecified = " + ack.slots[i].meSpecified);
                Debug.Log(i + "_th Slot isME = " + ack.slots[i].me);
                Debug.Log(i + "_th Slot nickname = " + ack.slots[i].nickname);
            }
            Debug.Log("================================================");

            // Walks the reactive slots rather than the packet's, so it covers every slot the
            // merged info holds. A slot is reset only when it is unlocked and marked available.
            // Locked or unavailable slots keep their status.
            for (int i = 0; i < Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots.Count; i++)
            {
                if (Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].locked.Value == true)
                    continue;
                if (Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].available.Value == false)
                    continue;

                //Set_SlotReset에서 비어 있는 슬롯에 대한 Status정보만 셋팅 해줍니다.
                ixtaro.ReactivePVPGameStateController.Set_SlotReset(Singleton<ModelManager>.Instance.PVPRoomMatchInfo, i);
            }
            
            if(ack.slots.Where(slot => slot.leaderSpecified).Any()){
                for (int i = 0; i <ack.slots.Count; ++i)
                {
                    if (ack.slots[i].leaderSpecified == true)
                        continue;

                    Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].leader.Value = ack.slots[i].leader;
                    Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].leaderSpecified.Value = ack.slots[i].leaderSpecified;
                }
            }

            // Selects the slots the packet explicitly marks as available, with availableSpecified
            // and available both true. The query is lazy, so Any and foreach each enumerate it
            // again.
            var disconnectedUserList = ack.slots.Where(slot => slot.availableSpecified == true && slot.available == true);
            if (disconnectedUserList.Any())
            {
                foreach (var disconnectedUser in disconnectedUserList)
                {
                    // IndexOf gives the slot's position in the packet. That position is used both
                    // as the index into the reactive slots and as the value announced to quit
                    // observers.
                    int userIndex = ack.slots.IndexOf(disconnectedUser);

                    var userSlot = Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[userIndex];
                    // A quit is announced only when IsAvailable reports the merged reactive slot
                    // as not available. Slots it reports as available are passed over.
                    if (ixtaro.ReactiveMatchSlotInfoController.IsAvailable(userSlot) == true)
                        continue;

                    Singleton<ModelManager>.Instance.ObserveUserQuitThePVPRoom.OnNext(userIndex);
                }
            }

            // Keeps per-slot countdowns keyed by slot index, touching only slots whose
            // ready_deadline is specified. The value is read as seconds from now on ServerTime:
            // for unlocked slot 2 with ready_deadline 15, PVPSlotDeadlines[2] becomes
            // ServerTime.UtcNow plus 15 seconds. A value of 0 removes the entry instead. Locked
            // slots use PVPSlotCallingFriendTimesDue and unlocked slots use PVPSlotDeadlines, so
            // removal only touches the dictionary that matches the slot's current locked flag.
            for (int i = 0; i < ack.slots.Count; ++i)
            {
                var lastestSlotInfo = ack.slots[i];
                if (lastestSlotInfo.ready_deadlineSpecified == false)
                    continue;

                if (lastestSlotInfo.ready_deadline == 0)
                {
                    if(lastestSlotInfo.locked == true)
                        Singleton<ModelManager>.Instance.PVPSlotCallingFriendTimesDue.Remove(i);
                    else
                        Singleton<ModelManager>.Instance.PVPSlotDeadlines.Remove(i);
                }
                else
                {
                    if (lastestSlotInfo.locked == true)
                        Singleton<ModelManager>.Instance.PVPSlotCallingFriendTimesDue[i] = ServerTime.UtcNow.AddSeconds(lastestSlotInfo.ready_deadline);
                    else
                        Singleton<ModelManager>.Instance.PVPSlotDeadlines[i] = ServerTime.UtcNow.AddSeconds(lastestSlotInfo.ready_deadline);
                }
            }

            // stage_id from the merged info is cast to int for PlayingGameID, and the game type is
            // set to PVP_MODE on every update.
            Singleton<ModelManager>.Instance.PlayingGameID.Value = (int)Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.stage_id;
            Singleton<ModelManager>.Instance.PlayingGameType.Value = Galnetix.GamingModeType.PVP_MODE;

            //핵심. 유저가 방에 참여해 있는데 PVPGameState 가 OUT_OF_GAME 일수 없으므로 아래와 같이 Releation 이 구성 될 수 있습니다.
            if (0 < Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots.Where(seek => ixtaro.ReactiveMatchSlotInfoController.IsAvailable(seek) == false && ixtaro.ReactiveMatchSlotInfoController.IsMe(seek) == true).Count())
            {
                // At least one slot is both taken (not available) and the player's own, so the
                // current slot layout is cached.
                Singleton<ModelManager>.Instance.CachePVPMatchingSlotInfos();
            }
            else
            {
                // With no slot of its own, the player is put out of the game. This overrides any
                // SETTING_ROOM or WAITING_ROOM set by the switch above in the same call.
                ixtaro.ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, Galnetix.PVPGameState.OUT_OF_GAME);
            }
        }

        /// <summary>
        /// Records a finished match. It maps the result relative to the player's slot, moves the
        /// game state through GAME_DONE to IN_THE_ROOM, clears the ladder gacha fields and applies
        /// the player's own deltas to UserStatusRecord.
        /// </summary>
        [PacketBind(Fun.MessageType.sc_match_result, Fun.TransportProtocol.kTcp)]
        public void OnPacketReceived(ixtaro.SCMatchResult ack)
        {
            // Set to -1 first, before the result is mapped or any state changes.
            Singleton<ModelManager>.Instance.m_ResultWaitTime.Value = -1;

            // Read before mapping. The same index later selects the player's entry in ack.results,
            // so results are expected in slot order.
            int MyMatchingSlotIndex = Singleton<ModelManager>.Instance.PVPMyMatchingSlotIndex.Value;
            ixtaro.ReactiveSCMatchResult resultInfo = new ixtaro.ReactiveSCMatchResult();
            resultInfo.Map(ack, MyMatchingSlotIndex);
            Singleton<ModelManager>.Instance.PVPLastGameResultInfo.Value = resultInfo;

            // GAME_DONE is set and then IN_THE_ROOM straight after, so the state ends this call at
            // IN_THE_ROOM.
            ixtaro.ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, Galnetix.PVPGameState.GAME_DONE);
            ixtaro.ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, Galnetix.PVPGameState.IN_THE_ROOM);

            Debug.Log("===============RESULT_START===============");
            for (int i = 0; i < ack.results.Count; i++)
            {
                Debug.Log(i + "_th result = " + ack.results[i].nickname);
            }
            Debug.Log("===============RESULT_END===============");

            // The ladder gacha fields are cleared on every result, even when the player's slot
            // index is negative.
            _unsetLadderGachaItems();
            // A negative slot index skips every per-player update below. Within the block, a field
            // is applied only when its Specified flag is set.
            if (0 <= MyMatchingSlotIndex)
            {
                ixtaro.MatchResult myResult = ack.results[MyMatchingSlotIndex];
                if(myResult.ladder_coin_deltaSpecified == true)
                {
                    // ladder_coin is adjusted by a delta, while cash and lucci further down are
                    // overwritten with absolute values.
                    Singleton<ModelManager>.Instance.UserStatusRecord.ladder_coin.Value += myResult.ladder_coin_delta;
                }
                if(ack.results[MyMatchingSlotIndex].ladder_score_deltaSpecified == true)
                {
                    // The compound assignment yields the new score, which is used to look up the
                    // league grade. For example, 1200 plus a delta of -15 gives 1185. With no
                    // matching grade, CurrentLadderLeague falls back to 0.
                    int updatedLadderScore = Singleton<ModelManager>.Instance.UserStatusRecord.ladder_score.Value += myResult.ladder_score_delta;
                    _synchronizeOwnFriendRankInfos();

                    Galnetix.LadderGradeMaster matchedLadderGradeInfo = Galnetix.LadderGradeMasterController.LookupByLadderScore(Singleton<ModelManager>.Instance.LadderGradesMaster, updatedLadderScore);
                    Singleton<ModelManager>.Instance.CurrentLadderLeague.Value = matchedLadderGradeInfo != null ? matchedLadderGradeInfo.id : 0;
                }
                // An explicit cash value, when present, overwrites cash.
                if (myResult.cashSpecified == true)
                {
                    Singleton<ModelManager>.Instance.UserStatusRecord.cash.Value = myResult.cash;
                }

                if (myResult.lucciSpecified == true)
                {
                    Singleton<ModelManager>.Instance.UserStatusRecord.lucci.Value = myResult.lucci;
                }
                
                if (myResult.killsSpecified == true)
                {
                    // kills, deaths and saves are each cast to int and added to running PVP
                    // totals.
                    Singleton<ModelManager>.Instance.UserStatusRecord.pvp_kills.Value += (int)myResult.kills;
                }

                if (myResult.deathsSpecified == true)
                {
                    Singleton<ModelManager>.Instance.UserStatusRecord.pvp_deaths.Value += (int)myResult.deaths;
                }

                if (myResult.savesSpecified == true)
                {
                    Singleton<ModelManager>.Instance.UserStatusRecord.pvp_saves.Value += (int)myResult.saves;
                }

                if (myResult.ladder_bonus_buffSpecified == true)
                {
                    // The two buff values replace the stored ones rather than adding to them.
                    Singleton<ModelManager>.Instance.UserStatusRecord.ladderbonus_buff.Value = (int)myResult.ladder_bonus_buff;
                }

                if (myResult.winner_streak_buffSpecified == true)
                {
                    Singleton<ModelManager>.Instance.UserStatusRecord.winnersteak_buff.Value = (int)myResult.winner_streak_buff;
                }

                // Exactly one of the four counters rises by 1 when the result is WIN, DRAW, LOSE
                // or QUIT. Any other result type leaves all four unchanged.
                Singleton<ModelManager>.Instance.UserStatusRecord.ladder_win.Value += ((myResult.result == ixtaro.MatchResult.MatchResultType.MRT_WIN)  ? 1 : 0);
                Singleton<ModelManager>.Instance.UserStatusRecord.ladder_draw.Value += ((myResult.result == ixtaro.MatchResult.MatchResultType.MRT_DRAW) ? 1 : 0);
                Singleton<ModelManager>.Instance.UserStatusRecord.ladder_lose.Value += ((myResult.result == ixtaro.MatchResult.MatchResultType.MRT_LOSE) ? 1 : 0);
                Singleton<ModelManager>.Instance.UserStatusRecord.ladder_out.Value  += ((myResult.result == ixtaro.MatchResult.MatchResultType.MRT_QUIT) ? 1 : 0);

                // The streak count is overwritten from the packet. The expiry is copied from the
                // result info mapped above, not from ack.
                Models.UserStatusRecord.ladder_winnig_streaks.Value = (int)myResult.winning_streak_count;
                Models.UserStatusRecord.winning_streak_expire_ts.Value = Models.PVPLastGameResultInfo.Value.winning_streak_expire_ts.Value;
            }
        }

        /// <summary>
        /// Marks the match as quit, drops the cached slot infos, then sets OUT_OF_GAME, in that
        /// order.
        /// </summary>
        void _onQuittingPvpGame()
        {
            Singleton<ModelManager>.Instance.HasQuitTheMatch.Value = true;
            Singleton<ModelManager>.Instance.UncachePVPMatchingSlotInfos();
            ixtaro.ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, Galnetix.PVPGameState.OUT_OF_GAME);
        }

        /// <summary>
        /// Resets both the active and the buff ladder gacha id and count to 0.
        /// </summary>
        void _unsetLadderGachaItems()
        {
            Models.UserStatusRecord.ladder_active_gacha_id.Value = 0;
            Models.UserStatusRecord.ladder_active_gacha_count.Value = 0;
            Models.UserStatusRecord.ladder_buff_gacha_count.Value = 0;
            Models.UserStatusRecord.ladder_buff_gacha_id.Value = 0;
        }
        
        /// <summary>
        /// Stores an invitation under its match id and schedules its removal 30 seconds later on
        /// the main thread. Each invitation starts its own timer, so a second invitation for the
        /// same id is removed when the first one's timer fires.
        /// </summary>
        [PacketBind(Fun.MessageType.sc_match_invitation, Fun.TransportProtocol.kTcp)]
        public void OnPacketReceived(ixtaro.SCMatchInvitation ack)
        {
            var matchName = ack.match_id;
            var canceller = UniRx.Observable.Timer(TimeSpan.FromSeconds(30),
                Scheduler.MainThread).Subscribe(_ =>
                    {
                        // A cancel packet may already have removed the entry, so the timer checks
                        // before removing.
                        if (Singleton<ModelManager>.Instance.PVPFriendInvitations.ContainsKey(matchName))
                        {
                            Singleton<ModelManager>.Instance.PVPFriendInvitations.Remove(matchName);
                        }
                    }
                );

            // Assigning by key replaces any earlier invitation held for the same match id.
            Singleton<ModelManager>.Instance.PVPFriendInvitations[matchName] = ack;
        }

        /// <summary>
        /// Drops the pending invitation for the match id. A cancel for an unknown id changes
        /// nothing.
        /// </summary>
        [PacketBind(Fun.MessageType.sc_match_invitation_cancel, Fun.TransportProtocol.kTcp)]
        public void OnPacketReceived(ixtaro.SCMatchInvitationCancel ack)
        {
            var matchName = ack.match_id;
            if (Singleton<ModelManager>.Instance.PVPFriendInvitations.ContainsKey(matchName))
            {
                Singleton<ModelManager>.Instance.PVPFriendInvitations.Remove(matchName);
            }
        }

        /// <summary>
        /// Requests the player's own ranking by setting rank_type to RT_SELF on the passed request
        /// object, so the caller's instance keeps that value afterwards. The response goes through
        /// UpdateMatchRank before onLoad, so the models are already updated when the callback runs.
        /// </summary>
        public IDisposable MatchMyGlobalRank(ixtaro.CSMatchRanking request, System.Action<ixtaro.SCMatchRanking> onLoad, Action<Exception> onError = null,
            bool withRetryOnFailure = true)
        {
            request.rank_type = ixtaro.RankingType.RT_SELF;

            // The two message types pair the request with its expected ack. All three rank
            // requests pass MatchGlobalRankList as the method to call again.
            return this.SimpleTcpExpectPacketBnb<ixtaro.CSMatchRanking, ixtaro.SCMatchRanking>(
                Fun.MessageType.cs_match_ranking,
                Fun.MessageType.sc_match_ranking,
                request,
                MatchGlobalRankList,
                (ixtaro.SCMatchRanking ack) =>
                {
                    this.UpdateMatchRank(ack, request);
                    if (onLoad != null)
                    {
                        onLoad(ack);
                    }
                },
                onError,
                true, 
                withRetryOnFailure
                );
        }

        /// <summary>
        /// Same flow as MatchMyGlobalRank, with rank_type set to RT_GLOBAL. The response is merged
        /// into the global ladder list.
        /// </summary>
        public IDisposable MatchGlobalRankList(ixtaro.CSMatchRanking request, System.Action<ixtaro.SCMatchRanking> onLoad, Action<Exception> onError = null,
            bool withRetryOnFailure = true)
        {
            request.rank_type = ixtaro.RankingType.RT_GLOBAL;

            return this.SimpleTcpExpectPacketBnb<ixtaro.CSMatchRanking, ixtaro.SCMatchRanking>(
                Fun.MessageType.cs_match_ranking,
                Fun.MessageType.sc_match_ranking,
                request,
                MatchGlobalRankList,
                (ixtaro.SCMatchRanking ack) =>
                {
                    this.UpdateMatchRank(ack, request);
                    if (onLoad != null)
                    {
                        onLoad(ack);
                    }
                },
                onError,
                true, 
                withRetryOnFailure
                );
        }

        /// <summary>
        /// Same flow, with rank_type set to RT_FRIENDS. UpdateMatchRank then picks the platform or
        /// the game friend list based on the request.
        /// </summary>
        public IDisposable MatchFriendRankList(ixtaro.CSMatchRanking request, System.Action<ixtaro.SCMatchRanking> onResponse, Action<Exception> onError = null,
            bool withRetryOnFailure = true)
        {
            request.rank_type = ixtaro.RankingType.RT_FRIENDS;

            return this.SimpleTcpExpectPacketBnb<ixtaro.CSMatchRanking, ixtaro.SCMatchRanking>(
                Fun.MessageType.cs_match_ranking,
                Fun.MessageType.sc_match_ranking,
                request,
                MatchGlobalRankList,
                (ixtaro.SCMatchRanking ack) =>
                {
                    this.UpdateMatchRank(ack, request);
                    if (onResponse != null)
                    {
                        onResponse(ack);
                    }
                },
                onError,
                true, 
                withRetryOnFailure
                );
        }

        /// <summary>
        /// Chooses which model to update from the response's rank_type, and for friend rankings
        /// from the request. It then calls _synchronizeOwnFriendRankInfos in every case.
        /// </summary>
        void UpdateMatchRank(ixtaro.SCMatchRanking ack, ixtaro.CSMatchRanking req)
        {
            // The RT_SELF response uses only its first entry, so an empty ranks list throws
            // here. Only the rank number is kept.
            if (ack.rank_type == ixtaro.RankingType.RT_SELF)
            {
                var myRankInfo = ack.ranks[0];
                //MapList처리 하니까 그 하나의 Entry에만 정보가 입력되고 이대로 Models.PVPMyGlobalMatchRank 이쪽에 그대로 넘기면 랭킹을 확인하는게 Companion지정체크해제 상태에서는 제대로 안보이는 문제가 생겨서 임시 처리.
                Models.PVPMyGlobalMatchRank.Value = myRankInfo.rank;
            }
            else if (ack.rank_type == ixtaro.RankingType.RT_GLOBAL)
            {
                // The dictionary is keyed by rank, so successive pages merge, and a later entry
                // for the same rank replaces the earlier one.
                foreach (var entry in ack.ranks)
                {
                    Models.EntireLadderRankingListRecordDictionary[entry.rank] = entry;
                }

                // The whole dictionary, not just this page, is rebuilt into the list in ascending
                // rank order. After pages for ranks 1 to 50 and 51 to 100, the list holds 100
                // entries.
                ReactiveMapperTools.MapList(
                    Models.EntireLadderRankingListRecordDictionary.AsSafeEnumerable().OrderBy(entity => entity.Value.rank)
                        .Select(entity => entity.Value).ToArray(),
                    Models.EntireLadderRankingListRecord);
            }
            else if (CSMatchRankingController.IsPlatformBased(req))
            {
                // The player's entry is found by matching openid to login_id. With no match,
                // PVPMyRankBetweenFriends keeps its previous value.
                var myEntry = ack.ranks.Where(rankInfo => rankInfo.openid == Models.UserStatusRecord.login_id);
                if (myEntry.Any())
                {
                    Models.PVPMyRankBetweenFriends.Value = myEntry.First().rank;
                }

                // The list is ordered by score, highest first, not by the rank field.
                ReactiveMapperTools.MapList(ack.ranks.OrderByDescending(person => person.score),
                    Models.PlatformFriendsLadderPointRankListRecord);
            }
            else
            {
                var myEntry = ack.ranks.Where(rankInfo => rankInfo.openid == Models.UserStatusRecord.login_id);
                if (myEntry.Any())
                {
                    Models.PVPMyRankBetweenFriends.Value = myEntry.First().rank;
                }

                ReactiveMapperTools.MapList(ack.ranks.OrderByDescending(person => person.score),
                    Models.GameFriendsLadderPointRankingListRecord);
            }
            
            _synchronizeOwnFriendRankInfos();
        }

		void _synchronizeOwnFriendRankInfos()
		{
        }

		public INetworkRetryConfirmer RetryConfirmer { get; set; }

        
         /// <summary>
         /// Wraps a callback-style HTTP request as an observable that sends the request on each
         /// subscription and ends after the first ack. Disposing the subscription disposes what
         /// requestMethod returned.
         /// </summary>
         public IObservable<TAck> CreateHTTPObservable<TReq, TAck>(TReq request, DelegateHTTPRequest<TReq, TAck> requestMethod, bool withRetryOnFailure = true)
             where TReq : protocolib.Req where TAck : protocolib.Ack
         {
             return Observable.First(Observable.Create<TAck>((observer) =>
                 requestMethod(request, observer.OnNext, observer.OnError, withRetryOnFailure)));
         }
         
        /// <summary>
        /// Same wrapping for a TCP request. First keeps only the first ack and completes the
        /// sequence, and an error reaches subscribers through OnError.
        /// </summary>
        public IObservable<TAck> CreateObservable<TReq, TAck>(TReq request, DelegateBnbTCPRequest<TReq, TAck> requestMethod, bool withRetryOnFailure = true)
        {
            return Observable.First(Observable.Create<TAck>((observer) =>
                requestMethod(request, observer.OnNext, observer.OnError, withRetryOnFailure)));
        }

        /// <summary>
        /// Identical to the previous overload, except that the delegate also carries an error-ack
        /// type, which does not appear in the result.
        /// </summary>
        public IObservable<TAck> CreateObservable<TReq, TAck, TErrorAck>(TReq request, DelegateBnbTCPRequestWithErrorAck<TReq, TAck, TErrorAck> requestMethod, bool withRetryOnFailure = true)
        {
            return Observable.First(Observable.Create<TAck>((observer) =>
                requestMethod(request, observer.OnNext, observer.OnError, withRetryOnFailure)));
        }

        /// <summary>
        /// For requests with no ack payload, completion is turned into a single Unit value.
        /// </summary>
        public IObservable<Unit> CreateObservable<TReq>(TReq request, DelegateTCPRequest<TReq> requestMethod, bool withRetryOnFailure = true)
		{
            return Observable.First(Observable.Create<Unit>((observer) => requestMethod(request, () => observer.OnNext(Unit.Default),
                observer.OnError, withRetryOnFailure)));
        }

		/// <summary>
		/// Builds a DelegateRetry that runs the request with the retry's yield, errorThrow and
		/// errorIgnored handlers. On success the ack always reaches yield, and reaches onResponse
		/// only when the token is not cancelled. FunapiNetworkException and TimeoutException go
		/// only to errorIgnored, never to onError. Every other exception goes to errorThrow, then
		/// to onError unless cancelled. The request is called with false in the withRetryOnFailure
		/// position.
		/// </summary>
		public DelegateRetry CreateRetryHttpFunc<TReq, TAck>(DelegateHTTPRequest<TReq, TAck> requestMethod, TReq request, System.Threading.CancellationToken canceller, System.Action<TAck> onResponse, System.Action<Exception> onError)
            where TReq : protocolib.Req where TAck : protocolib.Ack
		{
            return new DelegateRetry((yield, errorThrow, errorIgnored) => requestMethod(
                request, (ack) =>
                {
                // yield runs before the cancellation check, so the retry receives the ack even for
                // a cancelled request.
                yield(ack);

                /* check to cancel */
                if (canceller != null)
                    {
                    if (canceller.IsCancellationRequested)
                    {
                        return;
                    }
                }


                if (onResponse != null)
                    onResponse(ack);
                },
                exc =>
                {
                    // These two exception types are treated as ignorable. If errorIgnored is null,
                    // the error is dropped without any callback.
                    if (exc is Fun.FunapiNetworkException || exc is System.TimeoutException)
                    {
                        if (errorIgnored != null)
                            errorIgnored(exc);
                    }
					else
					{
                        errorThrow(exc);

                        /* check to cancel */
                        if (canceller != null)
                        {
                            if (canceller.IsCancellationRequested)
                            {
                                return;
                            }
                        }


                        if (onError != null)
                            onError(exc);
                    }
                },
                false
            ));
		}

        /// <summary>
        /// Uses the same success and error routing as CreateRetryHttpFunc, for TCP requests that
        /// return an ack.
        /// </summary>
        public DelegateRetry CreateRetryTcpFunc<TReq, TAck>(DelegateBnbTCPRequest<TReq, TAck> requestMethod, TReq request, System.Threading.CancellationToken canceller, System.Action<TAck> onResponse, System.Action<Exception> onError)
            where TReq : class, new() where TAck : class, new()
        {
            return new DelegateRetry((yield, errorThrow, errorIgnored) => requestMethod(
                request, (ack) =>
                {
                    yield(ack);

                /* check to cancel */
                if (canceller != null)
                    {
                    if (canceller.IsCancellationRequested)
                    {
                        return;
                    }
                }


                    if (onResponse != null)
                        onResponse(ack);
                },
                exc =>
                {
                    if (exc is Fun.FunapiNetworkException || exc is System.TimeoutException)
                    {
                        if (errorIgnored != null)
                            errorIgnored(exc);
                    }
                    else
                    {
                        errorThrow(exc);

                        /* check to cancel */
                        if (canceller != null)
                        {
                            if (canceller.IsCancellationRequested)
                            {
                                return;
                            }
                        }

                        if (onError != null)
                            onError(exc);
                    }
                },
                false
            ));
        }
        
        /// <summary>
        /// Same routing for TCP requests without an ack. Since there is no ack, the request object
        /// itself is handed to yield.
        /// </summary>
        public DelegateRetry CreateRetryTcpFunc<TReq>(DelegateTCPRequest<TReq> requestMethod, TReq request, System.Threading.CancellationToken canceller, System.Action onComplete, System.Action<Exception> onError)
            where TReq : class, new()
        {
            return new DelegateRetry((yield, errorThrow, errorIgnored) => requestMethod(
                request, () =>
                {
                    yield(request);

                /* check to cancel */
                if (canceller != null)
                    {
                    if (canceller.IsCancellationRequested)
                    {
                        return;
                    }
                }


                    if (onComplete != null)
                        onComplete();
                },
                exc =>
                {
                    if (exc is Fun.FunapiNetworkException || exc is System.TimeoutException)
                    {
                        if (errorIgnored != null)
                            errorIgnored(exc);
                    }
                    else
                    {
                        errorThrow(exc);

                        /* check to cancel */
                        if (canceller != null)
                        {
                            if (canceller.IsCancellationRequested)
                            {
                                return;
                            }
                        }

                        if (onError != null)
                            onError(exc);
                    }
				},
                false
            ));
        }

        /// <summary>
        /// Same as the other TCP overload, but for a delegate that also has an error-ack type.
        /// Errors follow the same split between network or timeout errors and all others.
        /// </summary>
        public DelegateRetry CreateRetryTcpFunc<TReq, TAck, TErrorAck>(DelegateBnbTCPRequestWithErrorAck<TReq, TAck, TErrorAck> requestMethod, TReq request, System.Threading.CancellationToken canceller, System.Action<TAck> onResponse, System.Action<Exception> onError)
            where TReq : class, new() where TAck : class, new() where TErrorAck : class, new()
        {
            // A successful ack goes to yield, then to onResponse unless the request was cancelled.
            return new DelegateRetry((yield, errorThrow, errorIgnored) => requestMethod(
                request, (ack) =>
                {
                    yield(ack);

                    /* check to cancel */
                    if (canceller != null)
                    {
                        if (canceller.IsCancellationRequested)
                        {
                            return;
                        }
                    }

                    if (onResponse != null)
                        onResponse(ack);
                },
                exc =>
                {
                    if (exc is Fun.FunapiNetworkException || exc is System.TimeoutException)
                    {
                        if (errorIgnored != null)
                            errorIgnored(exc);
                    }
                    else
                    {
                        errorThrow(exc);

                        /* check to cancel */
                        if (canceller != null)
                        {
                            if (canceller.IsCancellationRequested)
                            {
                                return;
                            }
                        }

                        if (onError != null)
                            onError(exc);
                    }
                },
                false
            ));
        }

        /// <summary>
        /// Sends an HTTP request through a coroutine and reports the result to onLoad or onError.
        /// Null callbacks become no-ops, so the handlers below can call them unconditionally.
        /// StartNetworkPending is called before subscribing, and FinishNetworkPending is called on
        /// both the ack and the error path with the same packetType string. Subscribe starts the
        /// coroutine at once, and the returned IDisposable is that subscription.
        /// </summary>
        public IDisposable SimpleHTTPRequest<TReq, TAck>(PacketType packetType, TReq req,
           DelegateHTTPRequest<TReq, TAck> recursiveCall,
           System.Action<TAck> onLoad, System.Action<Exception> onError, bool isMustBeLoggedIn = true,
           bool withRetryOnFailure = true)
           where TReq : protocolib.Req where TAck : protocolib.Ack
        {
            if (onLoad == null) onLoad = _ => { }; // dummy
            if (onError == null) onError = _ => { }; // dummy

            StartNetworkPending(packetType.ToString());
            return Observable.FromCoroutine<TAck>((observer, canceller) =>
                    _simpleHttpRequestRoutine(observer, canceller, packetType, req, recursiveCall, isMustBeLoggedIn,
                        withRetryOnFailure))
                .Subscribe(
                    ack =>
                    {
                        FinishNetworkPending(packetType.ToString());
                        onLoad(ack);
                    },
                    ex =>
                    {
                        FinishNetworkPending(packetType.ToString());
                        onError(ex);
                    });
        }
    }

}
