/*
 * Runs the lobby header bar. It picks which header parts are shown and in what order, binds
 * currency, level and experience displays to the user status records, and wires the shop, option,
 * profile, mailbox and back buttons. Awake builds the map of parts, and UpdateLayout then shows
 * and orders them. OnLayoutBeforeDeploy wires the buttons and subscriptions, and
 * OnLayoutBeforeOpen binds the currency texts and places the header among its siblings. Every
 * subscription is tied to the layout through DisposeLayoutWith. The back button calls only the
 * most recently registered close handler.
 */
using MVP;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0108

namespace Galnetix
{
	[RequireComponent(typeof(PlayerClassIconResourceHolder))]
	public class HeaderPresenter : UIPresenter<LobbyScene>, ILayoutSiblingDeployHandler
	{
		/// <summary>
		/// UNDEFINED and LADDERCOIN have no entry in the parts map, so UpdateLayout neither shows
		/// nor moves anything for them.
		/// </summary>
		public enum HeaderPartsType { UNDEFINED, BACK_BUTTON, TITLE, SPACING1, SPACING2, MY_PROFILE, LUCCI, CASH, FRIENDSHIP, CLOVER, LADDERCOIN, OPTIONS, POSTBOX, EXPEND_DROPDOWN }

		[TransformPath("HorizontalGroup/ExpandGroup")]
		public Animator expandGroupAnimator;
		[TransformPath("HorizontalGroup/ExpandGroup")]
		public GameObject expandGroupLayout;
		[TransformPath("HorizontalGroup/ExpandGroup/Button")]
		[PlayAudioOnClick("ef_001")]
		public Button expandGroupButton;

		[TransformPath("HorizontalGroup/ExpandGroup/Mask/Background/Coupon")]
		public Button couponButton;

		[TransformPath("HorizontalGroup/Backward")]
		public GameObject backButtonLayout;
		[TransformPath("HorizontalGroup/Backward/Layout/Button")]
		[PlayAudioOnClick("ef_002")]
		public Button backButton;

		[TransformPath("HorizontalGroup/Title")]
		public GameObject titleLayout;

		[TransformPath("HorizontalGroup/Spacing1")]
		public GameObject spacingLayout1;
		[TransformPath("HorizontalGroup/Spacing1")]
		public LayoutElement spacingLayout1Layout;

		[TransformPath("HorizontalGroup/Spacing2")]
		public GameObject spacingLayout2;
		[TransformPath("HorizontalGroup/Spacing2")]
		public LayoutElement spacingLayout2Layout;

		[TransformPath("HorizontalGroup/Mailbox")]
		public GameObject mailboxLayout;
		[TransformPath("HorizontalGroup/Mailbox/Button")]
		[PlayAudioOnClick("ef_001")]
		public Button mailboxButton;
		[TransformPath("HorizontalGroup/Mailbox/Button/Nomal/Navigation/Text")]
		public Text mailboxCountText;
		[TransformPath("HorizontalGroup/Mailbox/Button/Nomal/New")]
		public GameObject mailboxNewNavigationMark;

		[TransformPath("HorizontalGroup/Title")]
		public LayoutElement titleLayoutElement;
		[TransformPath("HorizontalGroup/Title/Layout/label")]
		public TextMeshProUGUI titleLabel;

		[TransformPath("HorizontalGroup/ExpandGroup/Mask/Background/Event")]
		public Button expandEventButton;

		[TransformPath("HorizontalGroup/ExpandGroup/Mask/Background/Options")]
		public Button expandOptionsButton;
		[TransformPath("HorizontalGroup/Options")]
		public GameObject optionsLayout;
		[PlayAudioOnClick("ef_001")]
		[TransformPath("HorizontalGroup/Options/Button")]
		public Button optionsButton;

		[TransformPath("HorizontalGroup/MyProfile")]
		public GameObject profileLayout;
		[PlayAudioOnClick("ef_001")]
		[TransformPath("HorizontalGroup/MyProfile")]
		public Button profileLayoutButton;

		[TransformPath("HorizontalGroup/Lucci")]
		public GameObject lucciLayout;
		[TransformPath("HorizontalGroup/Lucci/Layout/Value")]
		public TextMeshProUGUI lucciAmountText;
		[PlayAudioOnClick("ef_001")]
		[TransformPath("HorizontalGroup/Lucci/Layout/Button")]
		public Button lucciShopButton;

		[TransformPath("HorizontalGroup/Cash")]
		public GameObject cashLayout;
		[TransformPath("HorizontalGroup/Cash/Layout/Value")]
		public TextMeshProUGUI cashAmountText;
		[PlayAudioOnClick("ef_001")]
		[TransformPath("HorizontalGroup/Cash/Layout/Button")]
		public Button cashShopButton;

		[TransformPath("HorizontalGroup/Clover")]
		public GameObject cloverLayout;
		[TransformPath("HorizontalGroup/Clover/Layout/Value")]
		public TextMeshProUGUI cloverAmountText;
		[TransformPath("HorizontalGroup/Clover/Layout/Button")]
		[PlayAudioOnClick("ef_001")]
		public Button cloverShopButton;

		[TransformPath("HorizontalGroup/FriendshipCoin")]
		public GameObject friendshipCoinLayout;
		[TransformPath("HorizontalGroup/FriendshipCoin/Layout/Value")]
		public TextMeshProUGUI friendshipCoinAmountText;
		[TransformPath("HorizontalGroup/FriendshipCoin/Layout/Button")]
		[PlayAudioOnClick("ef_001")]
		public Button friendshipShopButton;

		[TransformPath("HorizontalGroup/MyProfile/Layout/LevelLabel")]
		public TextMeshProUGUI playerLevelText;
		[TransformPath("HorizontalGroup/MyProfile/Layout/Slider/Percentile")]
		public TextMeshProUGUI playerExpPercentileText;
		[TransformPath("HorizontalGroup/MyProfile/Layout/Slider")]
		public Slider playerExpPercentileSlider;
		[TransformPath("HorizontalGroup/MyProfile/Layout/VIPLevel")]
		public TextMeshProUGUI vipLevelText;
		[TransformPath(
			"HorizontalGroup/MyProfile/Layout/UserName",
			"HorizontalGroup/MyProfile/Layout/UserName/UserName")]
		public Text[] userNameTexts;
		[TransformPath("HorizontalGroup/MyProfile/Layout/Frame/Mask/Photo")]
		public Image userProfileImage;

		[TransformPath("HorizontalGroup/ExpandGroup/Mask/Background/Coupon/Label"), I18NFixture("COUPON")]
		public TextMeshProUGUI couponLabel;
		[TransformPath("HorizontalGroup/ExpandGroup/Mask/Background/Event/Label"), I18NFixture("EVENT")]
		public TextMeshProUGUI eventLabel;
		[TransformPath("HorizontalGroup/ExpandGroup/Mask/Background/Options/Label"), I18NFixture("OPTIONS")]
		public TextMeshProUGUI optionLabel;

		[TransformPath("HorizontalGroup/MyProfile/Layout/ClassMedal")]
		public Image playerClassMedalImage;
		public Sprite defaultIconFixture;
		[TransformPath(".")]
		public PlayerClassIconResourceHolder classMedalSprites;

		/// <summary>
		/// Starts true. Each value is pushed to the expand animator's "Show" bool, and
		/// expandGroupButton flips it.
		/// </summary>
		[Tooltip("Setup expand box has expended")]
		public BoolReactiveProperty isExpandBoxExpended = new BoolReactiveProperty(true);

		/// <summary>
		/// Static, so every header instance shares one map and each Awake replaces it with its own
		/// parts.
		/// </summary>
		private static Dictionary<HeaderPartsType, GameObject> _partsMap;

		/// <summary>
		/// Replaced in OnLayoutBeforeOpen with the layer UIManager reports, and stays GROUND when
		/// no layer is found.
		/// </summary>
		private UIManager.UILayer _currentLayer = UIManager.UILayer.GROUND;

		/// <summary>
		/// Reapplied to the title's minimum width on every UpdateLayout call.
		/// </summary>
		private int DEFAULT_HEADER_WIDTH = 250;

		/// <summary>
		/// Used as a stack of back handlers. The back button invokes only the last entry, and
		/// disposing a listener's handle uncovers the one registered before it.
		/// </summary>
		private List<Action> _onClickClose = new List<Action>();

		/// <summary>
		/// While true, clover updates are held by PausableBuffered rather than shown.
		/// OnLayoutBeforeDeploy sets it to true, and Update sets it from the A and B keys.
		/// </summary>
		public BoolReactiveProperty _pauseCurrencyDirection = new BoolReactiveProperty();

		private void Awake()
		{
            // Must run before UpdateLayout, which iterates this map.
            _partsMap = new Dictionary<HeaderPartsType, GameObject>{
                { HeaderPartsType.BACK_BUTTON, backButtonLayout},
                { HeaderPartsType.MY_PROFILE, profileLayout},
                { HeaderPartsType.SPACING1, spacingLayout1},
                { HeaderPartsType.SPACING2, spacingLayout2},
                { HeaderPartsType.TITLE, titleLayout},
                { HeaderPartsType.LUCCI, lucciLayout},
                { HeaderPartsType.CASH, cashLayout},
                { HeaderPartsType.CLOVER, cloverLayout},
                { HeaderPartsType.FRIENDSHIP, friendshipCoinLayout},
                { HeaderPartsType.POSTBOX, mailboxLayout},
                { HeaderPartsType.OPTIONS, optionsLayout},
                { HeaderPartsType.EXPEND_DROPDOWN, expandGroupLayout}
            };
		}

		public void UpdateLayout(params HeaderPartsType[] types)
		{
			// A set makes the lookup below fast, and duplicate entries collapse into one.
			var set = types.ToHashSet();

			foreach(var gameObj_pair in _partsMap) {
				// Every mapped part not listed is deactivated, so a call with no arguments hides
				// the whole header.
				gameObj_pair.Value.SetActive(set.Contains(gameObj_pair.Key));
			}

			// The sibling index is the position in the array, and unmapped entries still use up a
			// slot. For [TITLE, LADDERCOIN, CASH], TITLE goes to index 0 and CASH to index 2.
			for (int i = 0, n = types.Length; i < n; i++) {
				if (_partsMap.ContainsKey(types[i]))
					_partsMap[types[i]].transform.SetSiblingIndex(i);
			}

			_currentConfigures = types;

			// Resets any earlier SetTitleWidth call, so custom widths must be set after
			// UpdateLayout.
			SetTitleWidth(DEFAULT_HEADER_WIDTH);
		}

		private HeaderPartsType[] _currentConfigures;
		/// <summary>
		/// Returns the exact array passed last to UpdateLayout, or null before the first call.
		/// </summary>
		public HeaderPartsType[] GetCurrentConfigure()
			=> _currentConfigures;

		/// <summary>
		/// While the coroutine runs, the binder's IsHoldingControl flag stays set, and it is
		/// cleared when the coroutine's observable emits. Clicks that arrive while the flag is set
		/// are ignored.
		/// </summary>
		public IDisposable AddBackButtonCoroutineEventListener(MonoPresenter binder, IEnumerator onClick)
		{
			Action onClickBinded = () => {
			    var holder = binder.IsHoldingControl;
			    if (holder.Value)
				    return;

			    holder.Value = true;
			    onClick.ToObservable().Subscribe(_ => holder.Value = false);
			};

			// Appended last, so it becomes the handler the back button calls next.
			_onClickClose.Add(onClickBinded);

			return Disposable.Create(() => {
				_onClickClose.Remove(onClickBinded);
			});
		}

		/// <summary>
		/// Skips the click while the binder holds control, but unlike the coroutine variant it
		/// never takes the hold itself.
		/// </summary>
		public IDisposable AddBackButtonEventListener(MonoPresenter binder, Action onClick)
		{
			Action onClickBinded = () => {
				if (binder.IsHoldingControl.Value)
					return;

				onClick.Invoke();
			};

			_onClickClose.Add(onClickBinded);

			return Disposable.Create(() => {
				_onClickClose.Remove(onClickBinded);
			});
		}

		/// <summary>
		/// Sets only the minimum width, so the layout group can still make the title wider.
		/// </summary>
		public void SetTitleWidth(int width)
		{
			titleLayoutElement.minWidth = width;
		}

		public void SetSpace1Width(int width)
		{
			spacingLayout1Layout.minWidth = width;
		}

		public void SetSpace2Width(int width)
		{
			spacingLayout2Layout.minWidth = width;
		}

		public override IEnumerator OnLayoutBeforeDeploy()
		{
			// The base deploy runs first, before any buttons or subscriptions are wired here.
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());
			
			_pauseCurrencyDirection.Value = true;

			// The coupon and event buttons only show a localized message and open no screen.
			this.AddMessageButton(couponButton, I18N.Get("UNDER_PREPARING"));
			this.AddMessageButton(expandEventButton, I18N.Get("UNDER_PREPARING"));

			// The options entry in the expand group and the standalone options button open the
			// same modal popup.
			Parent.AddSwitchButton<OptionPopUpPresenter>(expandOptionsButton, this, UIManager.UILayer.MODAL_WINDOW);
			Parent.AddSwitchButton<OptionPopUpPresenter>(optionsButton, this, UIManager.UILayer.MODAL_WINDOW);
			Parent.AddSwitchButton<UserProfilePresenter>(profileLayoutButton, this, UIManager.UILayer.MODAL_WINDOW);

			// The mailbox coroutine subscription is disposed with this layout like the others.
			this.AddOnClickCoroutine(mailboxButton, _onClickMailbox)
				.DisposeLayoutWith(this);

			this.AddShopPopupButton(lucciShopButton, ShopPresenter.ShopViewType.LUCCI_SHOP);
			this.AddShopPopupButton(cloverShopButton, ShopPresenter.ShopViewType.CLOVER_SHOP);

			// The new-mail mark shows whenever the mail count is above zero and hides when it is
			// zero or less.
			Singleton<ModelManager>.Instance.MailCountRecord
				.Select(count => count > 0)
				.Subscribe(isNewMarkRequired => mailboxNewNavigationMark.SetActive(isNewMarkRequired))
				.DisposeLayoutWith(this);

			backButton
				.OnClickAsObservable()
				.Subscribe(_ => {
					// Does nothing when no handler is registered.
					if (_onClickClose.Count > 0) {
						Action topMostLifoCloseEvent = _onClickClose[_onClickClose.Count - 1];
						topMostLifoCloseEvent?.Invoke();
					}
				})
				.DisposeLayoutWith(this);


			isExpandBoxExpended
				.Subscribe(isExpanded => {
					expandGroupAnimator.SetBool("Show", isExpanded);
				}).DisposeLayoutWith(this);

			expandGroupButton
				.OnClickAsObservable()
				.Subscribe(_ => {
					isExpandBoxExpended.Value = !isExpandBoxExpended.Value;
				}).DisposeLayoutWith(this);

			// Converts total exp into progress within the current level. With maxexp 300, needexp
			// 100 and exp 250, the level starts at 200, so partialExp is 50 and the bar shows
			// "50/100" at 0.5. The class medal sprite is looked up from the same level row.
			Models.UserStatusRecord.exp
				.Subscribe(exp => {
					var playerLevelMaster = PlayerLevelMasterController.LookupByExp(Models.PlayerLevelsMaster, (int)exp);
					long partialExp = exp - (playerLevelMaster.maxexp - playerLevelMaster.needexp);
					_onPlayerExpChanged((int)partialExp, playerLevelMaster.needexp);
					playerClassMedalImage.sprite = classMedalSprites.Get(playerLevelMaster.class_id);
				})
				.DisposeLayoutWith(this);

			LoadUserDefaultImage();
		}

		private void _onPlayerExpChanged(int partial_exp, int required_exp)
		{
			// A zero requirement becomes 1 to avoid dividing by zero. Clamp01 keeps the slider
			// between 0 and 1 even if partial exp is out of range.
			required_exp = required_exp == 0 ? 1 : required_exp;
			playerExpPercentileText.text = string.Format("{0}/{1}", partial_exp, required_exp);
			playerExpPercentileSlider.value = Mathf.Clamp01((float)partial_exp / required_exp);
		}

		/// <summary>
		/// Checked every frame. Holding A pauses clover updates, and holding B resumes them so the
		/// buffered values flush.
		/// </summary>
		public void Update()
		{
			if (Input.GetKey(KeyCode.A)) {
				_pauseCurrencyDirection.Value = true;
			}
			if(Input.GetKey(KeyCode.B))
			{
				_pauseCurrencyDirection.Value = false;
			}
		}

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			// Keeps the previous value when the header is not registered on any layer.
			var layer = UIManager.Instance.GetLayer(this);
			if (layer.HasValue)
				_currentLayer = layer.Value;

			// Runs _onLoggedIn on every true value of IsLogin, including one already present when
			// subscribing.
			Singleton<ModelManager>.Instance.IsLogin
				.Where(isLoggedIn => isLoggedIn)
				.Subscribe(_ => _onLoggedIn()).DisposeLayoutWith(this);

			Models.UserStatusRecord.lucci
				.Subscribe(val => lucciAmountText.text = val.ToString()).DisposeLayoutWith(this);

			Models.UserStatusRecord.cash
				.Subscribe(val => cashAmountText.text = val.ToString()).DisposeLayoutWith(this);

			Models.UserStatusRecord.friend_coin
				.Subscribe(val => friendshipCoinAmountText.text = val.ToString()).DisposeLayoutWith(this);

			// Clover changes are buffered while the pause flag is set. The text shows "cur/max"
			// only after both the clover and max_clover streams have produced a value.
			Models.UserStatusRecord.clover
				.PausableBuffered(_pauseCurrencyDirection)
				.CombineLatest(
					Models.UserStatusRecord.max_clover, 
					(cur, max) =>
					{
						return string.Format("{0}/{1}", cur, max);
					}
				)
				.Subscribe(val => cloverAmountText.text = val.ToString()).DisposeLayoutWith(this);

			// Places the header among its siblings before the level binding and the base open run.
			_deployLayoutOnExpected();

			Models.UserStatusRecord.level
				.Subscribe(val => playerLevelText.text = string.Format("Lv.{0}", val.ToString())).DisposeLayoutWith(this);
			// The base open runs last, after all bindings are in place.
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
		}

		/// <summary>
		/// Another presenter deploying may change the sibling order, so the header places itself
		/// again.
		/// </summary>
		public void OnSiblingDeploy(MonoBehaviour presenter)
		{
			_deployLayoutOnExpected();
		}
		
		/// <summary>
		/// Shows a loader while the mail list is fetched and removes it on both success and
		/// failure. Only on success does it hide the lobby, character stand and rank presenters,
		/// open the mailbox on GROUND under the lobby's parent, and release control. On failure it
		/// only logs the exception.
		/// </summary>
		private IEnumerator _onClickMailbox()
		{
			var lobbyPresenter = UI.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND);
			CharacterLoaderPresenter _characterLoader = null;
			Exception takenEx = null;
			var strategy = new MailListStrategy();
			yield return MainThreadDispatcher.StartCoroutine(UI.GetCharacterLoader(loader =>
			{
				_characterLoader = loader;
			}));
			yield return strategy.TryFetch().StartAsCoroutine(
				_ => UI.Remove(_characterLoader, true),
				ex =>
				{
					Debug.LogException(ex);
					Debug.LogError(ex);
					UI.Remove(_characterLoader, true);
					takenEx = ex;
				});

			if (takenEx == null)
			{
				lobbyPresenter.gameObject.SetActive(false);
				var characterStandPresenter = UI.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND);
				if (characterStandPresenter != null)
					characterStandPresenter.gameObject.SetActive(false);
				var rankPresenter = UI.GetFloatingPresenter<RankPresenter>(UIManager.UILayer.MODAL_WINDOW);
				if (rankPresenter != null)
					rankPresenter.gameObject.SetActive(false);
				yield return UIManager.Instance.GetAsync<MailboxPresenter>(UIManager.UILayer.GROUND, lobbyPresenter.Parent).StartAsCoroutine();

				UnholdControl();
			}
		}
		
		private void _deployLayoutOnExpected()
		{
			// The index comes from UIManager's priority roles, so the header sits where the basic
			// prioritized layout types require.
			var index =  UIManager.Instance.GetSiblingIndexFromRoles(
				this, null, PresenterConfigs.BASIC_PRIORITIZED_LAYOUT_TYPES
			);

			transform.SetSiblingIndex(index);
		}

		private void _onLoggedIn()
		{
			// Both name labels, the plain one and the nested one, get the same nickname.
			foreach(Text text in userNameTexts){
				text.text = Models.UserStatusRecord.nick_name;
			}

			if (MsdkManager.Instance.IsLogin)
			{
				var URL = MsdkManager.Instance.CurrentMyInfo.Value.pictureLarge;
				// The default icon is shown at once, while the large picture is still loading.
				userProfileImage.sprite = defaultIconFixture;

				WWWImageManager.Instance.Get(URL, sprite =>
				{
					// A null sprite from the image manager falls back to the default icon.
					userProfileImage.sprite = sprite ?? defaultIconFixture;
				}, ex =>
				{
					Debug.LogError(ex);
					Debug.LogException(ex);
				}).DisposeLayoutWith(this);
			}
			else
			{
				userProfileImage.sprite = defaultIconFixture;
			}
		}

		/// <summary>
		/// Loads the fallback sprite only when none was assigned beforehand. It runs at the end of
		/// deploy, before a login can use it.
		/// </summary>
		private void LoadUserDefaultImage()
		{
			if (defaultIconFixture != null)
				return;

			defaultIconFixture = GalvaTor.Util.m_Instance.Get_Sprite("Icon/user_prpfile_no");
		}

		/// <summary>
		/// Writes the clover text directly, and the next value from the clover subscription
		/// overwrites it.
		/// </summary>
		public void EnterStoryClover(int _nowClover, int _maxClover)
		{
			cloverAmountText.text = string.Format("{0}/{1}", _nowClover, _maxClover);
		}

		/// <summary>
		/// Switches only the cash, lucci and clover shop buttons, and leaves the friendship shop
		/// button unchanged.
		/// </summary>
		public void InteractableButton(bool isInteractable)
		{
			cashShopButton.interactable = isInteractable;
			lucciShopButton.interactable = isInteractable;
			cloverShopButton.interactable = isInteractable;
		}
	}
}
