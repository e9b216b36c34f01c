/*
 * Drives the friend request panel. It has accept and awaiting tabs, live "count / 30" labels for
 * each list, a user search box and a reload button for friend recommendations. Count labels are
 * filled once from the model and then updated by subscriptions that are disposed with the layout.
 * Searching and reloading each send a network request and lock both controls, so only one of the
 * two can be in flight at a time. The controls unlock ten seconds after the first reply arrives.
 */
using System;
using System.Collections;
using MVP;
using protocolib;
using UniRx;
using UnityEngine;

namespace Galnetix
{
	public class FriendsRequestPresenter : MonoPresenter
	{
		[TransformPath(".")]
		[TooltipAttribute("Tab group")]
		public UIToggleGroup tabGroup;

		[TooltipAttribute("Reload button for recommend list")]
		[TransformPath("FriendSearchForm/Reload")]
		public UnityEngine.UI.Button reloadRecommendListButton;

		[TooltipAttribute("Friend Search user id field")]
		[TransformPath("FriendSearchForm/SearchBox")]
		public UnityEngine.UI.InputField userSearchInput;

		[PlayAudioOnClick("ef_001")]
		[TransformPath("TabButtons/AcceptanceWaitButton")]
		[TooltipAttribute("Accept Toggle Button")]
		public UIToggle acceptToggle;

		[I18NFixture("FRIEND:PENDING_ACCEPTION")]
		[TransformPath("TabButtons/AcceptanceWaitButton/Acceptance WaitButton_Off/AcceptanceWait_Off",
		               "TabButtons/AcceptanceWaitButton/AcceptanceWaitButton_On/Nomal/AcceptanceWait")]
		public TMPro.TextMeshProUGUI[] acceptToggleLabels;

		[TooltipAttribute("Accept number display text 00/00 format which is")]
		[TransformPath("TabButtons/AcceptanceWaitButton/AcceptanceWaitButton_On/Nomal/AcceptanceWaitText",
		               "TabButtons/AcceptanceWaitButton/Acceptance WaitButton_Off/AcceptanceWait_OffText")]
		public UnityEngine.UI.Text[] acceptNumberTexts;

		[PlayAudioOnClick("ef_001")]
		[TransformPath("TabButtons/RequestWaitButton")]
		[TooltipAttribute("Awaiting toggle")]
		public UIToggle awaitingToggle;

		[I18NFixture("FRIEND:PENDING_REQUEST")]
		[TransformPath("TabButtons/RequestWaitButton/RequestWaitButton_Off/RequestWait_Off",
		               "TabButtons/RequestWaitButton/RequestWaitButton_On/RequestWait")]
		public TMPro.TextMeshProUGUI[] awaitingToggleLabels;

		[TransformPath("TabButtons/RequestWaitButton/RequestWaitButton_On/RequestWaitText",
		               "TabButtons/RequestWaitButton/RequestWaitButton_Off/RequestWait_OffText")]
		[TooltipAttribute("Awaiting number display text 00/00 format which is")]
		public UnityEngine.UI.Text[] awaitingNumberTexts;

		[TransformPath("FriendSearchForm/RecommendText")]
		[I18NFixture("FRIEND:FRIEND_SUGGESTION")]
		public UnityEngine.UI.Text friendSuggestionLabel;

		[TransformPath("TabContents/AcceptableList")]
		public UnityEngine.GameObject acceptableList;

		[TransformPath("TabContents/AwaitingList")]
		public UnityEngine.GameObject awaitingList;

		[TransformPath("FriendSuggestionList")]
		public FriendRecommendListPresenter recommendListPresenter;

		[TransformPath("TabContents/AcceptableList")]
		public FriendAcceptableListPresenter acceptableListPresenter;

		[TransformPath("TabContents/AwaitingList")]
		public FriendAwaitingAcceptionListPresenter awaitingListPresenter;

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			// The accept tab is selected by default on every open.
			this.acceptToggle.isOn = true;
			if (this.acceptNumberTexts != null)
			{
				foreach (UnityEngine.UI.Text text in this.acceptNumberTexts)
				{
					// The label shows the current count against a fixed limit of 30. For example,
					// 12 acceptable friends gives "12 / 30".
					text.text = string.Format("{0} / {1}", Singleton<ModelManager>.Instance.AcceptableFriends.Count, 30U);
				}
				// This keeps every accept label in step as the list grows or shrinks; the
				// subscription ends when the layout is disposed.
				Models.AcceptableFriends.ObserveCountChanged()
					.Select(num => string.Format("{0} / {1}", num, 30U)).Subscribe(delegate(string countText)
				{
					foreach (UnityEngine.UI.Text numberText in this.acceptNumberTexts)
					{
						numberText.text = countText;
					}
				}).DisposeLayoutWith(this);
			}
			if (this.awaitingNumberTexts != null)
			{
				foreach (UnityEngine.UI.Text numberText in this.awaitingNumberTexts)
				{
					// Same pattern as the accept labels, using the awaiting-acceptance list.
					numberText.text = string.Format("{0} / {1}", Singleton<ModelManager>.Instance.AwaitingAcceptionFriends.Count, 30U);
				}
				Models.AwaitingAcceptionFriends.ObserveCountChanged()
					.Select(num => string.Format("{0} / {1}", num, 30U)).Subscribe(delegate(string countText)
				{
					foreach (UnityEngine.UI.Text numberText in this.awaitingNumberTexts)
					{
						numberText.text = countText;
					}
				}).DisposeLayoutWith(this);
			}
			// Finishing an edit in the search box sends a search for the typed text. Both the box
			// and the reload button are disabled while the request runs.
			this.userSearchInput.OnEndEditAsObservable().Subscribe(delegate(string _)
			{
				this.reloadRecommendListButton.interactable = false;
				this.userSearchInput.interactable = false;
				// First takes only the first reply. Delay then holds the re-enable for ten seconds
				// after that reply, which throttles repeated searches.
				Observable.Create<UserSearchAck>((System.IObserver<UserSearchAck> ob) => MonoSingleton<NetworkManager>.Instance.SearchUser(new UserSearchReq(this.userSearchInput.text), new Action<UserSearchAck>(ob.OnNext), new Action<Exception>(ob.OnError), true)).First<UserSearchAck>().Delay(TimeSpan.FromSeconds(10.0)).Subscribe(delegate(UserSearchAck ack)
				{
					this.reloadRecommendListButton.interactable = true;
					this.userSearchInput.interactable = true;
				});
			}).DisposeLayoutWith(this);
			this.reloadRecommendListButton.OnClickAsObservable().Subscribe(delegate(Unit _)
			{
				this.reloadRecommendListButton.interactable = false;
				this.userSearchInput.interactable = false;
				// The recommend page is incremented before it is sent, so a stored page of 0
				// requests page 1. Each press asks for the next page.
				Observable.Create<FriendRecommendListAck>((System.IObserver<FriendRecommendListAck> ob) => MonoSingleton<NetworkManager>.Instance.FriendRecommendList(new FriendRecommendListReq((int)(Singleton<ModelManager>.Instance.FriendRecommendsPage += 1U)), new Action<FriendRecommendListAck>(ob.OnNext), new Action<Exception>(ob.OnError), true)).First<FriendRecommendListAck>().Delay(TimeSpan.FromSeconds(10.0)).Subscribe(delegate(FriendRecommendListAck ack)
				{
					this.reloadRecommendListButton.interactable = true;
					this.userSearchInput.interactable = true;
				});
			}).DisposeLayoutWith(this);
			// The base open is always called with false, whatever asInstant was.
			yield return UniRx.MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(false));
		}
	}
}
