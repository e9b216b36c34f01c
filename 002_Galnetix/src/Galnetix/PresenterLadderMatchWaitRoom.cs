/*
 * Runs the ladder match waiting room screen. It places the player slots by match type, shows a
 * countdown from the model's wait-room timer, and lets the player toggle ready, open an item shop
 * and page through emoticons to send as chat. Awake wires the emoticon buttons.
 * OnLayoutBeforeDeploy subscribes to connection loss and to game-state changes, which lead either
 * to the play scene or back to match settings. OnLayoutBeforeOpen waits for the lobby scene,
 * builds the header, positions and spawns the slot presenters, and subscribes the ready text and
 * timer. Slot presenters report their state through Set_State into m_Slot_State, whose all-ready
 * and any-empty checks drive the timer, the ready button and the timer animation.
 */
namespace Galnetix {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;


	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	
	using TMPro;

	using UniRx;

	using MVP;

	using protocolib;

	using ixtaro;


	using GalvaTor;

	public class PresenterLadderMatchWaitRoom : UIPresenter<LobbyScene>, ILayoutBeforeDeployHandler {
		private GameObject _GameObject;
		/// <summary>캐싱된 GameObject 입니다 (UnityEngine.Component.gameObject)</summary>
		public GameObject m_GameObject {
			get {
				if( _GameObject == null ) {
					_GameObject = gameObject;
				}
				return _GameObject;
			}
		}

		private Transform _Transform;
		/// <summary>캐싱된 Transform 입니다 (UnityEngine.Component.transform)</summary>
		public Transform m_Transform {
			get {
				if( _Transform == null ) {
					_Transform = transform;
				}
				return _Transform;
			}
		}

		/// <summary>
		/// Fetched with GetComponent on first access; if the object has no RectTransform the field
		/// stays null and the lookup repeats on every access.
		/// </summary>
		private RectTransform _RectTransform;
		public RectTransform m_RectTransform {
			get {
				if( _RectTransform == null ) {
					_RectTransform = m_GameObject.GetComponent<RectTransform>();
				}
				return _RectTransform;
			}
		}

		private I18N_PresenterLocalize _I18N;
		private I18N_PresenterLocalize m_I18N {
			get {
				if( _I18N == null ) {
					// Keyed by GetType().Name, so strings are looked up under the runtime class
					// name of this presenter.
					_I18N = new I18N_PresenterLocalize(GetType().Name);
				}
				return _I18N;
			}
		}


		[TransformPath(new[] { "BottomBar/FixedText/Time" })]
		public TextMeshProUGUI m_Button_BottomBar_FixedText_Time;

		[TransformPath(new[] { "BottomBar/FixedText/KeepTime" })]
		public TextMeshProUGUI m_Button_BottomBar_FixedText_KeepTime;

		/// <summary>
		/// Holds the label of the normal and the disabled look of the button; both entries are
		/// always written together, so either look shows the same text.
		/// </summary>
		[TransformPath(new[] { "BottomBar/Button/BuyItem/Nomal/Text", "BottomBar/Button/BuyItem/Disabled/Text" })]
		public TextMeshProUGUI[] m_Button_BottomBar_BuyItem_Text;

		[TransformPath(new[] { "BottomBar/Button/Ready/Nomal/Text", "BottomBar/Button/Ready/Disabled/Text" })]
		public TextMeshProUGUI[] m_Button_BottomBar_Ready_Text;

		[TransformPath(new[] { "BottomBar/Button/BuyItem" })]
		public Button m_Button_BottomBar_Button_BuyItem;

		[TransformPath(new[] { "BottomBar/Button/Ready" })]
		public Button m_Button_BottomBar_Button_Ready;

		[TransformPath(new[] { "BottomBar/Button/EmoticonLeft" })]
		public Button m_Button_BottomBar_Button_EmoticonLeft;

		[TransformPath(new[] { "BottomBar/Button/EmoticonRight" })]
		public Button m_Button_BottomBar_Button_EmoticonRight;

		[TransformPath(new[] { "BottomBar/Button/EmoticonList/Emoticon_1", "BottomBar/Button/EmoticonList/Emoticon_2", "BottomBar/Button/EmoticonList/Emoticon_3", "BottomBar/Button/EmoticonList/Emoticon_4", "BottomBar/Button/EmoticonList/Emoticon_5" })]
		public Button[] m_Button_BottomBar_Button_Emoticon;

		/// <summary>
		/// Two images per emoticon button, normal then disabled: button i owns entries 2*i and
		/// 2*i+1, which is how Reflash_EmoticonIcon addresses them.
		/// </summary>
		[TransformPath(new[] { "BottomBar/Button/EmoticonList/Emoticon_1/Nomal/Icon", "BottomBar/Button/EmoticonList/Emoticon_1/Disabled/Icon",
			"BottomBar/Button/EmoticonList/Emoticon_2/Nomal/Icon", "BottomBar/Button/EmoticonList/Emoticon_2/Disabled/Icon",
			"BottomBar/Button/EmoticonList/Emoticon_3/Nomal/Icon", "BottomBar/Button/EmoticonList/Emoticon_3/Disabled/Icon",
			"BottomBar/Button/EmoticonList/Emoticon_4/Nomal/Icon", "BottomBar/Button/EmoticonList/Emoticon_4/Disabled/Icon",
			"BottomBar/Button/EmoticonList/Emoticon_5/Nomal/Icon", "BottomBar/Button/EmoticonList/Emoticon_5/Disabled/Icon"})]
		public Image[] m_Image_BottomBar_EmoticonIcon;

		/// <summary>
		/// The same four slot parents bound three ways; index n here matches slot n of
		/// PVPRoomMatchInfo, so the match must have at most four slots.
		/// </summary>
		[TransformPath(new[] { "Main/Changing/Parent_Slot1", "Main/Changing/Parent_Slot2", "Main/Changing/Parent_Slot3", "Main/Changing/Parent_Slot4" })]
		public RectTransform[] m_RectTransform_Parent_Slot;

		[TransformPath(new[] { "Main/Changing/Parent_Slot1", "Main/Changing/Parent_Slot2", "Main/Changing/Parent_Slot3", "Main/Changing/Parent_Slot4" })]
		public Transform[] m_Transform_Parent_Slot;

		[TransformPath(new[] { "Main/Changing/Parent_Slot1", "Main/Changing/Parent_Slot2", "Main/Changing/Parent_Slot3", "Main/Changing/Parent_Slot4" })]
		public GameObject[] m_GameObject_Parent_Slot;

		[TransformPath(new [] { "BottomBar/Changing/Time/MText_Ladder_Time" })]
		public TextMeshProUGUI m_Text_Main_Changing_Time;

		[TransformPath(new[] { "BottomBar/Changing/Time" })]
		public Animator m_Animator_BottomBar_Changing_Time;

		[TransformPath(new [] { "Main/Changing/VS" })]
		public GameObject m_GameObject_Main_Changing_VS;

		[TransformPath(new[] { "." })]
		public EmoticonResourceHolder m_ResourceHolder_Emoticon;

		private int m_OldTime = 0;

		/// <summary>
		/// Page p shows the EmoticonMaster keys p*5+1 to p*5+5; for example page 1 covers keys 6 to
		/// 10.
		/// </summary>
		private int m_Emoticon_Page = 0;

		/// <summary>
		/// True while the item shop modal is open; certain slots selected in Add_Slot forward this
		/// to their slot presenter.
		/// </summary>
		private ReactiveProperty< bool > m_IsOpenItemShop = null;

		/// <summary>
		/// Filled by Get_LobbyScene; Set_Header and the return transition to match settings rely on
		/// it.
		/// </summary>
		private LobbyScene m_LobbyScene = null;

		/// <summary>
		/// Holds the last state each slot reported; Set_State writes to it by the slot's position among unlocked slots.
		/// </summary>
		private LadderWaitRoomSlotState[] m_Slot_State;

		void Awake() {
			m_Emoticon_Page = 0;

			// Moves back one page, clamped at 0, then updates the arrows and icons.
			m_Button_BottomBar_Button_EmoticonLeft.onClick.AddListener( () => {
				SoundManager.Instance.PlaySound("ef_001");
				m_Emoticon_Page--;
				
				if(m_Emoticon_Page < 0 ) {
					m_Emoticon_Page = 0;
				}

				m_Button_BottomBar_Button_EmoticonLeft.gameObject.SetActive( m_Emoticon_Page != 0 );
				// The right arrow shows only if the next page's first key exists: on page 0 that
				// is key 6.
				m_Button_BottomBar_Button_EmoticonRight.gameObject.SetActive( Singleton<ModelManager>.Instance.EmoticonMaster.ContainsKey(((m_Emoticon_Page + 1) * 5) + 1) );
				
				Reflash_EmoticonIcon();
			});

			m_Button_BottomBar_Button_EmoticonRight.onClick.AddListener( () => {
				SoundManager.Instance.PlaySound("ef_001");
				// Refuses to advance when the next page would have no first emoticon, so the page
				// never lands on an empty set.
				if( Singleton<ModelManager>.Instance.EmoticonMaster.ContainsKey(((m_Emoticon_Page + 1) * 5) + 1) == false ) {
					return;
				}

				m_Emoticon_Page++;

				Reflash_EmoticonIcon();
			});

			for( int i = 0; i < 5; i++ ) {
				// Copies the loop variable for the closure; a for-loop variable is shared, so
				// without the copy every button would see i == 5.
				int index = i;
				m_Button_BottomBar_Button_Emoticon[i].onClick.AddListener( () => {
					// The key is page*5 + index+1; for example the third button (index 2) on page
					// 2 is key 13. A missing key sends nothing.
					if( Singleton<ModelManager>.Instance.EmoticonMaster.ContainsKey((m_Emoticon_Page * 5) + (index + 1)) == false ) {
						return;
					}

					//서버로 보냄.
					var req = new CSChatMessage();
					// The emoticon travels as its file_id in the message text, typed CT_EMOTICON;
					// the Specified flag marks the optional chat type as set.
					req.chat_type = ChatType.CT_EMOTICON;
					req.chat_typeSpecified = true;
					req.msg = Singleton<ModelManager>.Instance.EmoticonMaster[(m_Emoticon_Page * 5) + (index + 1)].file_id.ToString();
					MonoSingleton< NetworkManager >.Instance.SendChatMessage(req);

					//내가 보냈으니까 채팅창 갱신
					var chat = Singleton<ModelManager>.Instance.ReactiveChat;
					// Adds the same emoticon to the local chat model under the player's own
					// nickname so it shows in the chat at once.
					SCChatMessage _chat = new SCChatMessage();
					_chat.chat_type = ChatType.CT_EMOTICON;
					_chat.chat_typeSpecified = true;
					_chat.from = Singleton<ModelManager>.Instance.UserStatusRecord.nick_name;
					_chat.msg = Singleton<ModelManager>.Instance.EmoticonMaster[(m_Emoticon_Page * 5) + (index + 1)].file_id.ToString();
					
					chat.AddGruop(_chat);
				});
			}

			// Draws page 0 before any click happens.
			Reflash_EmoticonIcon();
		}

		/// <summary>
		/// Updates arrow visibility, then fills each of the five buttons from the current page. A
		/// missing key hides both images of that button, clears their sprites and disables the
		/// Button component so it stops reacting to clicks.
		/// </summary>
		private void Reflash_EmoticonIcon() {
			m_Button_BottomBar_Button_EmoticonLeft.gameObject.SetActive( m_Emoticon_Page != 0 );
			m_Button_BottomBar_Button_EmoticonRight.gameObject.SetActive( Singleton<ModelManager>.Instance.EmoticonMaster.ContainsKey(((m_Emoticon_Page + 1) * 5) + 1) );

			for( int i = 0; i < 5; i++ ) {
				int index = i * 2;
				if( Singleton<ModelManager>.Instance.EmoticonMaster.ContainsKey((m_Emoticon_Page * 5) + (i + 1)) ) {
					var sprite = m_ResourceHolder_Emoticon.Get( Singleton<ModelManager>.Instance.EmoticonMaster[(m_Emoticon_Page * 5) + (i + 1)].file_id );
					m_Image_BottomBar_EmoticonIcon[index].enabled = true;
					m_Image_BottomBar_EmoticonIcon[index + 1].enabled = true;
					m_Image_BottomBar_EmoticonIcon[index].sprite = sprite;
					m_Image_BottomBar_EmoticonIcon[index + 1].sprite = sprite;
					m_Button_BottomBar_Button_Emoticon[index / 2].enabled = true;
				}
				else {
					m_Image_BottomBar_EmoticonIcon[index].enabled = false;
					m_Image_BottomBar_EmoticonIcon[index + 1].enabled = false;
					m_Image_BottomBar_EmoticonIcon[index].sprite = null;
					m_Image_BottomBar_EmoticonIcon[index + 1].sprite = null;
					m_Button_BottomBar_Button_Emoticon[index / 2].enabled = false;
				}
			}
		}
		
		/// <summary> 해당 프리젠터를 사용하기 위해 준비를 할 때 실행됩니다 (최초 1회) </summary>
		public IEnumerator OnLayoutBeforeDeploy() {
			// Created here because Add_Slot and the shop click subscribe to or write it.
			m_IsOpenItemShop = new ReactiveProperty<bool>(false);
			// The tutorial waiting room gets no disconnect handling.
			if( Singleton<ModelManager>.Instance.PVPGameState.Value != PVPGameState.WAITING_ROOM_TUTORIAL ) {
				// Where passes only false and DistinctUntilChanged drops repeats of it, so the
				// handler runs once, on the first disconnect. It sets OUT_OF_GAME, locks the modal
				// layer while asking the server for available modes, and unlocks on both success
				// and error.
				MonoSingleton<NetworkManager>.Instance.ObserveTcpConnection()
				.Where(isConnected => isConnected == false)
				.DistinctUntilChanged()
				.Subscribe(_ => {
					ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, PVPGameState.OUT_OF_GAME);
					MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.MODAL_WINDOW);

					MonoSingleton<NetworkManager>.Instance.CreateObservable<ixtaro.CSMatchAvailableModes, ixtaro.SCMatchAvailableModes >(new ixtaro.CSMatchAvailableModes(), MonoSingleton<NetworkManager>.Instance.MatchAvailableModes)					
					.StartAsCoroutine(
						__ => {
							MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
						},
						ex => {
							MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
							Debug.LogError(ex);
							Debug.LogException(ex);
						});
				})
				.DisposeLayoutWith(this);
			}

			// ThrottleFrame(1) lets a burst of changes within a frame settle to its last value,
			// and First takes one result, so this navigation happens once per layout. IN_THE_GAME
			// removes this presenter and starts the play scene after it closes. OUT_OF_GAME and
			// GAME_DONE go back to PresenterLadderMatchSetting.
			Singleton<ModelManager>.Instance.PVPGameState
			.Where( state => state == PVPGameState.IN_THE_GAME || state == PVPGameState.OUT_OF_GAME || state == PVPGameState.GAME_DONE )
			.DistinctUntilChanged()
			.ThrottleFrame(1)
			.First()
			.Subscribe( state => {
				switch( state ) {
					case PVPGameState.IN_THE_GAME:
						MonoSingleton<UIManager>.Instance.RemoveAsync(this, true)
						.WaitForClose()
						.First()
						.Subscribe( _ => {
							MainThreadDispatcher.StartCoroutine(Singleton<SceneTransitionManager>.Instance.TransitToLadderPlayScene());
						})
						.DisposeLayoutWith(this);
						break;
					case PVPGameState.OUT_OF_GAME :
					case PVPGameState.GAME_DONE :
						MainThreadDispatcher.StartCoroutine(Scenes.TransitUI<PresenterLadderMatchWaitRoom, PresenterLadderMatchSetting>(this, UIManager.UILayer.GROUND, m_LobbyScene));
						break;
				}
			})
			.DisposeLayoutWith(this);

			yield break;
		}
		
		/// <summary>
		/// Yields one frame at a time until the current scene is a LobbyScene; there is no timeout.
		/// </summary>
		private IEnumerator Get_LobbyScene() {
			while( true ) {
				m_LobbyScene = Singleton<SceneManager>.Instance.CurrentScene as LobbyScene;
				if( m_LobbyScene == null ) {
					yield return null;
				}
				else {
					break;
				}
			}
		}

		/// <summary>
		/// Needs m_LobbyScene and a non-null PVPRoomMatchInfo, which OnLayoutBeforeOpen ensures
		/// before calling it. SelectMany follows the room's can_exit value, so the back button
		/// appears and disappears as the server allows leaving.
		/// </summary>
		private void Set_Header() {
			Singleton<ModelManager>.Instance.PVPRoomMatchInfo
				.Where(waitroominfo => waitroominfo != null)
				.SelectMany(waitroominfo => waitroominfo.can_exit)
				.ObserveOnMainThread()
				.Subscribe(can_exit => {
					if( can_exit ) {
						m_LobbyScene.headerPresenter.UpdateLayout(HeaderPresenter.HeaderPartsType.BACK_BUTTON, HeaderPresenter.HeaderPartsType.TITLE, HeaderPresenter.HeaderPartsType.SPACING1,
							HeaderPresenter.HeaderPartsType.CLOVER, HeaderPresenter.HeaderPartsType.LUCCI, HeaderPresenter.HeaderPartsType.CASH, HeaderPresenter.HeaderPartsType.FRIENDSHIP, HeaderPresenter.HeaderPartsType.OPTIONS);
					}
					else {
						m_LobbyScene.headerPresenter.UpdateLayout(HeaderPresenter.HeaderPartsType.TITLE, HeaderPresenter.HeaderPartsType.SPACING1,
							HeaderPresenter.HeaderPartsType.CLOVER, HeaderPresenter.HeaderPartsType.LUCCI, HeaderPresenter.HeaderPartsType.CASH, HeaderPresenter.HeaderPartsType.FRIENDSHIP, HeaderPresenter.HeaderPartsType.OPTIONS);
					}
				})
				.DisposeLayoutWith(this);
			
			// The back button runs OnClickButtonBack, which asks the server to quit the match.
			m_LobbyScene.headerPresenter.AddBackButtonCoroutineEventListener(this, OnClickButtonBack()).DisposeLayoutWith(this);

			// The title is the localized mode plus the stage name; for example map mode 2 reads
			// the key LADDER_MODE_2.
			var mode = m_I18N.Get("LADDER_MODE_" + (int)Singleton<ModelManager>.Instance.GetMapMode((int)Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.stage_id));
			var map  = StageMasterController.Get( Singleton<ModelManager>.Instance.StagesMaster, (int)Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.stage_id).name;

			m_LobbyScene.headerPresenter.titleLabel.text = $"{mode} {map}";
			m_LobbyScene.headerPresenter.SetSpace1Width(30);
			m_LobbyScene.footerPresenter.gameObject.SetActive(false);
		}

		/// <summary>
		/// The lobby scene is awaited first because Set_Header uses it. A null room sets
		/// OUT_OF_GAME and stops, and the deploy subscription then returns to match settings.
		/// </summary>
		public override IEnumerator OnLayoutBeforeOpen(bool asInstant = false) {
			yield return MainThreadDispatcher.StartCoroutine(Get_LobbyScene());

			if( Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value == null ) {
				ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, PVPGameState.OUT_OF_GAME);
				yield break;
			}

			Set_Header();

			m_Button_BottomBar_FixedText_Time.text = m_I18N.Get("TIME");
			m_Button_BottomBar_FixedText_KeepTime.text = m_I18N.Get("KEEPTIME");

			for( int i = 0; i < m_Button_BottomBar_BuyItem_Text.Length; i++ ) {
				m_Button_BottomBar_BuyItem_Text[i].text = m_I18N.Get("ITEM");
			}

			// ex) 매치 3인경우 -> [-350, 0,  350]
			// ex) 매치 4인경우 -> [-450, -150, 150, 450]
			switch( Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.type.Value ) {
				// Two players: -350 and 350. Team modes use -460, -210, 210 and 460, with the
				// inner pair 11 units lower. Other match types leave the slots where they were.
				case MatchType.MT_INDIVIDUAL_2:
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[0] );
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[1] );
					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[0], -350f, 0f, 0f );
					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[1], 350f, 0f, 0f );
					break;
				case MatchType.MT_INDIVIDUAL_3:
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[0] );
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[1] );
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[2] );
					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[0], -350f, 0f, 0f );
					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[1], 0f, 0f, 0f );
					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[2], 350f, 0f, 0f );
					break;
				case MatchType.MT_INDIVIDUAL_4:
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[0] );
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[1] );
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[2] );
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[3] );
					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[0], -450f, 0f, 0f );
					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[1], -150f, 0f, 0f );
					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[2], 150f, 0f, 0f );
					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[3], 450f, 0f, 0f );
					break;
				case MatchType.MT_TEAM_SOLO:
				case MatchType.MT_TEAM_PAIR:
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[0] );
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[1] );
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[2] );
					Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform_Parent_Slot[3] );

					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[0], -460f, 0f, 0f );
					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[1], -210f, -11f, 0f );
					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[2], 210f, -11f, 0f );
					Util.m_Instance.Set_RectTransform_Postion1( m_RectTransform_Parent_Slot[3], 460f, 0f, 0f );
					break;
			}

			// Counts unlocked slots. m_Slot_State holds one entry per unlocked slot, indexed by
			// its rank among them. For example, locked flags [F,T,F,F] give 3 entries, and slot 2
			// uses entry 1.
			int slot_count = 0;
			for( int i = 0; i < Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots.Count; i++ ) {
				if( Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].locked.Value == true ) {
					continue;
				}
				slot_count++;
			}
			m_Slot_State = new LadderWaitRoomSlotState[ slot_count ];

			// Called for every index; Add_Slot skips locked slots itself.
			for( int i = 0; i < Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots.Count; i++ ) {
				Add_Slot(i);
			}

			// The base open runs only after slots are placed and requested.
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

			ReactiveMatchSlotInfoController.ObserveReady(ReactivePVPGameStateController.Get_MySlot(Singleton<ModelManager>.Instance.PVPRoomMatchInfo))
			.DistinctUntilChanged()
			.Subscribe(ready => {
				for( int i = 0; i < m_Button_BottomBar_Ready_Text.Length; i++ ) {
					// bool.ToString gives "True" or "False", so the keys are READY_TRUE and
					// READY_FALSE.
					m_Button_BottomBar_Ready_Text[i].text = m_I18N.Get("READY_" + ready.ToString().ToUpper());
				}
			})
			.DisposeLayoutWith(this);

			// Reset to 30 on every open, before subscribing. DistinctUntilChanged skips repeated
			// values, and the text shows the value truncated to an int.
			Singleton<ModelManager>.Instance.m_WaitRoomTime.Value = 30f;
			Singleton<ModelManager>.Instance.m_WaitRoomTime
				.Where(time => time >= 0)
				.DistinctUntilChanged()
				.Subscribe(wait_time => {
					m_Text_Main_Changing_Time.text = $"{(int)wait_time}";
					m_Animator_BottomBar_Changing_Time.Play("LadderWaitRoom_TimeEffect");
					
					// Above 3 seconds the ready button is re-enabled on each tick. At 3 or below,
					// every unlocked slot in the model is marked ready; Set_State sets the timer
					// to 3 to reach this branch when all slots report ready.
					if( wait_time > 3f ) {
						m_Button_BottomBar_Button_Ready.interactable = true;
					}
					else {

						if( Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value == null ) {
							ReactivePVPGameStateController.Set(Singleton<ModelManager>.Instance.PVPGameState, PVPGameState.OUT_OF_GAME);
							return;
						}

						for( int i = 0; i < Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots.Count; i++ ) {
							if( Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].locked.Value == true ) {
								continue;
							}

							Singleton< ModelManager >.Instance.PVPRoomMatchInfo.Value.slots[ i ].ready.Value = true;
							Singleton< ModelManager >.Instance.PVPRoomMatchInfo.Value.slots[ i ].readySpecified.Value = true;
						}
					}
				})
				.DisposeLayoutWith(this);

			//튜토 웨이팅룸이 아닐경우
			if( Singleton<ModelManager>.Instance.PVPGameState.Value != PVPGameState.WAITING_ROOM_TUTORIAL ) {
				// In the tutorial waiting room the ready and shop buttons get no handlers.
				this.AddOnClickCoroutine(m_Button_BottomBar_Button_Ready, OnClick_Button_BottomBar_Button_Ready);
				this.AddOnClickCoroutine(m_Button_BottomBar_Button_BuyItem, OnClick_Button_BottomBar_InGameItemShop);
			}

			// Server wait-time pushes overwrite the model timer, which feeds the subscription
			// above.
			MonoSingleton<NetworkManager>.Instance.AddDelegateGetWaitTime((time) => {
				Singleton<ModelManager>.Instance.m_WaitRoomTime.Value = time;
			});
		}

		private IEnumerator OnClickButtonBack() {
			yield return MonoSingleton<NetworkManager>.Instance.PVPQuitMatchAsync().Subscribe();
		}

		public override void Close( bool runOutro, bool poolingOnClose = true ) {
			base.Close( runOutro, poolingOnClose );
		}

		/// <summary>
		/// After the base close, clears the wait-time delegates, including the one added in
		/// OnLayoutBeforeOpen, so server updates stop writing the timer.
		/// </summary>
		public override IEnumerator OnLayoutBeforeClose(bool asInstant = false, bool asDestroyImmediate = false) {
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));

			MonoSingleton<NetworkManager>.Instance.RemoveAllDelegateGetWaitTime();
		}
		
		/// <summary>
		/// Keeps m_IsOpenItemShop true from the click until the shop modal has opened and then
		/// closed.
		/// </summary>
		IEnumerator OnClick_Button_BottomBar_InGameItemShop() {
			m_IsOpenItemShop.Value = true;
			LadderRoomItemPresenter itemModal = null;

			SoundManager.Instance.PlaySound("ef_001");
			yield return UIPresenter.UI.GetAsync<LadderRoomItemPresenter>(UIManager.UILayer.MODAL_WINDOW)
				.WaitForOpen()
				.StartAsCoroutine(p => { itemModal = p; });

			yield return itemModal
				.ObserveClose()
				.StartAsCoroutine();

			m_IsOpenItemShop.Value = false;
		}

		private IEnumerator OnClick_Button_BottomBar_Button_Ready() {
			SoundManager.Instance.PlaySound("ef_001");
			// Disabled at once so repeated presses cannot send several toggles. Set_State or the
			// next timer tick above 3 enables it again.
			m_Button_BottomBar_Button_Ready.interactable = false;

			yield return MonoSingleton<NetworkManager>.Instance.PVPToggleMatchReadyAsync(new CSToggleMatchReady())
			.StartAsCoroutine();
		}
		
		/// <summary>
		/// Locked slots and parents that are already active are skipped, so each slot presenter is
		/// created at most once.
		/// </summary>
		void Add_Slot(int index) {
			if( Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[index].locked.Value == true ) {
				return;
			}

			if( m_GameObject_Parent_Slot[index].activeSelf == true ) {
				return;
			}

			m_GameObject_Parent_Slot[index].SetActive(true);

			// Counts the unlocked slots before this index to find its entry in m_Slot_State; this
			// must match the counting in OnLayoutBeforeOpen.
			int state_index = 0;
			for( int i = 0; i < index; i++ ) {
				if( Singleton<ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].locked.Value == false ) {
					state_index++;
				}
			}
			
			MonoSingleton<UIManager>.Instance.GetAsync<PresenterLadderMatchWaitRoomSlot>(UIManager.UILayer.GROUND)
			.Subscribe(slot => {
				slot.Init(m_Transform_Parent_Slot[index], index, m_I18N);
				slot.Set_OnChangeState(state => {
					Set_State(state_index, state);
				});

				// Only the second slot in a two-slot room, or the third and fourth in a four-slot
				// room, follow the shop state. && binds tighter than ||, so the two cases stay
				// separate.
				int slot_count = ReactivePVPGameStateController.Get_SlotCount(Singleton<ModelManager>.Instance.PVPRoomMatchInfo);

				//2인이면 1번 슬롯, 4인이면 2,3번 슬롯만 아이템 샵 상태를 받는다.
				if( slot_count == 2 && index == 1 || slot_count == 4 && (index == 2 || index == 3) ) {
					m_IsOpenItemShop
					.DistinctUntilChanged()
					.Subscribe(is_open => slot.On_OpenShopInGameItem(is_open))
					.DisposeLayoutWith(this);
				}
			})
			.DisposeLayoutWith(this);
		}

		/// <summary>
		/// Records one slot's state, then re-evaluates the whole room. When all slots are ready,
		/// the timer drops to 3, which sends the timer subscription into its auto-ready branch. The
		/// ready button stays enabled only while someone is not ready. Any empty slot switches the
		/// timer to its Infinity_Idle animation.
		/// </summary>
		void Set_State(int index, LadderWaitRoomSlotState state) {
			m_Slot_State[index] = state;

			bool isReady = Is_AllState( LadderWaitRoomSlotState.Ready );

			if( isReady == true ) {
				Singleton<ModelManager>.Instance.m_WaitRoomTime.Value = 3;
			}
			m_Button_BottomBar_Button_Ready.interactable = isReady == false;
					
			if( Is_AnyState( LadderWaitRoomSlotState.Empty ) == true ) {
				m_Animator_BottomBar_Changing_Time.Play("Infinity_Idle");
			}
			else {
				m_Animator_BottomBar_Changing_Time.Play("Idle");
			}
		}

		/// <summary>
		/// Returns false for an empty array.
		/// </summary>
		bool Is_AnyState( LadderWaitRoomSlotState state ) {
			bool ret = false;
			for( int i = 0; i < m_Slot_State.Length; i++ ) {
				if( m_Slot_State[i] == state ) {
					ret = true;
					break;
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns true for an empty array, so a room with no unlocked slots counts as all ready.
		/// </summary>
		bool Is_AllState( LadderWaitRoomSlotState state ) {
			bool ret = true;
			for( int i = 0; i < m_Slot_State.Length; i++ ) {
				if( m_Slot_State[i] != state ) {
					ret = false;
					break;
				}
			}

			return ret;
		}
	}
}
