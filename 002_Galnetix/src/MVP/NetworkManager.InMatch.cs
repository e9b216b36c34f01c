/*
 * Sends the local player's in-match actions (moving, placing or throwing a bubble, pushing a
 * block, using a slot item) to the main server as protobuf TCP messages, and applies the server's
 * match broadcasts to the shared MGameManager state. Most receive handlers first copy the packet
 * timestamp into MGameManager.Instance.m_serverTime. They then resolve players by index through
 * m_players and map objects through GetSpace, and pass the result to the game manager, a player or
 * an item. GetServerDirection and GetClientDirection translate direction enums between client and
 * wire. A tutorial section sends stage numbers, controller type and tutorial logs, and applies the
 * cash or item rewards carried by sc_tutorial.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

using Fun;
using ixtaro;
using UniRx;
using GalvaTor;
using PririRix;
using Newtonsoft.Json;

using ProtoBuf;

namespace MVP
{
	// 외부 네트워크 이벤트 관련 로직을 담당 합니다.
	public partial class NetworkManager : MonoSingleton<NetworkManager>
	{
	#region Responsers - in match
		// 매칭 완료
		// 충분한 정보가 모이면 게임이 시작된다.
		[PacketBind(MessageType.sc_match_loading_complete, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchLoadingComplete ack)
		{
			// Only a completed flag triggers the game start; a packet with completed false is
			// ignored.
			if (ack.completed)
				MGameManager.Instance.ReceiveAllLoadingComplete();
		}
		#endregion

		/// <summary>
		/// The slot index is cast to uint, so it must be non-negative. Nothing is sent while
		/// MainServerConnection is null, and the empty Subscribe discards the send result.
		/// </summary>
		public void TcpSendUseSlotItem(int slotIndex)
		{
			var packet = new CSMatchUseItem
			{
				slot_index = (uint)slotIndex,
			};

			if (MainServerConnection != null) {
				MainServerConnection.SendMessageTcp(
					MessageType.cs_match_use_item,
					packet,
					FunEncoding.kProtobuf
				).Subscribe(sentReq => {
				});
			}
		}

		[PacketBind(MessageType.sc_match_use_item, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchUseItem ack)
		{
			// The server timestamp is truncated to int before it is stored as the shared server
			// time.
			MGameManager.Instance.m_serverTime = (int)ack.ts;
			int playerIndex = (int)ack.id;
			int slotIndex = (int)ack.slot_index;
			var item = (MItem.Item)ack.item_id;
			bool doSpendItem = !ack.is_free;

			// Only the local owner's inventory is decremented. A free use (is_free) skips
			// spending, and a failed UseItem only logs a warning.
			if(MGameManager.Instance.m_players[playerIndex] == MGameManager.Instance.m_owner)
			{
				if (doSpendItem && !ReactivePbUserController.UseItem(Singleton<ModelManager>.Instance.UserStatusRecord, (int)item, 1))
					Debug.LogWarning( $"[PVP UseItem] sc_match_use_item passing invalid item_id range : {ack.item_id}x{1}" );
			}

			// Every player's use, the owner's included, reaches the game manager, along with
			// whether the item was spent.
			MGameManager.Instance.ReceiveUseSlotItem(MGameManager.Instance.m_players[playerIndex], slotIndex, item, doSpendItem);
		}

		#region Requestors Requesters - in match
		// 주인공이 움직였다.
		public void TcpSendMove(MDirection.Direction direction, Vector3 pos)
		{
			// Only x and y go to the server; z is dropped, and the receive side rebuilds it as 0.
			CharacterMove move = new CharacterMove();
			move.dir = GetServerDirection(direction);
			move.posX = pos.x;
			move.posY = pos.y;
			var packet = new CSMatchMove { move = move };

			if (MainServerConnection != null) {
				MainServerConnection.SendMessageTcp(
					MessageType.cs_match_move,
					packet,
					FunEncoding.kProtobuf
				).Subscribe(sentReq => {
				});
			}
		}
		#endregion

		#region Responsers - in match
		[PacketBind(MessageType.sc_match_move, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchMove ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;

			var playerIndex = (int)ack.id;
			var currentDirection = GetClientDirection(ack.move.dir);
			var position = new Vector3(ack.move.posX, ack.move.posY, 0);

			// The interlude flag and the raw timestamp travel with the direction change, so the
			// game manager can place the move in server time.
			MGameManager.Instance.ReceiveDirectionChange(
				MGameManager.Instance.m_players[playerIndex], 
				currentDirection, position, ack.is_interlude, (int)ack.ts);
		}
		#endregion

		// 버블을 놓았다.
		#region Requestors Requesters - in match
		public void TcpSendMakeBubble(Point2D point)
		{
			CSMatchPutBubble packet = new CSMatchPutBubble();
			// Tile coordinates are cast to uint, so a negative X or Y would wrap to a large value.
			packet.position = new ixtaro.Position { x = (uint)point.X, y = (uint)point.Y };;


			if (MainServerConnection != null) {
				MainServerConnection.SendMessageTcp(
					MessageType.cs_match_put_bubble,
					packet,
					FunEncoding.kProtobuf
				).Subscribe(sentReq => {
				});
			}
		}
		#endregion

		[PacketBind(MessageType.sc_match_put_bubble, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchPutBubble ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;

			// owner_id indexes m_players directly, so it must be a valid player slot.
			var owner = MGameManager.Instance.m_players[(int)ack.owner_id];
			var bubbleIndex = (int)ack.bubble_id;
			var point = new Point2D((int)ack.position.x, (int)ack.position.y);

			MGameManager.Instance.ReceiveBubbleMake(owner, point, bubbleIndex);
		}
		// 버블을 던지면?
		// 1. SC_MATCH_PUSH_BUBBLE.
		public void TcpSendThrowBubble(MPlayer player)
		{

			// The request carries only the player's facing direction and current tile. The server
			// computes the landing tile and returns it as destination in sc_match_throw_bubble.
			CSMatchThrowBubble packet = new CSMatchThrowBubble();
			packet.direction = GetServerDirection(player.m_currentDirection);
			packet.position = new ixtaro.Position { x = (uint)player.m_position.X, y = (uint)player.m_position.Y };

			if (MainServerConnection != null) {
				MainServerConnection.SendMessageTcp(
					MessageType.cs_match_throw_bubble,
					packet,
					FunEncoding.kProtobuf
				).Subscribe(sentReq => {
				});
			}
		}

		[PacketBind(MessageType.sc_match_throw_bubble, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchThrowBubble ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;

			var player = MGameManager.Instance.m_players[(int)ack.user_id];
			var point = new Point2D((int)ack.destination.x, (int)ack.destination.y);
			var direction = GetClientDirection(ack.direction);

			// The secondary flag from the server is forwarded unchanged to the game manager.
			MGameManager.Instance.ReceiveBubbleThrow(
				player,
				point, 
				(int)ack.bubble_id,
				direction, ack.secondary);
		}

		[PacketBind(MessageType.sc_match_push_bubble, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchPushBubble ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;

			var player = MGameManager.Instance.m_players[(int)ack.user_id];		
			var source = new Point2D((int)ack.source.x, (int)ack.source.y);;
			var destination = new Point2D((int)ack.destination.x, (int)ack.destination.y);
			var direction = GetClientDirection(ack.direction);
			
			// A push carries both the start and end tiles, so the client can move the bubble
			// without computing its path.
			MGameManager.Instance.ReceiveBubblePush(player, (int)ack.bubble_id, direction, source, destination);
		}

		// 버블이 터진 직후
		[PacketBind(MessageType.sc_match_explode_bubble, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchExplodeBubble ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;

			// The three lists are applied in order: bursts first, then destroyed map objects, then
			// trapped players.
			for (int i = 0; i < ack.explosions.Count; i++) 
			{
				MGameManager.Instance.ReceiveBubbleBurst((int)ack.explosions[i]);
			}
			// 맵에서 오브젝트 제거 07-03
			for (int i = 0; i < ack.destructed.Count; i++) 
			{
				// Each destructed id is looked up as a map space and switched into its water
				// state.
				MGameManager.Instance.GetSpace((int)ack.destructed[i]).OnEnterWater();
			}
			// 버블링.
			for (int i = 0; i < ack.bubbled.Count; i++) 
			{
				var player = MGameManager.Instance.m_players[(int)ack.bubbled[i].object_id];
				// Trapped players are snapped to the server's x,y (z becomes 0) before entering
				// Balloon_lock, so the lock starts at the authoritative position.
				player.SetPosition(new Vector3(ack.bubbled[i].x, ack.bubbled[i].y));
				player.SetState(MUnit.State.Balloon_lock);
			}
		}

		[PacketBind(MessageType.sc_match_user_status_update, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchUserStatusUpdate ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;

			var player = MGameManager.Instance.m_players[(int)ack.user_id];
			// Any status update for a user sets the GetOut state; no other field of the packet is
			// read.
			player.SetState(MUnit.State.GetOut);
		}
		#region Requestors Requesters - in match
		public void TcpSendPushBlock(MBlock block,
			MDirection.Direction direction)
		{
			CSMatchPushBlock packet = new CSMatchPushBlock();
			packet.direction = GetServerDirection(direction);
			// The block is identified to the server by its m_spaceID.
			packet.object_id = (uint)block.m_spaceID;

			if (MainServerConnection != null) {
				MainServerConnection.SendMessageTcp(
					MessageType.cs_match_push_block,
					packet,
					FunEncoding.kProtobuf
				).Subscribe(sentReq => {
				});
			}
		}
		#endregion

		[PacketBind(MessageType.sc_match_push_block, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchPushBlock ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;

			// The direct cast throws if the space found for object_id is not an MBlock.
			var block = (MBlock)MGameManager.Instance.GetSpace((int)ack.object_id);
			var direction = GetClientDirection(ack.direction);

			MGameManager.Instance.ReceiveBlockPush(block, direction);
		}

		[PacketBind(MessageType.sc_match_item_spawn, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchItemSpawn ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;

			for(int i =0;i < ack.items.Count; i++)
			{
				var data = ack.items[i];
				// Each item is spawned at its integer tile position. The server object id is then
				// assigned, so later GetSpace lookups, such as in the item effect handler, can
				// find it.
				var _item = (MItem)MScriptManager.Instance.Spawn(
					ObjectManager.ObjectType.Item,
					(int)data.item_id,
					0,0,
					(int)data.position.x, // 정수라는 가정.
					(int)data.position.y
				);
				_item.SetSpaceID((int)data.object_id);
			}
		}

		[PacketBind(MessageType.sc_match_airplane, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchAirplane ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;
			// The airplane list is cleared first, so each packet replaces the previous set of
			// items instead of adding to it.
			MGameManager.Instance.m_airplane.Clear();

			for(int i =0;i < ack.items.Count; i++)
			{
				var _item = (MItem)MScriptManager.Instance.Spawn(
					ObjectManager.ObjectType.Item,
					(int)ack.items[i].item_id,
					0,0,
					(int)ack.items[i].position.x, // 정수라는 가정.
					(int)ack.items[i].position.y
				);
				// Items get the server object id and stay hidden until the airplane logic shows
				// them.
				_item.SetSpaceID((int)ack.items[i].object_id);
                //		비행기 이펙트 숨겨서 보이지 않게 함
				_item.m_gameObject.SetActive(false);

				MGameManager.Instance.m_airplane.AddItem(_item,
					(int)ack.items[i].object_id,
					new Point2D((int)ack.items[i].position.x, (int)ack.items[i].position.y)
				);
			}
			// InitServer is called only after every item in the packet has been added.
			MGameManager.Instance.m_airplane.InitServer();
		}

		[PacketBind(MessageType.sc_match_item_effect, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchItemEffect ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;

			var player = MGameManager.Instance.m_players[(int)ack.user_id];
			// A disabled effect undoes only BlueDevil or SuperMan on the player; any other item id
			// is ignored. An enabled effect looks up the item by object_id, and the player takes
			// it.
			if(ack.is_enabled == false)
			{
				MItem.Item item_id = (MItem.Item)ack.item_id;
				switch (item_id)
				{
				case MItem.Item.BlueDevil:			player.OnAnitiBlueDevil (); break;
				case MItem.Item.SuperMan:			player.OnAnitiSuperMan (); break;
				}
			}
			else
			{
				var item = MGameManager.Instance.GetSpace((int)ack.object_id);
				(item as MItem).OnTake(player);
			}
		}
		// 캐릭터가 버블 안에 갇히면 알림
		// 단, EscapBubble, PushBubble 이벤트 에서는 발생하지 않음
		[PacketBind(MessageType.sc_match_in_bubble, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchInBubble ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;

			// object_id is used as the player index here, not as a map object id.
			var player = MGameManager.Instance.m_players[(int)ack.object_id];
			player.SetState(MUnit.State.Balloon_lock);
		}

		[PacketBind(MessageType.sc_match_dead, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchDead ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;
			
			var player = MGameManager.Instance.m_players[(int)ack.object_id];
			// The player is marked Dead before the drops, clover count, reviver count and respawn
			// are handled.
			player.SetState(MUnit.State.Dead);

			#region item
			for (int i = 0; i < ack.items.Count; i++) {
				MItem item = null;
                var item_id = ack.items[i].item_id;
                // 02-01 take spray item
                if (item_id == (uint)MItem.Item.Quest_CloverMode && MCloverMode.Instance == null)
				{
                    item = MScriptManager.Instance.ItemSpray(
                    (int)ack.items[i].item_id,
                    0, 0,
                    player.m_position.X,
                    player.m_position.Y,
                    (int)ack.items[i].position.x,
                    (int)ack.items[i].position.y
                    );
                }
				else
				{
                    item = MScriptManager.Instance.ItemThorw(
                    (int)ack.items[i].item_id,
                    0, 0,
                    player.m_position.X,
                    player.m_position.Y,
                    (int)ack.items[i].position.x,
                    (int)ack.items[i].position.y
                    );
                }
                // A null result from spray or throw gets no space id.
                if (item != null)
                    item.SetSpaceID((int)ack.items[i].object_id);
			}
			#endregion
			#region clover
			// The clover delta is applied only when the packet sets it and a clover mode is
			// running.
			if(ack.clover_deltaSpecified)
			{
				if(MCloverMode.Instance != null)
					MCloverMode.Instance.AddCount(player, ack.clover_delta);
			}
			#endregion
			#region reviver
			if(ack.toucher_idSpecified) {
				// A toucher id of uint.MaxValue means no player is credited.
				if(ack.toucher_id != uint.MaxValue) {
					if (MReviverMode.Instance != null)
						MReviverMode.Instance.AddCount(MGameManager.Instance.m_players[(int)ack.toucher_id], 1);
				}
			}

			// respawn_delay is in milliseconds and is scaled to seconds; for example, 2500 becomes
			// 2.5f.
			if (ack.respawn_delaySpecified) {
				MGameManager.Instance.ReviverPlayer(
					player, 
					new Point2D((int)ack.respawn_position.x, (int)ack.respawn_position.y),
					ack.respawn_delay * 0.001f);
			}

			#endregion
		}

		[PacketBind(MessageType.sc_match_escape_bubble, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchEscapeBubble ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;

			var player = MGameManager.Instance.m_players[(int)ack.object_id];
			// Leaving a bubble sets Balloon_escape on the player found by object_id.
			player.SetState(MUnit.State.Balloon_escape);
		}

		[PacketBind(MessageType.sc_match_balloon_fire, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchBalloonFire ack)
		{
			MGameManager.Instance.m_serverTime = (int)ack.ts;

			// Skin and range are read once and shared by every bubble in the packet.
			var bubbleSkin = (int)ack.bubble_skin;
			var bubbleRange = (int)ack.bubble_range;
			for (int i = 0; i < ack.bubbles.Count; i++) {
				var data = ack.bubbles[i];
				// object_index resolves a map object through MMapManager, which arms a bubble with
				// its own id, fire delay and tile.
				var looper = MMapManager.Instance.GetSpaceIndex((int)data.object_index) as FloopyObject100;
				looper.ReadyBubble(bubbleSkin, bubbleRange, (int)data.bubble_id, (int)data.fire_delay, (int)data.position.x, (int)data.position.y);
			}
		}

		[PacketBind(MessageType.sc_match_ping, TransportProtocol.kTcp)]
		void OnPacketReceived(SCMatchPing ack)
		{
			// Only the reported latency is stored; this packet carries no match timestamp
			// handling.
			PingData.Instance.SetPing( ack.latency_ms );
		}

		/// <summary>
		/// Values outside the five known directions map to NONE.
		/// </summary>
		ixtaro.Direction GetServerDirection(MDirection.Direction direction)
		{
			// Each of the five client directions maps to the wire direction of the same name.
			switch (direction) {
			case MDirection.Direction.None:		return ixtaro.Direction.NONE;
			case MDirection.Direction.Up:		return ixtaro.Direction.Up;
			case MDirection.Direction.Right:	return ixtaro.Direction.Right;
			case MDirection.Direction.Down:		return ixtaro.Direction.Down;
			case MDirection.Direction.Left:		return ixtaro.Direction.Left;
			}
			return ixtaro.Direction.NONE;
		}

		MDirection.Direction GetClientDirection(ixtaro.Direction direction)
		{
			switch (direction) {
			case ixtaro.Direction.NONE:		return MDirection.Direction.None;
			case ixtaro.Direction.Up:		return MDirection.Direction.Up;
			case ixtaro.Direction.Right:		return MDirection.Direction.Right;
			case ixtaro.Direction.Down:		return MDirection.Direction.Down;
			case ixtaro.Direction.Left:		return MDirection.Direction.Left;
			}
			// Any wire value outside the five known directions becomes None.
			return MDirection.Direction.None;
		}

		#region Tutorial
		/// send cs_tutorial / receive sc_tutorial
		void OnFailSendTutorialNumber(Exception ex)
		{
            //		튜토리얼이 다 끝난 후 TCP 끊김 현상 발생으로 인해 재시작 할 경우에도 서버와 튜토리얼 단계 동기화가
            //		필요할 때	BNB_TUTORIAL_OK 수신할 수 있도록 처리가 필요하다는 요건 (2017-01-16 기준)
            //		했지만 감안해서 리스폰 됐을 때 일단 튜토리얼을 완료했다고 가정한다.
		}

		/// <summary>
		/// With NONE, tutorial_stage is left unset on the request. The reply goes to
		/// OnPacketReceived(SCTutorial), and a failure goes to the empty OnFailSendTutorialNumber,
		/// with retry enabled.
		/// </summary>
		public void TcpSendTutorialNumber(UITutorial.TutorialStageId tutorialStageID = UITutorial.TutorialStageId.NONE)
		{
			CSTutorial req = new CSTutorial();
			if (tutorialStageID != UITutorial.TutorialStageId.NONE)
				req.tutorial_stage = (int)tutorialStageID;

			TcpSendTutorialNumber(req, OnPacketReceived, OnFailSendTutorialNumber, true);
		}

        /// <summary>
        /// The request goes through SimpleTcpExpectPacketBnb, which waits for sc_tutorial, requires
        /// a logged-in session and gets this overload itself as its sender argument. The returned
        /// IDisposable comes from that helper.
        /// </summary>
        public IDisposable TcpSendTutorialNumber(CSTutorial req
            , Action<SCTutorial> onResponse = null
            , Action<Exception> onError = null
            , bool withRetryOnFailure = true)
        {
            return
                SimpleTcpExpectPacketBnb<CSTutorial, SCTutorial>(
                    MessageType.cs_tutorial
                    , MessageType.sc_tutorial
                    , req
                    , TcpSendTutorialNumber
                    , (ack) =>
                    {
                        if (onResponse != null)
                            onResponse(ack);
                    }
                    , onError
                    , isMustBeLoggedIn: true
                    , withRetryOnFailure: withRetryOnFailure
                );
		}
		
		void OnPacketReceived(SCTutorial ack)
		{
            // The server's stage number is cast straight to the client's TutorialStageId.
            var tutorialStageID = (UITutorial.TutorialStageId)ack.tutorial_stage;

            // A cash reward is added to the user status record under BnbItemType.Cash, and a
            // get-item window with the normal sound is shown.
            if (ack.reward_cashSpecified)
            {
                // Cash reward uses item id BnbItemType.Cash for both the inventory add and the popup.
                var getItemHaving = new GetItemPopupData[]{
                     new GetItemPopupData( (int)BnbItemType.Cash, ack.reward_cash )
                };

                ReactivePbUserController.AddItem(
                    Singleton<ModelManager>.Instance.UserStatusRecord
                    , (int)BnbItemType.Cash
                    , ack.reward_cash );

                Galnetix.UIManager.Instance.GetItemWindow(
                    getItemHaving
                    , null
                    , string.Empty
                    , string.Empty
                    , GET_ITEM_SOUND_TYPE.NORMAL );
            }

            if (ack.reward_item_idSpecified)
            {
                // An item reward is always one unit; a failed add only logs a warning.
                if(ReactivePbUserController.AddItem(Singleton<ModelManager>.Instance.UserStatusRecord, ack.reward_item_id, 1) == false)
                    Debug.LogWarning($"[Tutorial] sc_tutorial passing invalid reward_item_id range : {ack.reward_item_id}x{1}");
            }

            // UITutorial is notified of the stage after any rewards are applied, whether or not
            // there were rewards.
            UITutorial.Instance.OnPacketReceived(tutorialStageID);
		}

		// Send Controller type once A User entering the game
		public void TcpSendControllerType()
		{
			// 예외처리, 튜토리얼 통계용 패킷이므로 튜토리얼 씬이거나 실전(?)일 때만 보낸다
			if (UITutorial.Instance == null || UITutorial.Instance.m_isTestScene == true)
				return;

			// The controller type is read from the global setting and sent as a uint.
			var OperationMode = (uint)GalvaTor.Global._Controller;

			CSController Req = new CSController();
			Req.controller_type = OperationMode;
			// The device identifier is attached only in BaseTutorial mode.
			if (UITutorial.Instance.m_tutorialMode == UITutorial.TutorialMode.BaseTutorial)
				Req.device_id = SystemInfo.deviceUniqueIdentifier;

			MonoSingleton<NetworkManager>.Instance.SendTcpMessage(
				MessageType.cs_controller,
				Req
			);
		}

		[PacketBind(MessageType.sc_controller, TransportProtocol.kTcp)]
		void OnPacketReceived(SCController ack)
		{
			// The server's echo of the controller type is only logged.
			Debug.Log("sc_controller OnPacketReceived : " + ack.controller_type);
		}


		// Send Tutorial Log once User has reached new tutorial Stage
		/// send cs_tutorial_log / receive Nothing
		public void TcpSendTutorialLog(CSTutorialLog.TutorialStage tutorialStage)
		{
			// 예외처리, 튜토리얼 통계용 패킷이므로 튜토리얼 씬이거나 실전(?)일 때만 보낸다
			if (UITutorial.Instance == null || UITutorial.Instance.m_isTestScene == true)
				return;

			// Every tutorial log carries the device's unique id and name along with the reached
			// stage.
			CSTutorialLog Req = new CSTutorialLog();
			Req.device_id = SystemInfo.deviceUniqueIdentifier;
			Req.device_name = SystemInfo.deviceName;
			Req.stage_id = tutorialStage;

			MonoSingleton<NetworkManager>.Instance.SendTcpMessage(
				MessageType.cs_tutorial_log,
				Req
			);
		}

		#endregion

		/// <summary>
		/// Pairs a cached SCUserProfile response with a float realtime value.
		/// </summary>
		public class CachedUserProfile
		{
			public float unityRealtime;
			public SCUserProfile cachedAck;
		}

		/// <summary>
		/// Pairs a message type name with the transport protocol it is bound to.
		/// </summary>
		public struct RegisteredPacketHandler
		{
			public string msgType;
			public TransportProtocol protocol;

			public RegisteredPacketHandler(string msgType, TransportProtocol protocol)
			{
				this.msgType = msgType;
				this.protocol = protocol;
			}
		}
	}
}
