/*
 * Runs the friends window. Before the layout deploys, it shows a character loader and issues five
 * requests together: the friend list, a page of recommendations, received requests, sent requests
 * and the platform friends info. After they finish, it removes the loader. On success it selects
 * the game-friend tab and shows the game-friend count against a cap of 30, keeping that text in
 * sync; on failure it reports the error and skips that setup. The close button is wired on both
 * paths.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;

using MVP;
using UniRx;
using UniRx.Triggers;
using TMPro;

namespace Galnetix {
	[RequirePresenter(typeof(FriendQQEntityPresenter))]
	[RequirePresenter(typeof(FriendEntityPresenter))]
	public class FriendsPresenter : AnimatorPresenterBase, ILayoutBeforeDeployHandler {
#region AttachingUI / BindingWidget

		[TransformPath("AniRoot/CloseButton"), PlayAudioOnClick("ef_002")] public Button closeButton;

		[TransformPath("AniRoot/TabToggleButtons")] public UIToggleGroup tabToggleGroup;
		[TransformPath("AniRoot/TabToggleButtons/GameFriendTabToggle"), PlayAudioOnClick("ef_001")] public UIToggle gameFriendToggle;
		[I18NFixture("FRIEND:GAME_FRIENDS"), TransformPath("AniRoot/TabToggleButtons/GameFriendTabToggle/On/GameFriend_On", "AniRoot/TabToggleButtons/SNSFriendInviteTabToggle/Off/TalkFriend_Off")] public TextMeshProUGUI[] gameFriendToggleLabels;
		[TransformPath("AniRoot/TabToggleButtons/SNSFriendTabToggle"), PlayAudioOnClick("ef_001")] public UIToggle snsFriendToggle;
		[I18NFixture("FRIEND:SNS_FRIENDS"), TransformPath("AniRoot/TabToggleButtons/SNSFriendTabToggle/On/TalkFriend_On", "AniRoot/TabToggleButtons/SNSFriendTabToggle/Off/TalkFriend_Off")] public TextMeshProUGUI[] snsFriendToggleLabels;
		[TransformPath("AniRoot/TabToggleButtons/GameFriendRegisterTabToggle"), PlayAudioOnClick("ef_001")] public UIToggle searchGameFriendToggle;
		[I18NFixture("FRIEND:REGISTER_GAME_FRIENDS"), TransformPath("AniRoot/TabToggleButtons/GameFriendRegisterTabToggle/On/TalkFriend_On", "AniRoot/TabToggleButtons/GameFriendRegisterTabToggle/Off/TalkFriend_Off")] public TextMeshProUGUI[] searchGameFriendToggleLabels;
		[TransformPath("AniRoot/TabToggleButtons/SNSFriendInviteTabToggle"), PlayAudioOnClick("ef_001")] public UIToggle snsFriendInviteToggle;
		[I18NFixture("FRIEND:INVITE_SNS_FRIENDS"), TransformPath("AniRoot/TabToggleButtons/SNSFriendInviteTabToggle/On/TalkFriend_On", "AniRoot/TabToggleButtons/SNSFriendInviteTabToggle/Off/TalkFriend_Off")] public TextMeshProUGUI[] snsFriendInviteToggleLabels;

		[TransformPath("AniRoot/GameFriendTabGroup")] public GameObject gameFriendTabContentGroup;
		[TransformPath("AniRoot/SnsFriendTabGroup")] public GameObject snsFriendTabContentGroup;
		[TransformPath("AniRoot/GameFriendRegisterTabGroup")] public GameObject gameFriendRegisterContentGroup;
		[TransformPath("AniRoot/SnsFriendInviteTabGroup")] public GameObject snsFriendInviteTabContentGroup;

		[TransformPath("AniRoot/FriendCounts/Number")] public Text friendNumberText;

		/// <summary>
		/// These use the same paths as the content groups above, so each tab's GameObject and its
		/// presenter component are resolved from one node.
		/// </summary>
		[TransformPath("AniRoot/GameFriendRegisterTabGroup")] public FriendsRequestPresenter requestPresenter;
		[TransformPath("AniRoot/GameFriendTabGroup")] public FriendGameFriendListPresenter gameFriendListPresenter;
		[TransformPath("AniRoot/SnsFriendTabGroup")] public FriendSnsFriendListPresenter snsFriendListPresenter;
		[TransformPath("AniRoot/SnsFriendInviteTabGroup")] public FriendSnsInviteFriendListPresenter snsFriendInvitableListPresenter;

#endregion

		public override IEnumerator OnLayoutBeforeDeploy() {
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());
			// This is filled by the loader coroutine's callback and stays null if no loader is
			// delivered, which the removal steps below check for.
			CharacterLoaderPresenter _characterLoader = null;
			// This is set from the error callback of the combined request, so the steps after the
			// wait can branch on failure.
			Boolean _hasError = false;
			yield return MainThreadDispatcher.StartCoroutine(UI.GetCharacterLoader(loader => _characterLoader = loader));
			// Each callback-based request is wrapped in Observable.Create, First completes it
			// after one response, and AsUnitObservable gives all five the same type so WhenAll
			// waits for every one. FriendRecommendsPage is incremented before it is sent, so page
			// 0 in the model becomes a request for page 1, and each deploy asks for the next page.
			yield return Observable.WhenAll(
				Observable.Create<ixtaro.SCFriendList>((ob) => NetworkManager.Instance.FriendList(
					new ixtaro.CSFriendList {need_friends = true, need_friendsSpecified = true, need_platform_friends = true, need_platform_friendsSpecified = true},
					ob.OnNext, ob.OnError
				)).First().AsUnitObservable(),
				Observable.Create<protocolib.FriendRecommendListAck>((ob) => NetworkManager.Instance.FriendRecommendList(
					new protocolib.FriendRecommendListReq((Int32)(++ModelManager.Instance.FriendRecommendsPage)),
					ob.OnNext, ob.OnError
				)).First().AsUnitObservable(),
				Observable.Create<protocolib.FriendRequestReceivedListAck>((ob) => NetworkManager.Instance.FriendRequestReceivedList(
					new protocolib.FriendRequestReceivedListReq(),
					ob.OnNext, ob.OnError
				)).First().AsUnitObservable(),
				Observable.Create<protocolib.FriendRequestSentListAck>((ob) => NetworkManager.Instance.FriendRequestSentList(
					new protocolib.FriendRequestSentListReq(),
					ob.OnNext, ob.OnError
				)).First().AsUnitObservable(),
				MonoSingleton<MsdkManager>.Instance.QueryQQGameFriendsInfoAsObservable().AsUnitObservable()
			).StartAsCoroutine(ex => {
				// The exception message is used as the localization key of the notification, and
				// the notification's Subscribe is not awaited.
				Debug.LogError(ex);
				Debug.LogException(ex);
				MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())).Subscribe();
				_hasError = true;
			});
			// On error the method stops here after removing the loader and wiring the close button.
			// The count text is then never set up.
			if(_hasError) {
				if(_characterLoader != null) {
					yield return UI.RemoveAsync(_characterLoader, asDestroyImmediate: true).StartAsCoroutine();
				}
				this.AddCloseButton(this.closeButton);
				yield break;
			}

			if(_characterLoader != null) {
				yield return UI.RemoveAsync(_characterLoader, asDestroyImmediate: true).StartAsCoroutine();
			}
			_characterLoader = null;

			this.gameFriendToggle.isOn = true;
			// ObserveCountChanged emits only on later changes, so the initial text is written
			// here; for example, 4 friends show as 4 / 30.
			this.friendNumberText.text = string.Format("{0} / {1}", ModelManager.Instance.GameFriends.Count, 30u);
			var numberStringOb = ModelManager.Instance.GameFriends.ObserveCountChanged().Select(total => string.Format("{0} / {1}", total, 30u));

			numberStringOb
				.SubscribeToText(this.friendNumberText)
				.DisposeLayoutWith(this);

			// The close button is wired only after the loader has been removed, on both the
			// success path and the error path.
			this.AddCloseButton(this.closeButton);
		}
	} // @end class
} // @end namespace
