/*
 * Shows the lobby's ladder ranking in a folded layout and an expanded layout, with two grid
 * controllers that share one list. OnLayoutBeforeOpen wires the buttons and, on each login, resets
 * the fetch state and follows the order and lookup toggle groups. Each focus change runs
 * _onListFocusChanged, which picks a model list, hands it to both grids and calls
 * _updateListIfRequired. That method chains the ranking requests, keeping their subscription in
 * _gatheringList and any error in _gatheringException; those two values switch the loading marks
 * and retry buttons. SetExpanded slides the two layouts sideways to switch between them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MVP;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Galnetix
{
	/// <summary>
	/// Both grid controllers must sit on this GameObject, and _onListFocusChanged gives them the
	/// same list.
	/// </summary>
	[RequireComponent(typeof(RankThumbGridController))]
	[RequireComponent(typeof(RankGridController))]
	public class RankPresenter: 
		UIPresenter<LobbyScene>,
		ILayoutSiblingDeployHandler
	{
		[I18NFixture("RANK:LADDER_RANKING")]
		[TransformPath(new[]
		{
			"Layout/Expanded/Header/RankingOrderGroup/OrderByPoint/EnabledLabel",
			"Layout/Expanded/Header/RankingOrderGroup/OrderByPoint/DisabledLabel"
		})]
		public TextMeshProUGUI[] ladderPointRankLabel;

		[I18NFixture("RANK:LOOKUP_ENTIRE_USERS")]
		[TransformPath(new[]
		{
			"Layout/Expanded/Header/LookupGroup/LookupAll/On/Label",
			"Layout/Expanded/Header/LookupGroup/LookupAll/Off/Label"
		})]
		public TextMeshProUGUI[] entierLookupToggleLabels;

		[I18NFixture("RANK:LOOKUP_FRIENDS")]
		[TransformPath(new[]
		{
			"Layout/Expanded/Header/LookupGroup/LookupFriend/On/Label",
			"Layout/Expanded/Header/LookupGroup/LookupFriend/Off/Label"
		})]
		public TextMeshProUGUI[] friendsLookupToggleLabels;

		[TransformPath(new[]{"Layout/Folded/Header/LadderRankToggle"})]
		[I18NFixture("RANK:TOP_RANKS")]
		public TextMeshProUGUI foldTitle;

		[TransformPath(new[]{"Layout/Folded/Button"})]
		[PlayAudioOnClick("ef_001")]
		public Button expandButton;

		[TransformPath(new[]{"Layout/Expanded"})]
		public RectTransform expandedLayout;

		[TransformPath(new[]{"Layout/Folded"})]
		public RectTransform foldedLayout;

		[TransformPath(new[]{"Layout/Expanded/Button"})]
		[PlayAudioOnClick("ef_002")]
		public Button foldButton;

		[TransformPath(new []{"."})]
		public RankThumbGridController thumbGridController;

		[TransformPath(new []{"."})]
		public RankGridController expandGridController;

		[TransformPath("Layout/Expanded/Header/RankingOrderGroup")]
		public UIToggleGroup rankingOrderToggleGroup;

		[TransformPath("Layout/Expanded/Header/RankingOrderGroup/OrderByPoint")]
		[PlayAudioOnClick("ef_001")]
		public UIToggle rankingOrderByPointToggle;
		[PlayAudioOnClick("ef_001")]
		[TransformPath("Layout/Expanded/Header/RankingOrderGroup/OrderByKill")]
		public UIToggle rankingOrderByKillToggle;
		[TransformPath("Layout/Expanded/Header/RankingOrderGroup/OrderByLevel")]
		[PlayAudioOnClick("ef_001")]
		public UIToggle rankingOrderByLevelToggle;

		[TransformPath("Layout/Expanded/Header/LookupGroup")]
		public UIToggleGroup lookupToggleGroup;
		[PlayAudioOnClick("ef_001")]
		[TransformPath("Layout/Expanded/Header/LookupGroup/LookupAll")]
		public UIToggle rankingLookupAllToggle;
		[PlayAudioOnClick("ef_001")]
		[TransformPath("Layout/Expanded/Header/LookupGroup/LookupFriend")]
		public UIToggle rankingLookupFriendToggle;

		[PlayAudioOnClick("ef_001")]
		[TransformPath("Layout/Folded/RetryButton",
					   "Layout/Expanded/RetryButton")]
		public Button[] reloadButtons;

		[TransformPath("Layout/Folded/Loading",
					   "Layout/Expanded/Loading")]
		public GameObject[] loadingMarks;

		[TransformPath("Layout/Expanded/MyRankEntityPresenter/Mask/Image")]
		public Image myProfileImage;
		[TransformPath("Layout/Expanded/MyRankEntityPresenter/Mask/Image")]
		public Button myProfileIconButton;
		[TransformPath("Layout/Expanded/MyRankEntityPresenter/LeaguePointText")]
		public TextMeshProUGUI myLadderPoint;
		[TransformPath("Layout/Expanded/MyRankEntityPresenter/GameNickname")]
		public Text myGameNickname;
		[TransformPath("Layout/Expanded/MyRankEntityPresenter/PlatformNickname")]
		public Text myPlatformNickname;
		[TransformPath("Layout/Expanded/MyRankEntityPresenter/PlatformIcon")]
		public Image myPlatformIcon;
		[AssetPath("Assets/BnbUI/Common/Raw/UICommon/qq.png")]
		public Sprite qqIconFixture;
		[AssetPath("Assets/BnbUI/Common/Raw/UICommon/wechat.png")]
		public Sprite wxIconFixture;
		[AssetPath("Assets/BnbUI/Common/Raw/UICommon/user_prpfile_no.png")]
		public Sprite defaultIconFixture;
        
        [TransformPath("Layout/Expanded/MyRankEntityPresenter/Ranking/RankingNumber1")]
		public GameObject firstRankGameObject;
		[TransformPath("Layout/Expanded/MyRankEntityPresenter/Ranking/RankingNumber2")]
		public GameObject secondRankGameObject;
		[TransformPath("Layout/Expanded/MyRankEntityPresenter/Ranking/RankingNumber3")]
		public GameObject thirdRankGameObject;
		[TransformPath("Layout/Expanded/MyRankEntityPresenter/Ranking/RankingNumber0")]
		public TextMeshProUGUI numberedRankText;

		/// <summary>
		/// Request timestamps in realtimeSinceStartup seconds, keyed by a list hash. An entry
		/// younger than three minutes suppresses a new fetch; it is removed on failure and cleared
		/// on each login.
		/// </summary>
		private Dictionary<int, float> _listUpdatedTimes = new Dictionary<int, float>();
		/// <summary>
		/// Subscription of the fetch in progress, null when idle, so its null state shows or hides
		/// the loading marks. A new login disposes it.
		/// </summary>
		private ReactiveProperty<IDisposable> _gatheringList = new ReactiveProperty<IDisposable>();
		private ReactiveProperty<Exception> _gatheringException = new ReactiveProperty<Exception>();
		/// <summary>
		/// Count-change subscription for the list the grids currently show; it is replaced on every
		/// focus change.
		/// </summary>
		private IDisposable _subscribingList;

		private bool _isExpanding = false;

		public class LookupOrderBy
		{
			public UIToggle orderBy;
			public UIToggle lookup;
		}

		public override string PauserHandle
		{
			get
			{
				return "COMMON";
			}
		}

		/// <summary>
		/// The instant fold never yields, so the panel is already folded when deployment continues.
		/// </summary>
		public override IEnumerator OnLayoutBeforeDeploy()
		{
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());
			MainThreadDispatcher.StartCoroutine(SetExpanded(false, true));
			yield break;
		}

		public void OnLayoutClose()
		{
			// The pooled entity presenters of both grids are truncated one frame later rather than
			// inside the close call.
			Observable.NextFrame()
				.Subscribe(_=>
				           {
					           PresenterManager.Instance.TruncateSpecifiedType(typeof(RankThumbEntityPresenter));
					           PresenterManager.Instance.TruncateSpecifiedType(typeof(RankEntityPresenter));
				           });
		}

		/// <summary>
		/// Leftward offsets that park a layout out of view: the expanded layout sits at x = -650
		/// while folded, and the folded layout at x = -300 while expanded.
		/// </summary>
		public const float EXPANDED_LAYOUT_FOLD_SHIFT = 650;
		public const float FOLDED_LAYOUT_FOLD_SHIFT = 300;

		private IEnumerator _onClickButton(string profile_id)
		{
			Debug.Log(string.Format("Trying to obtaining information of user : {0}", profile_id));
			if (!MsdkManager.Instance.IsLogin)
			{
				yield break;
			}

			yield return UI.GetAsync<NeighbourProfilePresenter>(
				UIManager.UILayer.MODAL_WINDOW,
				null,
				null,
				new NeighbourProfilePresenterArgs(profile_id)).StartAsCoroutine();
			yield break;
		}

		/// <summary>
		/// Ranks 1 to 3 show their own objects and hide the number. A rank of 4 or more writes the
		/// number, so 12 shows "12". Zero or a negative value shows "-".
		/// </summary>
		private void _setMyRank(int rank)
		{
			firstRankGameObject.SetActive(rank == 1);
			secondRankGameObject.SetActive(rank == 2);
			thirdRankGameObject.SetActive(rank == 3);
			numberedRankText.gameObject.SetActive(rank >= 4 || rank <= 0);

			if (rank >= 4)
			{
				numberedRankText.text = rank.ToString();
			}
			else if (rank <= 0)
			{
				numberedRankText.text = "-";
			}
		}

		private void _onLoggedIn()
		{
			// Stays null unless a platform login state matched and the current user info is
			// present. It is the picture reference passed to WWWImageManager below.
			string icon = null;
			if (MsdkManager.Instance.LoginState.Value == MsdkManager.LoginStateType.QQ_LOGGED_IN ||
				MsdkManager.Instance.LoginState.Value == MsdkManager.LoginStateType.QQ_HALL_LOGGED_IN)
			{
				myPlatformIcon.gameObject.SetActive(true);
                myPlatformNickname.gameObject.SetActive(true);
                myPlatformIcon.sprite = qqIconFixture;
                
				if (MsdkManager.Instance.CurrentMyInfo.Value != null)
				{
				    icon = MsdkManager.Instance.CurrentMyInfo.Value.pictureLarge;
				}
			}
			else if(MsdkManager.Instance.LoginState.Value == MsdkManager.LoginStateType.WX_LOGGED_IN)
			{
				myPlatformIcon.gameObject.SetActive(true);
                myPlatformNickname.gameObject.SetActive(true);
                myPlatformIcon.sprite = wxIconFixture;
                
				if (MsdkManager.Instance.CurrentMyInfo.Value != null)
				{
				    icon = MsdkManager.Instance.CurrentMyInfo.Value.pictureLarge;
				}
			}
			else
			{
				// Any other login state hides the platform icon and nickname.
				myPlatformIcon.gameObject.SetActive(false);
                myPlatformNickname.gameObject.SetActive(false);
			}

			if (MsdkManager.Instance.IsLogin)
			{
				if (MsdkManager.Instance.CurrentMyInfo.Value != null)
				{
					myPlatformNickname.text = MsdkManager.Instance.CurrentMyInfo.Value.nickName;
				}
				else
				{
					myPlatformNickname.text = string.Empty;
				}
			}

			// "N0" adds group separators and drops decimals, e.g. 12345 becomes "12,345" under an
			// English culture.
			myLadderPoint.text = Models.UserStatusRecord.ladder_score.Value.ToString("N0");
			myGameNickname.text = Models.UserStatusRecord.nick_name;
			// The default sprite shows until the download callback replaces it, and a null result
			// falls back to it again. The download ends with the layout.
			myProfileImage.sprite = defaultIconFixture;
			WWWImageManager.Instance.Get(icon, (sprite) =>
			                                   {
				                                   myProfileImage.sprite = sprite ?? defaultIconFixture;
			                                   }, (ex) =>
			                                   {
				                                   Debug.LogError(ex);
				                                   Debug.LogException(ex);
			                                   }).DisposeLayoutWith(this);
		}

		/// <summary>
		/// Loading marks and retry buttons are hidden before the base open runs. The toggle
		/// defaults are set before the list subscription, so its first pick is friends lookup with
		/// point ordering.
		/// </summary>
		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			Parent.AddSwitchButton<UserProfilePresenter>(myProfileIconButton, this,
			                                             UIManager.UILayer.MODAL_WINDOW,
			                                             null, null);
			Models.IsLogin
				.Where(isLogin => isLogin)
				.Subscribe(_ =>
				           {
					           _onLoggedIn();
				           })
				.DisposeLayoutWith(this);

			SetLoadingMark(false);
			SetReloadButtonVisible(false);

			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

			this.AddOnClickCoroutine(expandButton, () => SetExpanded(true, false))
				.DisposeLayoutWith(this);
			this.AddOnClickCoroutine(foldButton, () => SetExpanded(false, false))
				.DisposeLayoutWith(this);

			// ReactiveProperty emits its current value on subscribe, so the marks and retry
			// buttons match the fetch state immediately.
			_gatheringList
				.Select(dp => dp != null)
				.Subscribe(isVisible => SetLoadingMark(isVisible))
				.DisposeLayoutWith(this);
			_gatheringException
				.Select(ex => ex != null)
				.Subscribe(isVisible => SetReloadButtonVisible(isVisible))
				.DisposeLayoutWith(this);

			// A retry passes the same expiry check. A failed fetch has already dropped its
			// timestamp, so a retry after a failure fetches at once.
			foreach (Button reloadButton in reloadButtons)
			{
				reloadButton.OnClickAsObservable()
					.Subscribe(_ =>
					{
						_updateListIfRequired();
					})
					.DisposeLayoutWith(this);
			}

			rankingLookupFriendToggle.isOn = true;
			rankingOrderByPointToggle.isOn = true;

			// Each login disposes any running fetch and clears the timestamps, so the new session
			// fetches without waiting for the expiry. DistinctUntilChanged drops repeats of the
			// same focused toggle. StartWith supplies a first pair, because CombineLatest emits
			// nothing until both groups have reported.
			Singleton<ModelManager>.Instance.IsLogin
				.Where(isLogin => isLogin)
				.Do(_ =>
				    {
					    if (_gatheringList.Value != null)
					    {
						    _gatheringList.Value.Dispose();
						    _gatheringList.Value = null;
					    }
					    _listUpdatedTimes.Clear();
				    })
				.SelectMany(_ => rankingOrderToggleGroup.ObserveToggleChanged()
				   .DistinctUntilChanged()
				   .CombineLatest(lookupToggleGroup.ObserveToggleChanged().DistinctUntilChanged(),
				        (orderBy, lookup) => new LookupOrderBy
				        {
					        orderBy = orderBy,
					        lookup = lookup
				        })
				   .StartWith(new LookupOrderBy
				   {
					   orderBy = lookupToggleGroup.Focus,
					   lookup = lookupToggleGroup.Focus
				   }))
				.Subscribe(combined => _onListFocusChanged(combined.orderBy, combined.lookup))
				.DisposeLayoutWith(this);
		}

		/// <summary>
		/// Lookup-all uses the entire ladder list and the global rank. Otherwise the friend list
		/// and the friend rank are used.
		/// </summary>
		private void _onListFocusChanged(UIToggle orderBy, UIToggle lookup)
		{
			ReactiveCollection<ixtaro.SCMatchRanking.Entry> list = null;

			if (lookup == rankingLookupAllToggle)
			{
				list = Models.EntireLadderRankingListRecord;
				_setMyRank(Models.PVPMyGlobalMatchRank.Value);
			}
			else
			{
				_setMyRank(Models.PVPMyRankBetweenFriends.Value);
				if (orderBy ==  rankingOrderByPointToggle)
				{
					list = Models.PlatformFriendsLadderPointRankListRecord;
				}
				else
				{
					list = Models.PlatformFriendsLadderPointRankListRecord;
				}
			}
			thumbGridController.List = expandGridController.List = list;

			// The old count subscription is unregistered from the layout's disposal before it is
			// disposed.
			if (_subscribingList != null)
			{
				_subscribingList.CancelDisposeLayoutWith(this);
				_subscribingList.Dispose();
			}
			_updateListIfRequired();
			thumbGridController.MarkAsRefresh();
			expandGridController.MarkAsRefresh();
			// Both grids refresh again whenever the list's count changes, which covers entries
			// arriving after the fetch started.
			_subscribingList = list.ObserveCountChanged()
				.Subscribe(_ =>
				{
					thumbGridController.MarkAsRefresh();
					expandGridController.MarkAsRefresh();
				})
				.DisposeLayoutWith(this);
		}

		/// <summary>
		/// listHash is fixed at 0, so one timestamp covers every list. After a fetch at 100 s,
		/// later calls skip until 100 + 180 &lt; now, so the first call after 280 s fetches again.
		/// </summary>
		private void _updateListIfRequired()
		{
			var listHash = 0;
			float updatedAt = 0.0f;
			
			const float allowListExpiration = 3 * 60.0f;

			_gatheringException.Value = null;
			if (!_listUpdatedTimes.TryGetValue(listHash, out updatedAt) ||
				updatedAt + allowListExpiration < Time.realtimeSinceStartup)
			{
				// The timestamp is written before the requests go out, so toggle changes during a
				// fetch do not start a second one.
				_listUpdatedTimes[listHash] = Time.realtimeSinceStartup;
				var msgFactory = new CSMatchRankingFactory();
				var reqGlobal = msgFactory.Create(ixtaro.RankingType.RT_GLOBAL, false, 0, 99);
				var reqSelf = msgFactory.Create(ixtaro.RankingType.RT_SELF, false, 0, 1);
				var reqFriend = msgFactory.Create(ixtaro.RankingType.RT_FRIENDS, true, 0, 99);
				// Concat runs the requests one after another, each cut to its first response: self
				// rank, then the global list, then the friends list. When IsLoginWithWX is true,
				// the friends request becomes a single null element.
				_gatheringList.Value = 
					Observable.Concat(
					Observable.Create<ixtaro.SCMatchRanking>(ob => NetworkManager.Instance.MatchMyGlobalRank(reqSelf, ob.OnNext, ob.OnError)).First(),
					Observable.Create<ixtaro.SCMatchRanking>(ob => NetworkManager.Instance.MatchGlobalRankList(reqGlobal, ob.OnNext, ob.OnError)).First(),
					MsdkManager.Instance.IsLoginWithWX ? 
		               	Observable.Return<ixtaro.SCMatchRanking>(null) :
		               	Observable.Create<ixtaro.SCMatchRanking>(ob => NetworkManager.Instance.MatchFriendRankList(reqFriend, ob.OnNext, ob.OnError)).First())
		               .Subscribe(_ =>
		           		{
			               // This runs once per response, so the first (self-rank) response
			               // already clears _gatheringList and hides the loading marks. Every
			               // response re-applies my rank for the focused lookup.
			               _gatheringList.Value = null;
			               if (lookupToggleGroup.Focus == rankingLookupAllToggle)
			               {
				               _setMyRank(Models.PVPMyGlobalMatchRank.Value);
			               }
			               else if (lookupToggleGroup.Focus != rankingLookupAllToggle)
			               {
				               _setMyRank(Models.PVPMyRankBetweenFriends.Value);
			               }
		               },
		               (ex) =>
		               {
			               // On error the loading stops, the retry buttons show, and the timestamp
			               // is dropped so the next attempt is not held back by the expiry.
			               Debug.LogException(ex);
			               _gatheringList.Value = null;
			               _gatheringException.Value = ex;
			               _listUpdatedTimes.Remove(listHash);
		               })
		               .DisposeLayoutWith(this);
			}
		}

		public void SetLoadingMark(bool asShow)
		{
			foreach (var o in loadingMarks)
			{
				o.SetActive(asShow);
			}
		}

		public void SetReloadButtonVisible(bool asShow)
		{
			foreach (var reloadButton in reloadButtons)
			{
				reloadButton.gameObject.SetActive(asShow);
			}
		}

		/// <summary>
		/// Moves this panel to the sibling index that UIManager computes with TencentLoginPresenter
		/// as the role type. Sibling order decides which elements draw on top.
		/// </summary>
		public void OnSiblingDeploy(MonoBehaviour layoutObject)
		{
			var idx = UIManager.Instance.GetSiblingIndexFromRoles(
			            this,
			            null,
			            new Type[]{typeof(TencentLoginPresenter)});
			transform.SetSiblingIndex(idx);
		}

		/// <summary>
		/// Instant mode sets positions and active states directly. Animated mode activates both
		/// layouts so both stay visible during the 0.25 s cubic slide; the layout moving out is
		/// deactivated in its onComplete, which also sets isCompleete. The coroutine yields one
		/// frame at a time until that flag is set. Folding, for example, moves the expanded layout
		/// to x = -650 and the folded one to 0.
		/// </summary>
		public IEnumerator SetExpanded(bool isExpand, bool isInstant = false)
		{
			bool isCompleete = false;
			if (isInstant)
			{
				if (isExpand)
				{
					expandedLayout.gameObject.SetActive(true);
					foldedLayout.gameObject.SetActive(false);
					expandedLayout.anchoredPosition = Vector2.zero;
					foldedLayout.anchoredPosition = Vector2.left * FOLDED_LAYOUT_FOLD_SHIFT;
				}
				else
				{
					expandedLayout.gameObject.SetActive(false);
					foldedLayout.gameObject.SetActive(true);
					expandedLayout.anchoredPosition = Vector2.left * EXPANDED_LAYOUT_FOLD_SHIFT;
					foldedLayout.anchoredPosition = Vector2.zero;
				}
				isCompleete = true;
			}
			else
			{
				if (isExpand)
				{
					expandedLayout.gameObject.SetActive(true);
					foldedLayout.gameObject.SetActive(true);
					Go.to(expandedLayout, 0.25f, new GoTweenConfig()
				    	.vector2Prop("anchoredPosition", Vector2.zero)
				    	.setEaseType(GoEaseType.CubicInOut));
					Go.to(foldedLayout, 0.25f, new GoTweenConfig()
				    	.vector2Prop("anchoredPosition", Vector2.left * FOLDED_LAYOUT_FOLD_SHIFT)
				    	.setEaseType(GoEaseType.CubicInOut)
				    	.onComplete(_ =>{
							foldedLayout.gameObject.SetActive(false);
							isCompleete = true;
				    	}));
				}
				else
				{
					expandedLayout.gameObject.SetActive(true);
					foldedLayout.gameObject.SetActive(true);
					Go.to(expandedLayout, 0.25f, new GoTweenConfig()
				    	.vector2Prop("anchoredPosition", Vector2.left * EXPANDED_LAYOUT_FOLD_SHIFT)
				    	.setEaseType(GoEaseType.CubicInOut)
				    	.onComplete(_ =>{
							expandedLayout.gameObject.SetActive(false);
							isCompleete = true;
				    	}));
					Go.to(foldedLayout, 0.25f, new GoTweenConfig()
				    	.vector2Prop("anchoredPosition", Vector2.zero)
				    	.setEaseType(GoEaseType.CubicInOut));
				}
			}
			while (!isCompleete)
			{
				yield return null;
			}
		}
	}
}
