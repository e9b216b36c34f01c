/*
 * Sends daily-mission, progressive-mission, season-reward, revive and PVP match requests, and
 * applies server replies and pushed match packets to the shared model records. Each
 * reply-expecting method passes the client and server message types, the request, itself as a
 * method group, and a callback to a Simple* helper. That callback writes the reply into Models or
 * Singleton<ModelManager>.Instance and only then calls the caller's callback. Send-only requests
 * report completion without a reply, and their Async variants wrap them in single-value
 * observables. Methods marked PacketBind drive PVPGameState from packets tied to match joining,
 * starting, quitting and failure.
 */
using System;
using UniRx;
using ixtaro;
using Fun;
using UniLinq;
using Galnetix;
using protocolib;

namespace MVP {
public partial class NetworkManager : MonoSingleton<NetworkManager> {
	/// <summary>
	/// On success the point is added to the current info record first, and the candidates and info
	/// are replaced after it. For example, 10 points plus a reward_point of 5 gives 15. If the
	/// reply also carries daily_missioninfo, that record then replaces the summed one.
	/// </summary>
	public IDisposable DailyMissionComplete(CSDailyMissionComplete req, Action<SCDailyMissionComplete> onResponse, Action<Exception> onError, bool withRetryOnFailure = true) {
		return SimpleTcpExpectPacketBnb<CSDailyMissionComplete,SCDailyMissionComplete>(
            MessageType.cs_day_mis_comp,
			MessageType.sc_day_mis_comp,
			req,
			DailyMissionComplete,
			(ack) => {
                if (ack.reward_pointSpecified) {
                    Models.DailyMissionInfoRecords.Value.point.Value += ack.reward_point;
                }
                // The active mission record is disposed before its slot is cleared, so anything
                // observing ActiveDailyMissionRecord sees null once the mission is complete.
                Models.ActiveDailyMissionRecord.Value.Dispose();
                Models.ActiveDailyMissionRecord.Value = null;
                // The candidate list is rebuilt from the reply rather than merged, so any
                // candidate missing from ack.daily_missions.candidates disappears.
                Models.DailyMissionCandidateRecords.Clear();
                ReactiveMapperTools.MapList(ack.daily_missions.candidates, Models.DailyMissionCandidateRecords);
                if (ack.daily_missioninfo != null) {
                    Models.DailyMissionInfoRecords.Value = new ReactivePbDailyMissionInfo(ack.daily_missioninfo);
                }
                // A missing reward item or an item_id of 0 or less grants nothing.
                if (ack.rewarditem != null && ack.rewarditem.item_id > 0) {
                    ReactivePbUserController.AddItem(Models.UserStatusRecord, ack.rewarditem.item_id, ack.rewarditem.item_count);
                }
                // The caller's callback runs last, so it sees models that already reflect the
                // reply.
                if (onResponse != null) {
                    onResponse(ack);
                }
            },
			onError,
			withRetryOnFailure: withRetryOnFailure
		);
	}
	public IDisposable DailyMissionPointReward(CSMissionPointReward req, Action<SCMissionPointReward> onResponse, Action<Exception> onError, bool withRetryOnFailure = true) {
		return SimpleTcpExpectPacketBnb<CSMissionPointReward,SCMissionPointReward>(
			MessageType.cs_mis_point_reward,
			MessageType.sc_mis_point_reward,
			req,
			DailyMissionPointReward,
			(ack) => {
                // As in ProgressiveMissionReward, the progressive mission list is updated whether
                // or not a reward item came back.
                if (ack.rewarditem != null && ack.rewarditem.item_id > 0) {
                    ReactivePbUserController.AddItem(Models.UserStatusRecord, ack.rewarditem.item_id, ack.rewarditem.item_count);
                }
                // Where is lazy, so Any and First each run the filter again. Only the first entry
                // whose id matches is removed, and other entries with the same id stay.
                var matches = Models.ProgressiveMissionRecords.Where(mission => mission.id.Value == ack.mission_id);
                if (matches.Any()) {
                    Models.ProgressiveMissionRecords.Remove(matches.First());
                }
                // The follow-up mission is appended at the end of the list with the reply's id and
                // count, so a replaced mission changes position. An id of 0 or less adds nothing.
                if (ack.mission != null && ack.mission.id > 0) {
                    Models.ProgressiveMissionRecords.Add(new ReactivePbProgressMission_Entry(new PbProgressMission.Entry(){ id = ack.mission.id, count = ack.mission.count }));
                }
                if (onResponse != null) {
                    onResponse(ack);
                }
            },
			onError,
			withRetryOnFailure: withRetryOnFailure
		);
	}       
	/// <summary>
	/// Unlike DailyMissionComplete, the active mission is reset through the controller and the
	/// reference is kept. Lucci and cash come back as balances and are assigned rather than added,
	/// and only when the reply marks them as specified.
	/// </summary>
	public IDisposable DailyMissionRefresh(CSDailyMissionRefresh req, Action<SCDailyMissionRefresh> onResponse, Action<Exception> onError, bool withRetryOnFailure = true) {
		return SimpleTcpExpectPacketBnb<CSDailyMissionRefresh,SCDailyMissionRefresh>(
			MessageType.cs_day_mis_refresh,
			MessageType.sc_day_mis_refresh,
			req,
			DailyMissionRefresh,
	        (ack) => {
                if (Models.ActiveDailyMissionRecord.Value != null) {
                    ReactivePbDailyMissionController.Clear(Models.ActiveDailyMissionRecord.Value);
                }

                Models.DailyMissionCandidateRecords.Clear();
                ReactiveMapperTools.MapList(ack.daily_missions.candidates, Models.DailyMissionCandidateRecords);                                
                if (ack.daily_missioninfo != null) {
                    Models.DailyMissionInfoRecords.Value = new ReactivePbDailyMissionInfo(ack.daily_missioninfo);
                }   
                if (ack.lucciSpecified) {
                    Models.UserStatusRecord.lucci.Value = ack.lucci;
                }
                if (ack.cashSpecified) {
                    Models.UserStatusRecord.cash.Value = ack.cash;
                }
                if (onResponse != null) {
                    onResponse(ack);
                }
            },
			onError,
			withRetryOnFailure: withRetryOnFailure
		);
	}

	    /// <summary>
	    /// Gives the same model treatment as DailyMissionPointReward: the reward item is granted,
	    /// the claimed mission is removed by mission_id, and any follow-up mission is appended.
	    /// </summary>
	    public IDisposable ProgressiveMissionReward(CSProgressMissionReward req, Action<SCProgressMissionReward> onResponse, Action<Exception> onError, bool withRetryOnFailure = true) {
		    return SimpleTcpExpectPacketBnb<CSProgressMissionReward,SCProgressMissionReward>(
			    MessageType.cs_mis_reward,
			    MessageType.sc_mis_reward,
			    req,
			    ProgressiveMissionReward,
			    (ack) => {
				    if (ack.rewarditem != null && ack.rewarditem.item_id > 0) {
							ReactivePbUserController.AddItem(Models.UserStatusRecord, ack.rewarditem.item_id, ack.rewarditem.item_count);
						}			
                    var matches = Models.ProgressiveMissionRecords.Where(mission => mission.id.Value == ack.mission_id);
                    if (matches.Any()) {
                        Models.ProgressiveMissionRecords.Remove(matches.First());
                    }
                    if (ack.mission != null && ack.mission.id > 0) {
                        Models.ProgressiveMissionRecords.Add(new ReactivePbProgressMission_Entry(new PbProgressMission.Entry(){ id = ack.mission.id, count = ack.mission.count }));
                    }			    
				    if (onResponse != null) {
					    onResponse(ack);
				    }
			    },
			    onError,
			    withRetryOnFailure: withRetryOnFailure);
    	}

	/// <summary>
	/// Both callbacks are optional. The reply's cash is treated as the new balance and is written
	/// only when cashSpecified is set.
	/// </summary>
	public IDisposable BuyRevive(CSGameBuyRevive request, Action<SCGameBuyRevive> onResponse = null, Action<Exception> onError = null, bool withRetryOnFailure = true) {
		return SimpleTcpExpectPacketBnb<CSGameBuyRevive, SCGameBuyRevive>(
			MessageType.cs_game_buy_revive,
			MessageType.sc_game_buy_revive,
			request,
			BuyRevive,
			ack => {
				if (ack.cashSpecified) {
					Singleton<ModelManager>.Instance.UserStatusRecord.cash.Value = ack.cash;
				}
				
				if (onResponse != null) {
					onResponse(ack);
				}
			},
			onError,
			withRetryOnFailure: withRetryOnFailure
			);
	}

	/// <summary>
	/// Only one wait-state callback is held, so each call replaces the one stored before.
	/// </summary>
	public void SetDelegatePVPResultWaitState(DelegatePVPResultWaitState callBack) {
		delegatePVPResultWaitState = callBack;
	}

	/// <summary>
	/// Clears the stored wait-state callback by setting the field to null.
	/// </summary>
	public void RemoveDelegatePVPResultWaitState() {
		delegatePVPResultWaitState = null;
	}

    /// <summary>
    /// Goes over HTTP keyed by PacketType rather than over TCP. The generic Ack reply is handed to
    /// the caller without touching any model.
    /// </summary>
    public IDisposable PVPMatchInvitationRequest(MatchInvitationRequestReq req, Action<Ack> onResponse, Action<Exception> onError, bool withRetryOnFailure = true) {
		return SimpleHTTPRequest<MatchInvitationRequestReq, Ack>(
            PacketType.MATCH_INVITATION_REQUEST,
            req,
            PVPMatchInvitationRequest,
            onResponse,
            onError,
            withRetryOnFailure: withRetryOnFailure);
    }

	/// <summary>
	/// Uses the same HTTP path as the invitation request and updates no model state.
	/// </summary>
	public IDisposable PVPMatchInvitationAccept(MatchInvitationAcceptReq req, Action<Ack> onResponse, Action<Exception> onError, bool withRetryOnFailure = true) {
		return SimpleHTTPRequest<MatchInvitationAcceptReq, Ack>(
            PacketType.MATCH_INVITATION_ACCEPT,
            req,
            PVPMatchInvitationAccept,
            onResponse,
            onError,
            withRetryOnFailure: withRetryOnFailure);
    }

	/// <summary>
	/// Ladder coins and cash are assigned as balances when specified. PVPAvailableSeasonReward is
	/// then set to -1 whatever the reply holds, while ShowSeasonReward writes the server's
	/// reward_id into the same field.
	/// </summary>
	public IDisposable SeasonReward(CSSeasonReward req, Action<SCSeasonReward> onResponse, Action<Exception> onError, bool withRetryOnFailure = true) {
		return SimpleTcpExpectPacketBnb<CSSeasonReward,SCSeasonReward>(
            MessageType.cs_season_reward,
            MessageType.sc_season_reward,
            req,
            SeasonReward,
            (ack) => {
            	if (ack.ladder_coinSpecified) {
            		Models.UserStatusRecord.ladder_coin.Value = ack.ladder_coin;
            	}
            	if (ack.cashSpecified) {
            		Models.UserStatusRecord.cash.Value = ack.cash;
            	}
            	Models.PVPAvailableSeasonReward.Value = -1;           	
                if (onResponse != null) {
                    onResponse(ack);
                }
			},
			onError,
			withRetryOnFailure: withRetryOnFailure);
	}
	
	/// <summary>
	/// Stores the reply's reward_id in PVPAvailableSeasonReward, which SeasonReward later
	/// overwrites with -1 once the reward is claimed.
	/// </summary>
	public IDisposable ShowSeasonReward(CSSeasonRewardShow req, Action<SCSeasonRewardShow> onResponse, Action<Exception> onError, bool withRetryOnFailure = true) {
		return SimpleTcpExpectPacketBnb<CSSeasonRewardShow,SCSeasonRewardShow>(
            MessageType.cs_season_reward_show,
            MessageType.sc_season_reward_show,
            req,
            ShowSeasonReward,
            (ack) => {
            	Models.PVPAvailableSeasonReward.Value = ack.reward_id;
                if (onResponse != null) {
                    onResponse(ack);
                }
			},
			onError,
			withRetryOnFailure: withRetryOnFailure);
	}
	
	/// <summary>
	/// The success reply is sc_match_update, and sc_match_join_failure is registered as the failure
	/// reply. The string matches the error_code member of SCMatchJoinFailure.
	/// </summary>
	public IDisposable PVPCreateMatch(CSCreateMatch req, Action<SCMatchUpdate> onResponse = null, Action<Exception> onError = null, bool withRetryOnFailure = true) {
        return SimpleTcpExpectPacketBnbWithErrorNotify<CSCreateMatch,SCMatchUpdate,SCMatchJoinFailure>(
            MessageType.cs_create_match,
            MessageType.sc_match_update,
			MessageType.sc_match_join_failure,
			req,
			PVPCreateMatch,
			(ack) => {
                if (onResponse != null) {
                    onResponse(ack);
                }
            },
			onError,
			"error_code",
			withRetryOnFailure: withRetryOnFailure
		);
	}

	/// <summary>
	/// The sc_join_match type used as the reply here also has a bound handler below. That handler
	/// stores the packet in PVPGameMatchJoin and moves the state to MATCHING_JOIN.
	/// </summary>
	public IDisposable PVPJoinMatch(CSJoinMatch req, Action<SCJoinMatch> onResponse = null, Action<Exception> onError = null, bool withRetryOnFailure = true) {
		return SimpleTcpExpectPacketBnbWithErrorNotify<CSJoinMatch,SCJoinMatch,SCMatchJoinFailure>(
            MessageType.cs_join_match,
            MessageType.sc_join_match,
			MessageType.sc_match_join_failure,
			req,
			PVPJoinMatch,
			(ack) => {
                if (onResponse != null) {
                    onResponse(ack);
                }
            },
			onError,
			"error_code",
			withRetryOnFailure: withRetryOnFailure
			);
	}

	/// <summary>
	/// Sends without waiting for a reply, so onComplete takes no argument, and retry is off by
	/// default.
	/// </summary>
	public IDisposable PVPStayInMatch(CSStayInMatch req, Action onComplete, Action<Exception> onError, bool withRetryOnFailure = false) {
		return SimpleTcpDontExpectPacket<CSStayInMatch>(MessageType.cs_stay_in_match, req, PVPStayInMatch, onComplete: onComplete, onError: onError, withRetryOnFailure: withRetryOnFailure);
	}
	
	/// <summary>
	/// Nothing is sent until subscription, and each new subscription sends again. First completes
	/// the sequence after the single Unit from onComplete. Retry is forced off, and disposing the
	/// subscription disposes the request handle. This variant goes through
	/// MonoSingleton&lt;NetworkManager&gt;.Instance, while the other Async methods call on this.
	/// </summary>
	public IObservable<Unit> PVPStayInMatchAsync() {
		return Observable.First(Observable.Create<Unit>(ob => MonoSingleton<NetworkManager>.Instance.PVPStayInMatch(new CSStayInMatch(), () => ob.OnNext(Unit.Default), ob.OnError, false) ));
	}
	
	public IDisposable PVPQuitMatch(CSQuitMatch req, Action onComplete, Action<Exception> onError, bool withRetryOnFailure = false) {
		return SimpleTcpDontExpectPacket<CSQuitMatch>(MessageType.cs_quit_match, req, PVPQuitMatch, onComplete: onComplete, onError: onError, withRetryOnFailure: withRetryOnFailure);
	}
	
	/// <summary>
	/// Works the same way as PVPStayInMatchAsync, but for the quit message.
	/// </summary>
	public IObservable<Unit> PVPQuitMatchAsync() {
		return Observable.First(Observable.Create<Unit>(ob => PVPQuitMatch(new CSQuitMatch(), () => ob.OnNext(Unit.Default), ob.OnError, false) ));
	}
	
	public IDisposable PVPToggleMatchSlot(CSToggleMatchSlot req, Action onComplete, Action<Exception> onError, bool withRetryOnFailure = false) {
		return SimpleTcpDontExpectPacket<CSToggleMatchSlot>(MessageType.cs_toggle_match_slot, req, PVPToggleMatchSlot, onComplete: onComplete, onError: onError, withRetryOnFailure: withRetryOnFailure);
	}
	
	/// <summary>
	/// Sends the caller's request once per subscription and emits one Unit on completion.
	/// </summary>
	public IObservable<Unit> PVPToggleMatchSlotAsync(CSToggleMatchSlot req) {
		return Observable.First(Observable.Create<Unit>(ob => PVPToggleMatchSlot(req, () => ob.OnNext(Unit.Default), ob.OnError, false) ));
	}
	
	public IDisposable PVPMoveMatchSlot(CSMoveMatchSlot req, Action onComplete, Action<Exception> onError, bool withRetryOnFailure = false) {
		return SimpleTcpDontExpectPacket<CSMoveMatchSlot>(MessageType.cs_move_match_slot, req, PVPMoveMatchSlot, onComplete: onComplete, onError: onError, withRetryOnFailure: withRetryOnFailure);
	}

	/// <summary>
	/// Sends the caller's request once per subscription and emits one Unit on completion.
	/// </summary>
	public IObservable<Unit> PVPMoveMatchSlotAsync(CSMoveMatchSlot req) {
		return Observable.First(Observable.Create<Unit>(ob => PVPMoveMatchSlot(req, () => ob.OnNext(Unit.Default), ob.OnError, false) ));
	}

	public IDisposable PVPToggleMatchReady(CSToggleMatchReady req, Action onComplete = null, Action<Exception> onError = null, bool withRetryOnFailure = false) {
		return SimpleTcpDontExpectPacket<CSToggleMatchReady>(MessageType.cs_toggle_match_ready, req, PVPToggleMatchReady, onComplete: onComplete, onError: onError, withRetryOnFailure: withRetryOnFailure);
	}
	
	/// <summary>
	/// Sends the caller's request once per subscription and emits one Unit on completion.
	/// </summary>
	public IObservable<Unit> PVPToggleMatchReadyAsync(CSToggleMatchReady req) {
		return Observable.First(Observable.Create<Unit>(ob => PVPToggleMatchReady(req, () => ob.OnNext(Unit.Default), ob.OnError, false) ));
	}
	
	/// <summary>
	/// Shared by the deny and cancel wrappers below. Each wrapper fills exactly one of match_id or
	/// slot_index and sets its matching Specified flag, so the message names one target.
	/// </summary>
	private IDisposable _PVPCancelInvitation(CSMatchInvitationCancel req, Action onComplete = null, Action<Exception> onError = null, bool withRetryOnFailure = false) {
		return SimpleTcpDontExpectPacket<CSMatchInvitationCancel>(MessageType.cs_match_invitation_cancel, req, _PVPCancelInvitation, onComplete: onComplete, onError: onError, withRetryOnFailure: withRetryOnFailure);
	}
	
	/// <summary>
	/// Denies an invitation by match id, sending a single cancel message on subscription.
	/// </summary>
	public IObservable<Unit> PVPDenyInvitationAsync(string i_match_id) {
		return Observable.First(Observable.Create<Unit>(ob => _PVPCancelInvitation(new CSMatchInvitationCancel() { match_id = i_match_id, match_idSpecified = true }, () => ob.OnNext(Unit.Default), ob.OnError, false) ));
	}
		
	/// <summary>
	/// Cancels the invitation in a room slot. The int index is cast to uint for the message, and
	/// the observable completes after the send finishes.
	/// </summary>
	public IObservable<Unit> PVPCancelInvitationAsync(int i_slot_index, IObservable<Unit> overloadOnException = null) {
		return Observable.First(Observable.Create<Unit>(ob => _PVPCancelInvitation(new CSMatchInvitationCancel() { slot_index = (uint)i_slot_index, slot_indexSpecified = true }, () => ob.OnNext(Unit.Default), ob.OnError, false) ));
	}
	
	/// <summary>
	/// Retry defaults to true here, unlike the match-room toggles above.
	/// </summary>
	public IDisposable PVPToggleMatchShopping(CSToggleMatchShopping req, Action onComplete = null, Action<Exception> onError = null, bool withRetryOnFailure = true) {
		return SimpleTcpDontExpectPacket<CSToggleMatchShopping>(MessageType.cs_toggle_match_shopping, req, PVPToggleMatchShopping, onComplete: onComplete, onError: onError, withRetryOnFailure: withRetryOnFailure);
	}
	
	/// <summary>
	/// Retry defaults to true. Any start confirmation arrives through the sc_match_start handler
	/// below, not through onComplete.
	/// </summary>
	public IDisposable PVPMatchStart(CSMatchStart req, Action onComplete = null, Action<Exception> onError = null, bool withRetryOnFailure = true) {
		return SimpleTcpDontExpectPacket<CSMatchStart>(MessageType.cs_match_start, req, PVPMatchStart, onComplete: onComplete, onError: onError, withRetryOnFailure: withRetryOnFailure);
	}

	/// <summary>
	/// The whole reply is stored as PVPMatchSettingInformation before onLoad runs.
	/// </summary>
	public IDisposable MatchAvailableModes(CSMatchAvailableModes req, Action<SCMatchAvailableModes> onLoad = null, Action<Exception> onError = null, bool withRetryOnFailure = true) {
		return SimpleTcpExpectPacketBnb<CSMatchAvailableModes,SCMatchAvailableModes>(
            MessageType.cs_match_available_modes,
            MessageType.sc_match_available_modes,
            req,
            MatchAvailableModes,
            (ack) => {
				Singleton<ModelManager>.Instance.PVPMatchSettingInformation.Value = ack;
				if (onLoad != null) {
					onLoad(ack);
				}
			},
			onError,
			withRetryOnFailure: withRetryOnFailure
        );
	}

	/// <summary>
	/// The cancellation is confirmed with sc_match_join_failure, the same message type the bound
	/// handler below turns into state changes.
	/// </summary>
	public IDisposable PVPCancelJoinMatch(CSCancelJoinMatch req, Action<SCMatchJoinFailure> onResponse = null, Action<Exception> onError = null, bool withRetryOnFailure = true) {
		return SimpleTcpExpectPacketBnb<CSCancelJoinMatch,SCMatchJoinFailure>(
            MessageType.cs_cancel_join_match,
            MessageType.sc_match_join_failure,
            req,
            PVPCancelJoinMatch,
            (ack) => {
                if (onResponse != null) {
                    onResponse(ack);
                }
            },
            onError,
			withRetryOnFailure: withRetryOnFailure
        );
	}

	/// <summary>
	/// Maps the failure code onto a PVP game state or a message window. Any code not listed is
	/// ignored.
	/// </summary>
	[PacketBind(MessageType.sc_match_join_failure, TransportProtocol.kTcp)]
	private void OnPacketReceived(SCMatchJoinFailure ack) {
		var code = (ErrorNum)ack.error_code;

		switch (code) {
			case ErrorNum.EC_GAME_MATCH_NOT_REQUESTED:
			case ErrorNum.EC_GAME_MATCH_CANCELLED:
			case ErrorNum.EC_GAME_MATCH_FAIL_MATCHING:
			case ErrorNum.EC_GAME_MATCH_NOT_FOUND: {
                ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, PVPGameState.MATCHING_QUIT);
				break;
			}
			// A match already made sends the player back to the waiting room.
			case ErrorNum.EC_GAME_MATCH_ALREADY_MATCHED: {
                ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, PVPGameState.WAITING_ROOM);
				break;
			}
			// The state passes through MATCHING_QUIT before ending at MATCHING_JOIN, so observers
			// see a quit transition followed by a join.
			case ErrorNum.EC_GAME_MATCH_ALREADY_REQUESTED: {
				ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, PVPGameState.MATCHING_QUIT);
                ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, PVPGameState.MATCHING_JOIN);
				break;
			}
			// Codes for missing clovers or currency only show a window and leave the game state
			// unchanged.
			case ErrorNum.GAME_START_FAIL_NEEDCLOVER:
			case ErrorNum.NOT_ENOUGH_KRW:
			case ErrorNum.NOT_ENOUGH_LADDERCOIN:
			case ErrorNum.NOT_ENOUGH_FRIENDCOIN:
			case ErrorNum.NOT_ENOUGH_CASH:
			case ErrorNum.NOT_ENOUGH_LUCCI: {
				// The text key is the enum member's name, so NOT_ENOUGH_CASH looks up
				// I18N.Get("NOT_ENOUGH_CASH").
				MonoSingleton<UIManager>.Instance.MessageWindow(I18N.Get(((ErrorNum)ack.error_code).ToString()), null, null);
				break;
			}
		}
	}

	[PacketBind(MessageType.sc_join_match, TransportProtocol.kTcp)]
	private void OnPacketReceived(SCJoinMatch ack) {
        // The join data is stored before the state change, so observers reacting to MATCHING_JOIN
        // can already read it.
        Singleton<ModelManager>.Instance.PVPGameMatchJoin.Value = ack;
        ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, PVPGameState.MATCHING_JOIN);
	}
	
	[PacketBind(MessageType.sc_quit_match, TransportProtocol.kTcp)]
	public void OnPacketReceived(SCQuitMatch ack) {
		// The end info is stored before the state moves to OUT_OF_GAME. The room info and ladder
		// gacha items are then cleared.
		Singleton<ModelManager>.Instance.PVPGameEndInfo.Value = ack;
        ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, PVPGameState.OUT_OF_GAME);	
        Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value = null;
        _unsetLadderGachaItems();
	}

	[PacketBind(MessageType.sc_match_start, TransportProtocol.kTcp)]
	private void OnPacketReceived(SCMatchStart ack) {
        // The start info is stored before the state moves to IN_THE_GAME.
        Singleton<ModelManager>.Instance.PVPGameStartInfo.Value = ack;
		ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, PVPGameState.IN_THE_GAME);

		// The clover count is assigned outright from the reply, while cash and lucci below change
		// by the deltas the server marks as specified.
		Singleton<ModelManager>.Instance.UserStatusRecord.clover.Value = (int)ack.exp.clover_amount;

		if (ack.cash_deltaSpecified) {
			Singleton<ModelManager>.Instance.UserStatusRecord.cash.Value += ack.cash_delta;
		}
		if (ack.lucci_deltaSpecified) {
			Singleton<ModelManager>.Instance.UserStatusRecord.lucci.Value += ack.lucci_delta;
		}
		
		// Experience is assigned and the level is then derived from it. The exp is cast to int for
		// the level-table lookup, and the resulting level is cast to short for the record.
		Singleton<ModelManager>.Instance.UserStatusRecord.exp.Value = ack.exp.exp;
		Singleton<ModelManager>.Instance.UserStatusRecord.level.Value = (short)PlayerLevelMasterController.LookupByExp(Singleton<ModelManager>.Instance.PlayerLevelsMaster, (int)ack.exp.exp).level;

		// Cleared at match start, so a quit flag left from an earlier match does not carry over.
		Singleton<ModelManager>.Instance.HasQuitTheMatch.Value = false;
	}
}

}
