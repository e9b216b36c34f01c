/*
 * Runs the lobby screen. It wires buttons to scene transitions, switchable child windows and
 * placeholder messages, and keeps a once-per-second countdown for the connection-time reward.
 * OnLayoutBeforeOpen loads the character stand and rank presenters and subscribes click handlers,
 * timers and login watching, each tied to the layout with DisposeLayoutWith. OnLayoutBeforeClose
 * removes those helpers again. Each time login turns true, _onLoggedIn restarts chat, streaming
 * new chat entries into the latest-message label while an advertisement phase can pause them.
 * IsMatchModeAvailable gates the match-mode click and also drives that button's lock visuals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniLinq;
using UniRx;
using UniRx.Triggers;
using I18N_FIXTURE = Galnetix.I18NFixture;
using TMPro;
using MVP;

namespace Galnetix {
	public partial class LobbyPresenter : UIPresenter<LobbyScene> {
		#region VPStruct and prefabs
		[PlayAudioOnClick("ef_001")]
		[TransformPath("FreeModeButton")]
		public Button freeModeButton;
		[TransformPath("FreeModeButton/Label")]
		[I18N_FIXTURE("FREE_MODE")]
		public TextMeshProUGUI freeModeButtonLabel;

		[TransformPath("StoryModeButton")]
		[PlayAudioOnClick("ef_001")]
		public Button storyModeButton;
		[TransformPath("StoryModeButton/Label")]
		[I18N_FIXTURE("STORY_MODE")]
		public TextMeshProUGUI storyModeButtonLabel;
		/// <summary>
		/// Although it sits under the match-mode button's lock, OnLayoutBeforeDeploy fills it with
		/// the story-mode release condition text.
		/// </summary>
		[TransformPath("MatchModeButton/Lock/Label")]
		public TextMeshProUGUI storyModeReleaseConditionLabel;

		[TransformPath("MatchModeButton")]
		[PlayAudioOnClick("ef_001")]
		public Button matchModeButton;
		[TransformPath("MatchModeButton/Lock")]
		public GameObject matchModeLock;
		[TransformPath("MatchModeButton/Image")]
		public Image matchModeButtonImage;
		[TransformPath("MatchModeButton/Label")]
		[I18N_FIXTURE("MATCHING_MODE")]
		public TextMeshProUGUI matchModeButtonLabel;

		[PlayAudioOnClick("ef_001")]
		[TransformPath("FriendButton")]
		public Button friendButton;
		[I18N_FIXTURE("FRIEND")]
		[TransformPath("FriendButton/Label")]
		public TextMeshProUGUI friendButtonLabel;

		[TransformPath("GuildButton")]
		[PlayAudioOnClick("ef_001")]
		public Button guildButton;
		[I18N_FIXTURE("GUILD")]
		[TransformPath("GuildButton/Label")]
		public TextMeshProUGUI guildButtonLabel;

		[TransformPath("MineButton")]
		[PlayAudioOnClick("ef_001")]
		public Button mineButton;
		[TransformPath("MineButton/Label")]
		[I18N_FIXTURE("MINE_SPOT")]
		public TextMeshProUGUI mineButtonLabel;

		[PlayAudioOnClick("ef_001")]
		[TransformPath("AttendanceRewardButton")]
		public Button attendanceRewardButton;
		[I18N_FIXTURE("ATTENDANCE_REWARD")]
		[TransformPath("AttendanceRewardButton/Nomal/Label")]
		public TextMeshProUGUI attendanceRewardButtonLabel;

		[PlayAudioOnClick("ef_001")]
		[TransformPath("BurningTimeRewardButton")]
		public Button burningTimeRewardButton;

		/// <summary>
		/// Has no fixture key, because OnLayoutBeforeOpen builds its text from two localized
		/// strings.
		/// </summary>
		[TransformPath("BurningTimeRewardButton/Nomal/Label")]
		public TextMeshProUGUI burningTimeRewardButtonLabel;

		[TransformPath("ConnectionTimeRewardButton")]
		public Button connectionTimeRewardButton;
		
		[TransformPath("ConnectionTimeRewardButton/Nomal/Label")]
		[I18N_FIXTURE("CONNECTION_TIME_REWARD")]
		public TextMeshProUGUI connectionTimeRewardButtonLabel;
		
		/// <summary>
		/// Only its "Act" bool is driven, through _updateConnectionTimeRewardAnimation.
		/// </summary>
		[TransformPath("ConnectionTimeRewardButton/Nomal/Image")]
		public Animator connectionTimeRewardButtonAnimator;
		
		[TransformPath("Chat")]
		[PlayAudioOnClick("ef_001")]
		public Button chatButton;

		/// <summary>
		/// Cleared on open and on each login, then overwritten by the chat subscription built in
		/// _onLoggedIn.
		/// </summary>
		[TransformPath("Chat/Text")]
		public Text chatLatestMessageText;
		#endregion
		
		/// <summary>
		/// Kept so OnLayoutBeforeClose can remove it; null while not loaded.
		/// </summary>
		private CharacterStandPresenter _characterStandPresenter = null;

		private RankPresenter _rankPresenter = null;

		/// <summary>
		/// Applied by the IsMatchModeAvailable setter together with the lock object.
		/// </summary>
		private Color MATCH_MODE_DISABLE_COLOR = Color.gray;
		private Color MATCH_MODE_ENABLE_COLOR = Color.white;
		/// <summary>
		/// Fixed advertisement text, written to the label and pushed into the chat list as an
		/// advertisement entry whenever ad time fires.
		/// </summary>
		private readonly string _QQgroupText = "欢迎加入泡泡堂官方QQ群：123456789";
		
		/// <summary>
		/// Disposing this handle calls ChatStop; _onLoggedIn replaces it on every login.
		/// </summary>
		private IDisposable _chattingSubscription = null;
		private IDisposable _advertisementSubscription = null;
		/// <summary>
		/// Pauser for PausableBuffered: while false, new chat entries are held back, and they are
		/// flushed to the label once it returns to true.
		/// </summary>
		private ReactiveProperty<bool> _isShowChat = new ReactiveProperty<bool>();
		
		/// <summary>
		/// Handle of the delayed attendance-popup check, disposed before a later login schedules a
		/// new one.
		/// </summary>
		private IDisposable _attendSubscription = null;
		
		/// <summary>
		/// Set only while the connection-reward click coroutine has its loader open.
		/// </summary>
		private CharacterLoaderPresenter _characterLoader;

		public LobbyPresenter() {}

		public override string PauserHandle {
			get {
				return "COMMON";
			}
		}

		/// <summary>
		/// Runs the base deploy first, then looks up the chapter and stage numbers for the same
		/// fixed id. Each number is passed through I18N.Get as a key before it fills the
		/// release-condition format.
		/// </summary>
		override public IEnumerator OnLayoutBeforeDeploy() {
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());
			
			int release_chapter_number = Singleton<ModelManager>.Instance.GetChapterNumber(2000040);
			int release_stage_number = Singleton<ModelManager>.Instance.GetStageNumber(2000040);
			storyModeReleaseConditionLabel.text = string.Format(I18N.Get("LOBBY:AVAILABLE_ON_AFTER_{0}-{1}_CINEMA_MODE"), I18N.Get(release_chapter_number.ToString()), I18N.Get(release_stage_number.ToString()));
			// Going through the setter also resets the button colour and hides the lock.
			IsMatchModeAvailable = true;
		}

		override public IEnumerator OnLayoutBeforeOpen(bool asInstant) {
			// Asks the header for seven parts for the lobby.
			Parent.headerPresenter.UpdateLayout(
				HeaderPresenter.HeaderPartsType.MY_PROFILE,
				HeaderPresenter.HeaderPartsType.CLOVER,
				HeaderPresenter.HeaderPartsType.LUCCI,
				HeaderPresenter.HeaderPartsType.CASH,
				HeaderPresenter.HeaderPartsType.FRIENDSHIP,
				HeaderPresenter.HeaderPartsType.POSTBOX,
				HeaderPresenter.HeaderPartsType.OPTIONS
			);
			Parent.SetBackground(true);
			Parent.footerPresenter.gameObject.SetActive(true);
			Parent.footerPresenter.IsVisible.Value = true;

			// Inserts the stand just before this presenter among its siblings so it renders behind
			// the lobby UI. Its character display stays off.
			yield return UI.GetAsync<CharacterStandPresenter>(UIManager.UILayer.GROUND).StartAsCoroutine(presenter => {
				_characterStandPresenter = presenter;
				_characterStandPresenter.AsShowCharacter = false;
				presenter.transform.SetSiblingIndex(transform.GetSiblingIndex() - 1);
			});

			yield return UI.GetAsync<RankPresenter>(UIManager.UILayer.MODAL_WINDOW, Parent).StartAsCoroutine(presenter => {
				_rankPresenter = presenter;
			});
			
			
			// Hides the footer right on click, apart from the transition coroutine registered on
			// the next line.
			storyModeButton.OnClickAsObservable().Subscribe(_ => {
				Parent.footerPresenter.IsVisible.Value = false;
			}).DisposeLayoutWith(this);
			
			this.AddOnClickCoroutine(storyModeButton, _onClickStoryMode);

			Parent.AddSwitchButton<AttendanceRewardPresenter>(attendanceRewardButton, this);

			// Joins the two localized strings with no separator.
			burningTimeRewardButtonLabel.text = String.Format("{0}{1}", I18N.Get("BURNING:BURNING_TIME_TITLE"), I18N.Get("BURNING:BURNING_TIME_REWARD"));
			Parent.AddSwitchButton<BurningTimeRewardPresenter>(burningTimeRewardButton, this);
			this.AddOnClickCoroutine(matchModeButton, _onClickMatchMode);
			Parent.AddSwitchButton<ChatLobbyPresenter>(chatButton, this);
			
			// These three buttons all show the same "under preparing" message.
			this.AddMessageButton(friendButton, I18N.Get("UNDER_PREPARING"));
			this.AddMessageButton(guildButton, I18N.Get("UNDER_PREPARING"));
			this.AddMessageButton(mineButton, I18N.Get("UNDER_PREPARING"));
			this.AddOnClickCoroutine(connectionTimeRewardButton, _onClickReceiveConnectionReward);

			chatLatestMessageText.text = string.Empty;
			// StartWith(0) makes the countdown label fill at once rather than after the first
			// second.
			Observable.Interval(TimeSpan.FromSeconds(1)).StartWith(0).Subscribe(_ => {
				_onTick();
			}).DisposeLayoutWith(this);

			// DistinctUntilChanged plus Where runs _onLoggedIn on each switch to logged in, not on
			// repeated true values.
			Models.IsLogin.DistinctUntilChanged().Where(isLogin => isLogin).Subscribe(_ => {
				_onLoggedIn();
			}).DisposeLayoutWith(this);

			// Checks every frame whether the login window is absent. StartWith checks the current
			// state, and First takes the first true, so the lobby music starts once per open.
			Observable.EveryUpdate().Select(_ => UI.GetFloatingPresenter<TencentLoginPresenter>(UIManager.UILayer.MODAL_WINDOW) == null)
			.StartWith(UI.GetFloatingPresenter<TencentLoginPresenter>(UIManager.UILayer.MODAL_WINDOW) == null)
			.Where(isLoginWindowClosed =>  isLoginWindowClosed == true).First().Subscribe(_ =>{
				SoundManager.Instance.PlayBGM("bg_main_002");
			}).DisposeLayoutWith(this);
			// Base open runs only after all wiring above is in place.
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
		}
		/// <summary>
		/// May run several times per open, so it first disposes the chat and advertisement
		/// subscriptions left by an earlier login.
		/// </summary>
		private void _onLoggedIn()
		{
			if(_chattingSubscription != null)
			{
				_chattingSubscription.Dispose();
				_chattingSubscription.CancelDisposeLayoutWith(this);
			}
			
			if(_advertisementSubscription != null)
			{
				_advertisementSubscription.Dispose();
			}
			chatLatestMessageText.text = string.Empty;
			_isShowChat.Value = true;
			// On each true ad-time value it closes the chat gate, shows the ad text and adds an
			// advertisement entry. That entry is buffered by the gate and flushed when the gate
			// reopens 10 seconds later.
			_advertisementSubscription = Singleton<ModelManager>.Instance.isReactiveADTime.Where(isADTime => isADTime == true)
				.Do(_ => {
					_isShowChat.Value = false;
					chatLatestMessageText.text = string.Format("<color=#00ffc6>{0}</color>", _QQgroupText);
					var chat = new ixtaro.ReactiveChat();
					chat.chat_typeSpecified.Value = true;
					chat.chatType.Value = protocolib.ReactiveChatController.CHAT_TYPE.CT_ADVERTISEMENT;
					chat.message.Value = _QQgroupText;
					Singleton<ModelManager>.Instance.ReactiveChat.Add(chat);
				}).Delay(TimeSpan.FromSeconds(10)).Subscribe(_ => {
					_isShowChat.Value = true;
				}).DisposeLayoutWith(this);
			
			// Paired with ChatStop through the disposable created below.
			ChatManager.m_ChatManager.ChatStart();
			
			// Maps each added chat entry to label text by type. Shout shows the channel name, user
			// and message; notice and advertisement show only the coloured message.
			Singleton<ModelManager>.Instance.ReactiveChat.ObserveAdd().PausableBuffered(_isShowChat).SubscribeToText(chatLatestMessageText, x =>
			{
				// Starting from the current text means an entry of any other type leaves the label
				// unchanged.
				string message = chatLatestMessageText.text;
				switch (x.Value.chatType.Value)
				{
					case protocolib.ReactiveChatController.CHAT_TYPE.CT_SHOUT:
						message = string.Format("<color=#97deff>[{0}]</color> <color=#ffc600>{1}</color> : {2}", I18N.Get("LOBBYCHAT:NORMAL"), x.Value.userName.Value, x.Value.message.Value);
						break;
					case protocolib.ReactiveChatController.CHAT_TYPE.CT_NOTICE:
						message = string.Format("<color=#ff6000>{0}</color>", x.Value.message.Value);
						break;
					case protocolib.ReactiveChatController.CHAT_TYPE.CT_ADVERTISEMENT:
						message = string.Format("<color=#00ffc6>{0}</color>", x.Value.message.Value);
						break;
				}
				return message;
			}).DisposeLayoutWith(this);

			// Wrapping ChatStop lets either layout disposal or the next login stop the chat.
			_chattingSubscription = Disposable.Create(() => {
				ChatManager.m_ChatManager.ChatStop();
			}).DisposeLayoutWith(this);
			
			if(_attendSubscription != null)
			{
				_attendSubscription.Dispose();
				_attendSubscription.CancelDisposeLayoutWith(this);
			}

			// One second after the next frame, opens the attendance popup only if a tutorial
			// instance exists, other popups are allowed and attend_rewarded is true. The popup
			// itself waits one more Update frame.
			_attendSubscription = 
				Observable.NextFrame().Delay(TimeSpan.FromSeconds(1)).Subscribe(_ => 
				{
					if(UITutorial.Instance != null && UITutorial.Instance.IsCanShowOtherPopup() && Singleton<ModelManager>.Instance.attend_rewarded == true)
					{
						MonoSingleton<UIManager>.Instance.GetAsync<AttendanceRewardPresenter>(UIManager.UILayer.MODAL_WINDOW).DelayFrame(1, FrameCountType.Update).Subscribe();
					}
				});
		}

		/// <summary>
		/// Shows a loader, requests the playtime reward and reports the result. The loader is
		/// removed after the request coroutine finishes.
		/// </summary>
		public IEnumerator _onClickReceiveConnectionReward() {
			// Cleared so a loader from an earlier click is not removed again.
			_characterLoader = null;
			yield return UI.GetAsync<CharacterLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW).StartAsCoroutine(loader => {
				_characterLoader = loader;
			});

			yield return NetAPI.CreateObservable<ixtaro.CSPlaytimeAcquireReward, ixtaro.SCPlaytimeAcquireReward>(new ixtaro.CSPlaytimeAcquireReward(), NetAPI.PlaytimeAcquireReward, true).StartAsCoroutine((ixtaro.SCPlaytimeAcquireReward ack) => {
				// When the reply carries a reward id, rewards are looked up by that id. Otherwise
				// the next reward id is used and the remaining wait time is shown.
				if(ack.reward_idSpecified == true) {
					int[] rewards_type = null;
					int[] rewards_count = null;
					ConnectionTimeRewardMaster rewards;
					if(Models.ConnectionTimeRewardsMaster.TryGetValue(ack.reward_id, out rewards)) {
						// Two parallel arrays, item ids and amounts, in the same order.
						rewards_type = rewards.Rewards().Select(reward => reward.item_id).ToArray();
						rewards_count = rewards.Rewards().Select(count => count.amount).ToArray();
					}

					string message = I18N.Get("CONNECTION_TIME_REWARD:YOU_HAVE_TAKE_THE_CONNECTION_TIME_REWARDS_PLEASE_CHECK_YOUR_MAILBOX");
					// The item-list window is used only when a master entry was found with at
					// least one reward; otherwise a plain message window is shown.
					if(rewards_type != null && rewards_type.Length > 0) {
						UI.ObserveItemListAccepted(message, rewards_type, rewards_count).Subscribe(_ => {
						},ex => {
							Debug.LogError(ex);
						});
					} else {
						UI.MessageWindow(message);
					}
				} else {
					int[] rewards_type = null;
					int[] rewards_count = null;
					ConnectionTimeRewardMaster rewards;
					if(Models.ConnectionTimeRewardsMaster.TryGetValue(Models.NextPlaytimeRewardID.Value, out rewards)) {
						rewards_type = rewards.Rewards().Select(reward => reward.item_id).ToArray();
						rewards_count = rewards.Rewards().Select(count => count.amount).ToArray();
					}

					// Example: 125 seconds left gives minutes 2 and seconds 5, which uses the
					// minute-second format; 45 seconds gives minutes 0 and uses the seconds-only
					// format.
					var connectable_seconds = Mathf.FloorToInt((float)(Models.NextPlaytimeRewardTimeRecord.Value - ServerTime.UtcNow).TotalSeconds);
					var minutes = connectable_seconds / 60;
					var seconds = connectable_seconds % 60;
					string connectable_time_message = string.Empty;
					if(minutes > 0) {
						connectable_time_message = string.Format(I18N.Get("{0}MINUTE_{1}SECOND"), minutes, seconds);
					} else {
						connectable_time_message = string.Format(I18N.Get("{0}_SECOND"), seconds);
					}
					string message = string.Format(I18N.Get("CONNECTION_TIME_REWARD:YOU_CAN_HAVE_CONNECTION_REWARD_{0}_AFTER"), connectable_time_message);
					if(rewards_type != null && rewards_type.Length > 0) {
						UI.ObserveItemListAccepted(message, rewards_type, rewards_count).Subscribe(_ => {
						}, ex => {
							Debug.LogError(ex);
						});
					} else {
						UI.MessageWindow(message);
					}
				}
			}, ex => {
				// Logs the error, then shows the exception message used as a localization key.
				Debug.LogException(ex);
				UI.MessageWindow(I18N.Get(ex.Message));
			});
			
			if(_characterLoader != null) {
				yield return UI.RemoveAsync(_characterLoader, true).StartAsCoroutine();
			}
		}

		/// <summary>
		/// Removes the helper presenters and nulls them so the next open loads fresh ones, then
		/// stops this component's coroutines before the base close.
		/// </summary>
		override public IEnumerator OnLayoutBeforeClose(bool asInstant, bool asDestroyImmediate) {
			if(_characterStandPresenter != null) {
				UI.Remove(_characterStandPresenter);
				_characterStandPresenter = null;
			}
			if(_rankPresenter != null) {
				UI.Remove(_rankPresenter);
				_rankPresenter = null;
			}

			StopAllCoroutines();
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));
		}

		/// <summary>
		/// Example: 61 seconds left shows 1 minute 1 second; zero or less shows the
		/// reward-available label and turns the button animation on.
		/// </summary>
		public void _onTick() {
			var remainTime = Models.NextPlaytimeRewardTimeRecord.Value - ServerTime.UtcNow;
			int remain_seconds = Mathf.FloorToInt((float)remainTime.TotalSeconds);
			if(remain_seconds <= 0) {
				connectionTimeRewardButtonLabel.text = I18N.Get("LOBBY:REWARD_AVAILABLE");
				_updateConnectionTimeRewardAnimation(true);
			} else {
				var minutes = remain_seconds / 60;
				var seconds = remain_seconds % 60;
				if(minutes > 0) {
					connectionTimeRewardButtonLabel.text = string.Format(I18N.Get("{0}MINUTE_{1}SECOND"), minutes, seconds);
				} else {
					connectionTimeRewardButtonLabel.text = string.Format(I18N.Get("{0}_SECOND"), seconds);
				}
				_updateConnectionTimeRewardAnimation(false);
			}
		}

		/// <summary>
		/// Last state sent to the animator, so SetBool runs only on a change and not on every tick.
		/// </summary>
		bool _isActing = false;
		public void _updateConnectionTimeRewardAnimation(bool asActing) {
			if(_isActing != asActing) {
				// The assignment updates the cached state and passes the new value in one step.
				connectionTimeRewardButtonAnimator.SetBool("Act", _isActing = asActing);
			}
		}

		/// <summary>
		/// Logs out, then opens the login window in the modal layer and waits until it is loaded.
		/// </summary>
		IEnumerator _onClickLogout() {
			MonoSingleton<MsdkManager>.Instance.Logout();

			yield return UI.GetAsync<TencentLoginPresenter>(UIManager.UILayer.MODAL_WINDOW).StartAsCoroutine();
		}

		/// <summary>
		/// Both branches end in UnholdControl. The available branch calls it after the transition
		/// and hiding the footer; the unavailable one calls it when the message window closes.
		/// </summary>
		IEnumerator _onClickMatchMode() {
			if(IsMatchModeAvailable)
			{
				yield return MainThreadDispatcher.StartCoroutine(Singleton<SceneTransitionManager>.Instance.TransitUIWithStarLoader<LobbyPresenter, PresenterLadderMatchSetting>(this, UIManager.UILayer.GROUND, Parent));
				Parent.footerPresenter.gameObject.SetActive(false);
	
				this.UnholdControl();
				yield break;
			}

			UI.MessageWindow(string.Format(I18N.Get("UNAVAILABLE")), () => {
				this.UnholdControl();
			});
		}

		/// <summary>
		/// Control is released only after the story-stage transition finishes.
		/// </summary>
		IEnumerator _onClickStoryMode() {
			yield return MainThreadDispatcher.StartCoroutine(Singleton<SceneTransitionManager>.Instance.TransitToDefaultStoryStage<LobbyPresenter>(this, Parent));

			this.UnholdControl();
		}

		/// <summary>
		/// Starts true; the setter below keeps the image colour and lock object in step with it.
		/// </summary>
		private bool _isMatchModeAvailable = true;
		public bool IsMatchModeAvailable {
			get {
				return _isMatchModeAvailable;
			}
			set {
				_isMatchModeAvailable = value;
				if(value) {
					matchModeButtonImage.color = MATCH_MODE_ENABLE_COLOR;
					matchModeLock.SetActive(false);
				} else {
					matchModeButtonImage.color = MATCH_MODE_DISABLE_COLOR;
					matchModeLock.SetActive(true);
				}
			}
		}
	}
}
