using UnityEngine;
using System;
using System.Collections.Generic;
using Fun;
using ixtaro;
using funapi.network.fun_message;
using Newtonsoft.Json;
using UniRx;
using LitJson;
using UniLinq;


namespace MVP
{
	public partial class NetworkManager : MonoSingleton<NetworkManager>
	{
		public delegate void DelegateGetWaitTime(int waitTime);

		public delegate void DelegatePVPResultWaitState(int slotNo, PLAYERSTATE state);

		public delegate IObservable<bool> ObserveConfirmDelegate(string message, System.Threading.CancellationToken canceller = default, string confirmButtonText = null, string denyButtonText = null);

		public delegate IObservable<Unit> ObserveNotificationAcceptedDelegate(string message, System.Threading.CancellationToken canceller, string buttonText);


		// GameEnd, ItemManufacture, GetMail, SCDailyMissionList, SCMissionPointReward and the
		// two-argument ShopBuy below repeat EndGame, ManufactureItem, MailList, DailyMissionList,
		// DailyMissionPointReward and ShopBuy of the other pieces, on a request API
		// (connection.Request(new Message(...))) and mail records that the client does not have, so
		// they are left out of the build (README, "Left out of the build").
#if NETWORKMANAGER_MESSAGE_REQUESTS
		public IObservable<SCGameEnd> GameEnd (CSGameEnd arg, Action<SCGameEnd> onResponse = null, Action<Exception> onError = null)
		{
			var request = connection.Request(new Message(MessageType.cs_game_end, arg))
				.Select(result => (SCGameEnd)result);

			return request
				.Do(ack => {
					// create delta info
					var clientInfo = new SCGameEndEx(ack);

					// Deltas are taken against the cached records before they are overwritten
					// further down, so this block must stay ahead of the updates. For example, a
					// cached exp of 120 and a server exp of 150 give a delta of 30.
					ReactivePbCharacter downloadedData = ReactivePbCharacterController.Get(Models.CharacterStatusRecords, ack.character.char_slot);
					if(downloadedData != null)
					{
						// The delta is computed from the new SCGameEndEx copy, but the old value
						// comes from the cached reactive record.
						clientInfo.char_exp_delta = clientInfo.character.char_exp - downloadedData.char_exp.Value;
						clientInfo.char_level_delta = clientInfo.character.char_level - downloadedData.char_level.Value;
					}
					else
					{
						// With no cached record for this slot there is nothing to compare against,
						// so the deltas are reported as zero.
						clientInfo.char_exp_delta = 0;
						clientInfo.char_level_delta = 0;
					}
					// The stored level is read here before it is overwritten, and it is read again
					// for the level-up check, so both must stay above the user update.
					clientInfo.exp_delta = ack.exp - Models.UserStatusRecord.exp.Value;
					// The subtraction is cast to short, so a level drop gives a negative delta.
					clientInfo.level_delta = (short)(ack.level - Models.UserStatusRecord.level.Value);


					// -- for Quest Screen.
					Models.LastOpenedProceedingStage.Value = 0;


					// A level change in either direction sets the level-up flag, because the check
					// is inequality rather than greater-than.
					if (Models.UserStatusRecord.level.Value != ack.level)
					{
						// for UI
						Models.IsLevelUp.Value = true;
					}
					
					
					// result ui
					Models.LastAdventureModeLeaveInfo.Value = clientInfo;
					
					
					// char
					if(Models.CharacterStatusRecords.TryGetValue(ack.character.char_slot, out downloadedData))
					{
						downloadedData.char_exp.Value = ack.character.char_exp;
						downloadedData.char_level.Value = ack.character.char_level;
						downloadedData.char_enhanced_level.Value = ack.character.char_enhanced_level;
					}
					
					
					// -- Quest Screen : GachaBox Button
					Models.ActiveGachaItemID.Value = 0;
					// The gacha selection is reset on success and again in DoOnError, so a
					// finished or failed stage never keeps a stale pick.
					Models.ActiveGachaItemCount.Value = 0;
					
					// -- Quest Screen: GachItem
					Models.BuffGachaItemID.Value = 0;						

					
					if(ack.is_clear) {
						// -- Stage Progress
						var unleveledStage = Models.GetUnleveledStageID(ack.stage_server_id);
						
						ReactivePbStage_Entry stageProceedEntry;
						// A stage id of zero means no stage was resolved, so no lookup is done.
						if(unleveledStage != 0 && Models.StageProceedRecords.TryGetValue(unleveledStage, out stageProceedEntry))
						{
							// first clear id
							if(stageProceedEntry.stage_level.Value == 0)
							{
								Models.LastOpenedProceedingStage.Value = unleveledStage;
							}
							
							// The stored stage level only ever rises. A replay with a lower result
							// keeps the best level reached.
							stageProceedEntry.stage_level.Value = (byte)Mathf.Max(stageProceedEntry.stage_level.Value, ack.stage_level);
						}


						// stage level check							
						var openStageId = Models.GetOpenStageUnleveledId(ack.stage_server_id);
						ReactivePbStage_Entry openStageEntry;

						// The next stage is added only when it has no record yet, so an existing
						// entry keeps its level.
						if(openStageId != 0 && !Models.StageProceedRecords.TryGetValue(openStageId, out openStageEntry))
						{
							Models.StageProceedRecords[openStageId] = new ReactivePbStage_Entry
							{
								stage_server_id = openStageId,							
								stage_level = new ReactiveProperty<int>(0),
							};
						}


						// Stars and availability are recomputed only after the stage records above
						// have been changed.
						Singleton<ModelManager>.Instance.UpdateAdventureModeStars();
						Singleton<ModelManager>.Instance.UpdateAdventureModeAvailables();
					}


					if(ack.getitems != null)
					{
						foreach (var update in ack.getitems)
							ReactivePbItemController.UpdateItem(Models.InventoryRecords, update);
					}
					// -- stage reward
					if(ack.treasure != null 
					   && ack.treasure.item != null
					   && ack.treasure.item.item_idx > 0) {
							// Treasure is applied only when the item has a positive index. A
							// missing or zero-index treasure is skipped.
							ReactivePbItemController.UpdateItem(Models.InventoryRecords, ack.treasure.item);
					}

					if(ack.rewarditems != null)
					{
						foreach(var items in ack.rewarditems)
						{
							ReactivePbUserController.AddItem(Models.UserStatusRecord ,items.item_id, items.item_count);
						}
					}


					// user
					Models.UserStatusRecord.level.Value = ack.level;
					// These currencies are overwritten with the server's totals rather than added
					// to.
					Models.UserStatusRecord.lucci.Value = ack.lucci;
					Models.UserStatusRecord.exp.Value = ack.exp;
					Models.UserStatusRecord.clover.Value = ack.clover;									
					Models.UserStatusRecord.max_clover.Value = ack.max_clover;
					Models.HasLucciBuff.Value = ack.islucci_buff;
					
					// onResponse receives the enriched SCGameEndEx with its deltas, not the raw
					// ack.
					if(onResponse != null)
						onResponse(clientInfo);					
				})
				// refresh
				.DoOnError((Exception ex) => {
					// -- Quest Screen : GachaBox Button
					Models.ActiveGachaItemID.Value = 0;
					Models.ActiveGachaItemCount.Value = 0;
					
					// -- Quest Screen: GachItem
					Models.BuffGachaItemID.Value = 0;
					
					// Error handling only clears UI state. The exception still flows on to
					// subscribers after this point.
					if(onError != null)
						onError(ex);					
				});
		}

		public IObservable<SCItemManufacture> ItemManufacture (CSItemManufacture arg, Action<SCItemManufacture> onLoad)
		{
			var obs = connection.Request(new Message(MessageType.cs_item_manufacture, arg))
				.Select(result => (SCItemManufacture)result);
			
			return obs
				.Do((ack) => 
				{
					if(ack.getitems != null) {
						foreach(var update in ack.getitems)
						{
							ReactivePbItemController.UpdateItem(Models.InventoryRecords, update);
						}
					}
					
					if(ack.lucciSpecified) {
						Models.UserStatusRecord.lucci.Value = ack.lucci;
					}

					// onLoad is called without a null check, so callers must always pass one.
					onLoad(ack);
				})
				;
				
		}
		

		public IObservable<SCGetMail> GetMail (CSGetMail arg, Action<SCGetMail> onLoad)
		{
			// create sending message args
			
			var receivedList = new HashSet<long>();
			
			
			// request getting mail
			var result = 
				// send request
				connection.Request(new Message(MessageType.CS_GET_MAIL, arg))
					.Select(recieved => {
						var ack = (SCGetMail)recieved;
						
						// update inner mail records 
						Models.MailRecords.Value.Map(ack.mail_records);
						
						
						if(ack.mailboxSpecified)
							Models.MailboxRecord.Value.Map(ack.mailbox);
						
						// Mails whose items are already cached in MailItemRecords are left out, so
						// only new mail ids are requested. receivedList is never filled in this
						// method, so it excludes nothing here.
						var filteredItems = ack.item_ids
							// filter already receiving
							.Where(seek => !receivedList.Contains(seek.mail_id))
								.Where(seek => !Enumerable.Any(Models.MailItemRecords, record => record.mail_id == seek.mail_id))
									.ToArray();
						
						
						// find already loaded item record
						foreach(var item in Models.MailItemRecords)
						{
							// The counters for cached mail items are set so that max equals
							// current, meaning each one is treated as fully loaded.
							Singleton<ModelManager>.Instance.ClientInfomations.Value.MailItemIdCounterMax[item.mail_id] =
								item.item_ids.Count;
							Singleton<ModelManager>.Instance.ClientInfomations.Value.MailItemIdCounterCurrent[item.mail_id] =
								item.item_ids.Count;
						}
						
						
						
						
						// caculate network bandwidth and delay depends on content
						var bandwidthWaiter = 
							Observable.Timer(DateTime.UtcNow.AddSeconds((ack.mail_records.Count + filteredItems.Length) * 0.2f))
								.AsUnitObservable();
						
						
						
						
						// The anonymous record carries the ack and the delay timer together
						// through SelectMany.
						return new {
							Message = ack,
							BandwidthWaiter = bandwidthWaiter,
							FilteredItems = filteredItems,
						};
					})
					.SelectMany(x => 
				        FilteredItems(new CSGetMailItem{
						mail_ids = x.FilteredItems.Select(seek => seek.mail_id).ToList(),
					}).AsUnitObservable().WhenAll(x.BandwidthWaiter).Select(_ => x));
			
			
			
			return result
				.Do((loaded) => 
				{
					var ack = loaded.Message;
					
					// The console line is printed only when at least one mail or mail item
					// arrived.
					if((ack.mail_records.Count + ack.item_ids.Count) > 0)
					{
						// console log
						OutputConsoleChat(Galnetix.Text.GetText(Galnetix.Text.MESSAGE_LOADED_ID) + ack.mail_records.Count 
						                  + Galnetix.Text.GetText(Galnetix.Text.MESSAGE_LOADED_ID_ITEM) + ack.item_ids.Count);
					}

					
					// callback
					if(onLoad != null)
						onLoad(ack);
				})
				.Map(x => x.Message)
				;
			
		}
	
		
		
		public IObservable<SCDailyMissionList> SCDailyMissionList(CSDailyMissionList arg, Action<SCDailyMissionList> onLoad)
		{
			var obs = connection.Request(new Message(MessageType.cs_day_mis_list, arg))
				.Select(result => (SCDailyMissionList)result);
			
			
			return obs.Do(ack =>
			{
				// clear previous ones
				Models.DailyMissionCandidateRecords.Clear();
				
				// update info
				if(Models.DailyMissionInfoRecords.Value != null)
					Models.DailyMissionInfoRecords.Value.Map(ack.info);
				else
					Models.DailyMissionInfoRecords.Value = new ReactivePbDailyMissionInfo(ack.info);
				
				// When a mission is already selected, only that one is recorded. Otherwise every
				// candidate is listed for the player to choose from.
				if(ack.info.selectedSpecified)
				{
					// record selected daily_mission
					var headerEntities = ack.daily_missions.candidates.Where(entity => entity.id == ack.info.selected);
					// A selected id that is missing from the candidates throws here, which raises
					// an error in the observable before onLoad is called.
					if(!headerEntities.Any())
						throw new InvalidOperationException("unable to find valid daily_mission entity : (id:" + ack.info.selected + ")");
					
					Models.ActiveDailyMissionRecord.Value = new ReactivePbDailyMission(headerEntities.First());
				}
				else
				{
					// record all candidates
					foreach(var record in ack.daily_missions.candidates)
						Models.DailyMissionCandidateRecords.Add(new ReactivePbDailyMission(record));
				}
				
				
				onLoad(ack);
			});
		}
		
		
		public IObservable<SCMissionPointReward> SCMissionPointReward (CSMissionPointReward arg, Action<SCMissionPointReward> onResponse)
		{
			var obs = connection.Request(new Message(MessageType.cs_mis_point_reward, arg))
				.Select(msg => (SCMissionPointReward)msg);
			
			return obs
				.Do((ack) => 
				{
					if(ack.rewarditems != null)
					{
						foreach(var items in ack.rewarditems)
						{
							ReactivePbUserController.AddItem(Models.UserStatusRecord, items.item_id, items.item_count);
						}
					}
					
					if(ack.daily_missioninfo != null)
					{
						// The mission info is replaced with a new object, unlike the mission list
						// request, which maps onto an existing one.
						Models.DailyMissionInfoRecords.Value = new ReactivePbDailyMissionInfo(ack.daily_missioninfo);
					}

					if(ack.treasures != null) {
						foreach(var treasure in ack.treasures)
							ReactivePbItemController.UpdateItem(Models.InventoryRecords, treasure.item);
					}

					if(onResponse != null)
						onResponse(ack);
				})
				;
		}
	



		public IObservable<SCShopBuy> ShopBuy(CSShopBuy arg, Action<SCShopBuy> onResponse = null)
		{

			var obs = connection.Request(new Message(MessageType.cs_shop_buy, arg))
				.Select(msg => (SCShopBuy)msg);

			return obs
				.Do((ack) => 
				{
					Debug.Log(JsonConvert.SerializeObject(ack));

					if(ack.reward_items != null)
					{
						foreach(var items in ack.reward_items)
						{
							ReactivePbUserController.AddItem(Models.UserStatusRecord, items.item_id, items.item_count);
						}
					}

					if(ack.get_items != null)
					{
						foreach(var update in ack.get_items)
						{
							// Entries with a zero or negative item index are skipped and do not
							// reach the inventory.
							if(update.item_idx > 0)
								ReactivePbItemController.UpdateItem(Models.InventoryRecords, update);
						}
					}
					
					if(ack.treasures != null) {
						foreach(var update in ack.treasures)
						{
							// A positive index updates the inventory entry. Otherwise the treasure
							// is added as a counted user item by id.
							if(update.item.item_idx > 0)
								ReactivePbItemController.UpdateItem(Models.InventoryRecords, update.item);
							else
								ReactivePbUserController.AddItem(Models.UserStatusRecord, update.item.item_id, update.item.item_count);
							
						}
					}
					
					// Each currency field is written only when the server marked it as specified,
					// so absent fields keep their local values.
					if(ack.cashSpecified) {
						Models.UserStatusRecord.cash.Value = ack.cash;
					}
					
					if(ack.lucciSpecified) {
						Models.UserStatusRecord.lucci.Value = ack.lucci;
					}
					
					if(ack.friend_coinSpecified) {
						Models.UserStatusRecord.friend_coin.Value = ack.friend_coin;
					}

					if(ack.vip_levelSpecified) {
						Models.UserStatusRecord.vip_level.Value = ack.vip_level;
					}

					if(ack.vip_expSpecified) {
						Models.UserStatusRecord.vip_exp.Value = ack.vip_exp;
					}

					if(onResponse != null)
						onResponse(ack);
				});
		}
#endif
	}
}
