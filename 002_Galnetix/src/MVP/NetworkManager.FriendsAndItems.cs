/*
 * Client-side request wrappers for friends, inventory items, mail and missions, each updating the
 * local model state from the server's reply. Friend calls go through SimpleHTTPRequest and the
 * other calls through SimpleTcpExpectPacketBnb. Each wrapper passes the packet types, the request,
 * the method itself and a success lambda. That lambda first writes the reply into the shared
 * records reached through Models and Singleton<ModelManager>.Instance, and only then runs the
 * caller's callback, so listeners already see the updated model. Friend actions check the matching
 * local list before sending, and mail receiving shares one apply step between success and
 * partial-failure replies.
 */
using System;
using UniLinq;
using Newtonsoft.Json;
using ixtaro;
using protocolib;
using UniRx;
using UnityEngine;


namespace MVP
{
    public partial class NetworkManager : MonoSingleton<NetworkManager>
    {
		/// <summary>
		/// Accepting works only on an entry in AcceptableFriends, the list
		/// FriendRequestReceivedList fills. If no entry has the login id, onError gets an
		/// InvalidOperationException synchronously, no request is sent, and Disposable.Empty is
		/// returned.
		/// </summary>
		public IDisposable FriendRequestAccept( FriendRequestAcceptReq req, Action<FriendRequestAcceptAck> onResponse, Action<Exception> onError, bool withRetryOnFailure = true )
		{
			ReactiveFriendInfo friend = null;
			var owner = Singleton<ModelManager>.Instance.AcceptableFriends.Where( other => other.login_id == req.other_login_id );
			if(!owner.Any())
			{
				if(onError != null)
					onError( new InvalidOperationException( "friend : " + req.other_login_id + " is not exists on the acceptable list" ) );
				return Disposable.Empty;
			}

			// The matched object is captured before sending, so the success lambda removes that
			// exact instance rather than searching again.
			friend = owner.First();
			return SimpleHTTPRequest(
				PacketType.FRIEND_REQUEST_ACCEPT,
				req,
			    FriendRequestAccept,
				( FriendRequestAcceptAck ack ) => {
					// The entry moves between lists: it is removed from the pending list, and a
					// new record built from the server's ack.friend, not the old pending object,
					// is added to GameFriends.
					Singleton<ModelManager>.Instance.AcceptableFriends.Remove( friend );
					Singleton<ModelManager>.Instance.GameFriends.Add( new ReactiveFriendInfo(ack.friend.ToFriendInfo()) );

					Debug.Log( "Friend request accepted : " + JsonConvert.SerializeObject(req) );
					if(onResponse != null)
						onResponse( ack );
				},
				onError,
				true,
				withRetryOnFailure );
		}

		/// <summary>
		/// Mirrors FriendRequestAccept: same lookup in AcceptableFriends and same early failure,
		/// but success only drops the entry without adding a friend.
		/// </summary>
		public IDisposable FriendRequestDeny( FriendRequestDenyReq req, Action<FriendRequestDenyAck> onResponse, Action<Exception> onError, bool withRetryOnFailure = true )
		{
			ReactiveFriendInfo friend = null;
			var owner = Singleton<ModelManager>.Instance.AcceptableFriends.Where( other => other.login_id == req.other_login_id );
			if(!owner.Any())
			{
				if(onError != null)
					onError( new InvalidOperationException( "friend : " + req.other_login_id + " is not exists on the acceptable list" ) );
				return Disposable.Empty;
			}

			friend = owner.First();
			return SimpleHTTPRequest(
					PacketType.FRIEND_REQUEST_DENY,
					req,
					FriendRequestDeny,
					( FriendRequestDenyAck ack ) => {
					Singleton<ModelManager>.Instance.AcceptableFriends.Remove( friend );

					Debug.Log( "Friend request denied : " + JsonConvert.SerializeObject(req) );
					if(onResponse != null)
						onResponse( ack );
				},
				onError,
				true,
				withRetryOnFailure );
		}

		/// <summary>
		/// Cancels an outgoing request, so the lookup and removal use AwaitingAcceptionFriends, the
		/// list FriendRequestSentList fills.
		/// </summary>
		public IDisposable FriendRequestCancel( FriendRequestCancelReq req, Action<FriendRequestCancelAck> onResponse, Action<Exception> onError, bool withRetryOnFailure = true )
		{
			ReactiveFriendInfo friend = null;
			var owner = Singleton<ModelManager>.Instance.AwaitingAcceptionFriends.Where( other => other.login_id == req.other_login_id );
			if(!owner.Any())
			{
				if(onError != null)
					onError( new InvalidOperationException( "friend : " + req.other_login_id + " is not exists on the awaiting acception list" ) );
				return Disposable.Empty;
			}

			friend = owner.First();
			return SimpleHTTPRequest(
				PacketType.FRIEND_REQUEST_CANCEL,
				req,
				FriendRequestCancel,
				( FriendRequestCancelAck ack ) => {
					Singleton<ModelManager>.Instance.AwaitingAcceptionFriends.Remove( friend );

					Debug.Log( "Friend request accepted : " + JsonConvert.SerializeObject(req) );
					if(onResponse != null)
						onResponse( ack );
				},
				onError,
				true,
				withRetryOnFailure );
		}

		/// <summary>
		/// Needs the login id to be in GameFriends; on success that captured entry is removed
		/// locally.
		/// </summary>
		public IDisposable RemoveFriend( FriendRemoveReq req, Action<FriendRemoveAck> onResponse, Action<Exception> onError, bool withRetryOnFailure = true )
		{
			ReactiveFriendInfo friend = null;
			var filtered = Singleton<ModelManager>.Instance.GameFriends.Where( other => other.login_id == req.other_login_id );
			if(!filtered.Any())
			{
				if(onError != null)
					onError( new InvalidOperationException( "friend : " + req.other_login_id + " is not exists on the list" ) );
				return Disposable.Empty;
			}

			friend = filtered.First();
			return SimpleHTTPRequest(
				PacketType.FRIEND_REMOVE,
				req,
				RemoveFriend,
				( FriendRemoveAck ack ) => {
					Singleton<ModelManager>.Instance.GameFriends.Remove( friend );
					Debug.Log( "Friend request accepted : " + JsonConvert.SerializeObject(req) );
					if(onResponse != null)
						onResponse( ack );
				},
				onError,
				true,
				withRetryOnFailure );
		}

		/// <summary>
		/// Converts each listed entry with ToFriendInfo and maps the array onto
		/// AwaitingAcceptionFriends, which FriendRequestCancel later checks against.
		/// </summary>
		public IDisposable FriendRequestSentList( FriendRequestSentListReq req, Action<FriendRequestSentListAck> onResponse, Action<Exception> onError, bool withRetryOnFailure = true )
		{
			return SimpleHTTPRequest(
				PacketType.FRIEND_REQ_SENT_LIST,
				req,
				FriendRequestSentList,
				( FriendRequestSentListAck ack ) =>
				{
					ReactiveMapperTools.MapList(ack.list.Select( friend => friend.ToFriendInfo() ).ToArray(), Singleton<ModelManager>.Instance.AwaitingAcceptionFriends);
					if(onResponse != null)
						onResponse( ack );
				},
				onError,
				true,
				withRetryOnFailure );
		}

		/// <summary>
		/// Same as FriendRequestSentList but maps onto AcceptableFriends, the list consulted by
		/// accept and deny.
		/// </summary>
		public IDisposable FriendRequestReceivedList( FriendRequestReceivedListReq req, Action<FriendRequestReceivedListAck> onResponse, Action<Exception> onError, bool withRetryOnFailure = true )
		{
			return SimpleHTTPRequest(
				PacketType.FRIEND_REQ_RECVD_LIST,
				req,
				FriendRequestReceivedList,
				( FriendRequestReceivedListAck ack ) =>
				{
					ReactiveMapperTools.MapList(ack.list.Select( friend => friend.ToFriendInfo() ).ToArray(), Singleton<ModelManager>.Instance.AcceptableFriends);
					if(onResponse != null)
						onResponse( ack );
				},
				onError,
				true,
				withRetryOnFailure );
		}
		#region Payment
		public IDisposable InvenSize(CSShopBuyInvenSize request, Action<SCShopBuyInvenSize> onResponse = null, Action<Exception> onError = null, bool withRetryOnFailure = true)
        {
            // The server replies with the new inventory capacity; cash is written only when the
            // reply marks it as present, so an absent field leaves the local cash unchanged.
            return SimpleTcpExpectPacketBnb<CSShopBuyInvenSize, SCShopBuyInvenSize>(Fun.MessageType.cs_shop_buy_inven_size, Fun.MessageType.sc_shop_buy_inven_size, request, InvenSize,
            ((SCShopBuyInvenSize ack) =>
            {
                Models.UserStatusRecord.inventory_capacity.Value = ack.capacity;
                if (ack.cashSpecified)
                    Models.UserStatusRecord.cash.Value = ack.cash;
                if (onResponse != null)
                    onResponse(ack);
            }), onError, true, withRetryOnFailure);
        }
        #endregion
        #region UncategorizedAction

        public IDisposable EquipItem(CSItemEquip request, Action<SCItemEquip> onLoad = null, Action<Exception> onError = null, bool withRetryOnFailure = true)
        {
            return SimpleTcpExpectPacketBnb<CSItemEquip, SCItemEquip>(Fun.MessageType.cs_item_equip, Fun.MessageType.sc_item_equip, request, EquipItem,
                (SCItemEquip ack) =>
                {
                    Debug.Log( JsonConvert.SerializeObject(ack) );

                    // The character is found by the slot id in the reply; if none matches, only
                    // the inventory item below is updated.
                    var character = ReactivePbCharacterController.GetBySlotId(Models.CharacterStatusRecords, ack.character.char_slot);
                    if(character != null)
                    {
                        // The item index currently stored for the requested equip slot must be
                        // read before the EquipItem calls below overwrite the slots. Otherwise the
                        // previously worn item would never be marked unequipped.
                        int index_on_storage = ReactivePbCharacterController.GetEquipmentItemIndex(character, (int)request.equipslot);
                        var originalEquipment = ReactivePbItemController.Get(Models.InventoryRecords, index_on_storage);
                        if(originalEquipment != null)
                            originalEquipment.item_slot.Value = SlotType.ST_UNEQUIPPED;
                        // All five slots are rewritten from the reply; a missing slot message
                        // becomes item index 0 for that slot.
                        ReactivePbCharacterController.EquipItem(character, ack.hat == null ? 0 : ack.hat.item_idx, SlotType.ST_HAT);
                        ReactivePbCharacterController.EquipItem(character, ack.wing == null ? 0 : ack.wing.item_idx, SlotType.ST_WING);
                        ReactivePbCharacterController.EquipItem(character, ack.bubble == null ? 0 : ack.bubble.item_idx, SlotType.ST_BUBBLE);
                        ReactivePbCharacterController.EquipItem(character, ack.background == null ? 0 : ack.background.item_idx, SlotType.ST_BACKGROUND);
                        ReactivePbCharacterController.EquipItem(character, ack.sha == null ? 0 : ack.sha.item_idx, SlotType.ST_SHA);
                    }
                    // Refreshes the inventory record named by ack.inven with the server's copy,
                    // whether or not a character was found.
                    var inven = ReactivePbItemController.Get(Models.InventoryRecords, ack.inven.item_idx);
                    if(inven != null)
                        inven.Map(ack.inven);

                    if(onLoad != null)
                        onLoad(ack);
                }, onError, true, withRetryOnFailure);
		}

		public IDisposable SellItem(CSItemSell request, Action<SCItemSell> onLoad = null, Action<Exception> onError = null, bool withRetryOnFailure = true)
        {
            return SimpleTcpExpectPacketBnb<CSItemSell, SCItemSell>(Fun.MessageType.cs_item_sell, Fun.MessageType.sc_item_sell, request, SellItem,
                (SCItemSell ack) =>
                {
                    // A missing sell_item_idx is only logged; lucci may still be updated, but no
                    // inventory entry is removed.
                    if(!ack.sell_item_idxSpecified)
                        Debug.LogError("sell_item_idx must be specified!");

                    if(ack.lucciSpecified)
                        Models.UserStatusRecord.lucci.Value = ack.lucci;
                    if(ack.sell_item_idxSpecified)
                        Models.InventoryRecords.Remove(ack.sell_item_idx);

                    if(onLoad != null)
                        onLoad(ack);
                }, onError, true, withRetryOnFailure);
        }

        public IDisposable ManufactureItem(CSItemManufacture request, Action<SCItemManufacture> onLoad = null, Action<Exception> onError = null, bool withRetryOnFailure = true)
		{
            return SimpleTcpExpectPacketBnb<CSItemManufacture, SCItemManufacture>(Fun.MessageType.cs_item_manufacture, Fun.MessageType.sc_item_manufacture, request, ManufactureItem,
                (SCItemManufacture ack) =>
				{
                    // The made item and the materials taken (a used-up one with a count of 0).
                    foreach(var update in ack.getitems)
                        ReactivePbItemController.UpdateItem(Models.InventoryRecords, update);
                    if(ack.lucciSpecified)
                        Models.UserStatusRecord.lucci.Value = ack.lucci;

                    if(onLoad != null)
                        onLoad(ack);
                }, onError, true, withRetryOnFailure);
        }

		/// <summary>
		/// The mileage is assigned even when the reply lacks it, after only logging an error, so
		/// the record then takes the field's default value.
		/// </summary>
		public IDisposable UpdateItemEnhanceBonusMileage(CSEnhanceItemMileage request, Action<SCEnhanceItemMileage> onLoad = null, Action<Exception> onError = null, bool withRetryOnFailure = true)
		{
			return SimpleTcpExpectPacketBnb<CSEnhanceItemMileage, SCEnhanceItemMileage>(Fun.MessageType.cs_enhance_item_mileage, Fun.MessageType.sc_enhance_item_mileage, request, UpdateItemEnhanceBonusMileage,
				(SCEnhanceItemMileage ack) =>
				{
					if(!ack.enhance_mileageSpecified)
						Debug.LogError("enhance_mileage must be specified!");
					Models.ItemEnhanceMileageBasisPoint.Value = ack.enhance_mileage;

					if(onLoad != null)
						onLoad(ack);
				}, onError, true, true);
		}

		public IDisposable EnhanceItem(CSEnhanceItem request, Action<SCEnhanceItem> onLoad = null, Action<Exception> onError = null, bool withRetryOnFailure = true)
		{
			return SimpleTcpExpectPacketBnb<CSEnhanceItem, SCEnhanceItem>(Fun.MessageType.cs_enhance_item, Fun.MessageType.sc_enhance_item, request, EnhanceItem,
				(SCEnhanceItem ack) =>
				{
					// On success the stored mileage resets to 0 and the enhanced item's level
					// rises by one, for example 3 to 4. On failure the mileage becomes the
					// server's accumulated value.
					if(ack.success)
					{
						Models.ItemEnhanceMileageBasisPoint.Value = 0;
						var target = ReactivePbItemController.Get(Models.InventoryRecords, request.parts_item_idx);
						// If the requested item is not in the inventory, the exception escapes the
						// lambda before lucci, material removal and onLoad run.
						if(target != null)
							target.item_level.Value++;
						else
							throw new InvalidOperationException("Invalid item-index has been requested! (index:" + request.parts_item_idx + ")");
					}
					else
					{
						Models.ItemEnhanceMileageBasisPoint.Value = ack.enhance_mileage;
					}
					if(ack.lucciSpecified)
						Models.UserStatusRecord.lucci.Value = ack.lucci;
					// The material item is consumed on both success and failure, so it is removed
					// from the inventory either way.
					Models.InventoryRecords.Remove(request.material_item_idx);
					if(onLoad != null)
						onLoad(ack);
				}, onError, true, withRetryOnFailure);
		}
		#endregion


		#region Mail
		public IDisposable MailList( CSMailList req, Action<SCMailList> onResponse, Action<Exception> onError, bool withRetryOnFailure = true )
		{
			return SimpleTcpExpectPacketBnb(
			Fun.MessageType.cs_mail_list, Fun.MessageType.sc_mail_list,
			req,
			MailList,
			( SCMailList ack ) =>
			{
					// User and system mails are tagged with their box type and the requested mail
					// type, concatenated, and sorted by date ascending. OrderBy is stable, so on
					// equal dates user mails stay ahead of system mails.
					var mails = ack.user_mails.Select(mail => new MailRecord(mail, ixtaro.MailBoxType.MBT_USER, req.mail_type))
					.Concat(ack.system_mails.Select(mail => new MailRecord(mail, ixtaro.MailBoxType.MBT_SYSTEM, req.mail_type)))
					.OrderBy(mail => mail.date);
				
					ReactiveMapperTools.MapList(mails.ToArray(), Models.MailsRecord);

					// The count is reset to the size of the freshly mapped list, replacing any
					// value set by a mail notification.
					Models.MailCountRecord.Value = Models.MailsRecord.Count;
					if(onResponse != null)
						onResponse( ack );
				},
			onError,
			true,
			withRetryOnFailure );
		}

		/// <summary>
		/// Collects the id of every loaded mail in the given box and receives them in one request.
		/// With no matching mail the request goes out with an empty id list.
		/// </summary>
		public IDisposable ReceiveMailAll( ixtaro.MailBoxType type, Action<SCMailReceive> onResponse, Action<Exception> onError, bool withRetryOnFailure = true )
		{
			var allMails = Singleton<ModelManager>.Instance.MailsRecord;
			var ids = allMails.Where( mail => mail.boxType == type )
							.Select( mail => mail.mail_id )
							.ToArray();

			CSMailReceive req = new CSMailReceive();
			req.mailbox_type = type;
			req.mail_id_list.AddRange(ids);

			return MonoSingleton<NetworkManager>.Instance.ReceiveMail( req, onResponse, onError, withRetryOnFailure );
		}

		public IDisposable ReceiveMail( CSMailReceive req, Action<SCMailReceive> onResponse, Action<Exception> onError, bool withRetryOnFailure = true )
		{
			return SimpleTcpExpectPacketBnb(
					Fun.MessageType.cs_mail_receive, Fun.MessageType.sc_mail_receive,
					req,
					ReceiveMail,
					( SCMailReceive ack ) => {

						_applyReceivedMails( ack );

						if(onResponse != null)
							onResponse( ack );
					},
					( Exception ex ) => {

						// A partial-receive error still carries a reply in the exception. Those
						// mails and items are applied to the model before the error is passed on,
						// so local state matches what the server actually delivered.
						if(ex is BnbNetworkException)
						{
							var nex = ex as BnbNetworkException;
							if(nex.ErrorNum == protocolib.ErrorNum.ECMAILBOXPARTIALLYRECEIVED)
							{
								_applyReceivedMails( nex.Ack as SCMailReceive );
							}
						}

						if(onError != null)
							onError( ex );
					},
					true,
					withRetryOnFailure );
		}

		/// <summary>
		/// The received ids become a set, and the remaining mails are the loaded ones whose id is
		/// not in it. For example, loaded ids 1, 2 and 3 with a reply listing 1 and 3 leave mail 2,
		/// and the count drops by 2.
		/// </summary>
		private void _applyReceivedMails( SCMailReceive ack )
		{
			var receivedList = ack.mail_list.Select( mail => mail.mail_id ).Distinct().ToHashSet();
			// This query is lazy; it is evaluated only at Any and ToArray below, against
			// MailsRecord as it stands then.
			var remainingMails = Models.MailsRecord.Where( seek => !receivedList.Contains( seek.mail_id ) );

			if(ack.mail_list != null)
				Singleton<ModelManager>.Instance.MailCountRecord.Value -= ack.mail_list.Count;
			if(ack.inventory_update != null)
				foreach(var item in ack.inventory_update)
					ReactivePbItemController.UpdateItem( Singleton<ModelManager>.Instance.InventoryRecords, item );

			// When nothing remains, the list is cleared explicitly instead of being mapped from an
			// empty array.
			if(remainingMails.Any())
				ReactiveMapperTools.MapList( remainingMails.ToArray(), Models.MailsRecord );
			else
				Models.MailsRecord.Clear();
		}

		/// <summary>
		/// The attribute names the server's mail notification message and the TCP transport for
		/// this handler. The notification overwrites the mail count directly.
		/// </summary>
		[PacketBind( Fun.MessageType.sc_mail_notify, Fun.TransportProtocol.kTcp )]
		public void OnPacketReceived( SCMailNotification notify )
		{
			Singleton<ModelManager>.Instance.MailCountRecord.Value = notify.mail_count;
		}
		#endregion

		/// <summary>
		/// onLoad has no default here and is invoked without a null check, so callers must supply
		/// it. The mission list is mapped only when the reply includes it.
		/// </summary>
		public IDisposable MissionList(CSMissionList request, Action<SCMissionList> onLoad, Action<Exception> onError = null, bool withRetryOnFailure = true)
		{
			return SimpleTcpExpectPacketBnb<CSMissionList, SCMissionList>(Fun.MessageType.cs_mis_list, Fun.MessageType.sc_mis_list, request, MissionList,
				(SCMissionList ack) => {
					if(ack.missions != null)
						ReactiveMapperTools.MapList(ack.missions.missions, Models.ProgressiveMissionRecords);

					onLoad(ack);
				}, onError, true, withRetryOnFailure);
		}

		/// <summary>
		/// Each part of the reply is optional, and only the parts present overwrite their records;
		/// absent parts leave the previous values in place. onLoad is called unconditionally, as in
		/// MissionList.
		/// </summary>
		public IDisposable DailyMissionList(CSDailyMissionList request, Action<SCDailyMissionList> onLoad, Action<Exception> onError = null, bool withRetryOnFailure = true)
		{
			return SimpleTcpExpectPacketBnb<CSDailyMissionList, SCDailyMissionList>(Fun.MessageType.cs_day_mis_list, Fun.MessageType.sc_day_mis_list, request, DailyMissionList,
				(SCDailyMissionList ack) => {
					if(ack.info != null)
						Models.DailyMissionInfoRecords.Value = new ReactivePbDailyMissionInfo(ack.info);
					if(ack.daily_missions != null)
					{
						if(ack.daily_missions.current != null)
							Models.ActiveDailyMissionRecord.Value = new ReactivePbDailyMission(ack.daily_missions.current);

						if(ack.daily_missions.candidates != null)
							ReactiveMapperTools.MapList(ack.daily_missions.candidates, Models.DailyMissionCandidateRecords);
					}

					onLoad(ack);
				}, onError, true, withRetryOnFailure);
		}

		public IDisposable DailyMissionSelect( CSDailyMissionSelect req, Action<SCDailyMissionSelect> onResponse, Action<Exception> onError, bool withRetryOnFailure = true )
		{
			return SimpleTcpExpectPacketBnb(
				Fun.MessageType.cs_day_mis_select, Fun.MessageType.sc_day_mis_select,
				req,
				DailyMissionSelect,
				( SCDailyMissionSelect ack ) => {
					// Choosing a daily mission makes it the active one and empties the candidate
					// list, since the candidates are no longer offered.
					Models.ActiveDailyMissionRecord.Value = new ReactivePbDailyMission( ack.daily_mission );
					Models.DailyMissionCandidateRecords.Clear();
					if(onResponse != null)
						onResponse( ack );
				},
				onError,
				true,
				withRetryOnFailure );
		}

		public IDisposable DailyMissionGiveUp( CSDailyMissionGiveup req, Action<SCDailyMissionGiveup> onResponse, Action<Exception> onError, bool withRetryOnFailure = true )
		{
			return SimpleTcpExpectPacketBnb(
				Fun.MessageType.cs_day_mis_giveup,Fun.MessageType.sc_day_mis_giveup,
				req,
				DailyMissionGiveUp,
				( SCDailyMissionGiveup ack ) => {
					// The active mission must be set when this reply arrives, because its Value is
					// disposed before being cleared. The candidate list is then cleared and
					// refilled from the reply.
					Models.ActiveDailyMissionRecord.Value.Dispose();
					Models.ActiveDailyMissionRecord.Value = null;
					Models.DailyMissionCandidateRecords.Clear();
					ReactiveMapperTools.MapList( ack.daily_missions.candidates, Models.DailyMissionCandidateRecords );
					if(onResponse != null)
						onResponse( ack );
				},
				onError,
				true,
				withRetryOnFailure );
		}
	}
}
