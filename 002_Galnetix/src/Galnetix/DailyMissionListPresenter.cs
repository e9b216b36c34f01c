/*
 * Drives the daily mission panel by binding reactive model records (candidate list, daily info,
 * active mission) to its widgets, and by turning button clicks into coroutines that confirm with
 * the user and then send a network request. All wiring happens in OnLayoutBeforeOpen; each
 * subscription is tied to the layout with DisposeLayoutWith, so it lives only as long as the
 * layout does. The success callbacks of the give-up, complete and reload requests do nothing here,
 * so display changes are left to the model subscriptions. The refresh countdown timer is the one
 * subscription this class replaces by hand, which is why it is kept in a field.
 */
namespace Galnetix
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using TMPro;
	using MVP;
	using Unity.Linq;
	using UniRx;
	using UniRx.Triggers;
	using ixtaro;
	using LitJson;

	[RequireComponent(typeof(DailyMissionEntityGridController))]
	public class DailyMissionListPresenter : UIPresenter<MissionsPresenter>
	{
		/// <summary>
		/// Used only as the denominator of the completed-count text, e.g. 3 completed shows "3/10";
		/// nothing here stops more completions.
		/// </summary>
		public const int MISSION_DAILY_MAX = 10;

		[TransformPath("ActiveGroup")]
		public GameObject dailyMissionActiveGroup;

		[TransformPath("InactiveGroup")]
		public GameObject dailyMissionInactiveGroup;
		[TransformPath("InactiveGroup/Reload_Button"), PlayAudioOnClick("ef_001")]
		public Button reloadButton;
		[TransformPath("InactiveGroup/RemainderFreeRefreshTime")]
		public TextMeshProUGUI reloadTimeText;

		[TransformPath("DailyLimitCount/DailyLimitCount_Text")]
		public TextMeshProUGUI dailyMissionProgressText;
		// MissionPoint guage stuffs
		[TransformPath("MissionPoint_Group/Gauge")]
		public Slider missionPointGuage;
		[TransformPath("MissionPoint_Group/NumberDisplayBack/MissionPointText")]
		public TextMeshProUGUI missionPointText;

		/// <summary>
		/// Five buttons for the reward levels at 20, 40, 60, 80 and 100 points; array index i
		/// stands for threshold (i*20)+20 and is sent to the server as reward_level i+1.
		/// </summary>
		[TransformPath("MissionPoint_Group/MissionReward20", "MissionPoint_Group/MissionReward40", "MissionPoint_Group/MissionReward60", "MissionPoint_Group/MissionReward80", "MissionPoint_Group/MissionReward100")]
		[PlayAudioOnClick("ef_001")]
		public Button[] missionPointRewardButtons;
		/// <summary>
		/// Same paths as the buttons, so one index selects both a button and its animator in
		/// _activeMissionPointRewardButton.
		/// </summary>
		[TransformPath("MissionPoint_Group/MissionReward20", "MissionPoint_Group/MissionReward40", "MissionPoint_Group/MissionReward60", "MissionPoint_Group/MissionReward80", "MissionPoint_Group/MissionReward100")]
		public Animator[] missionPointRewardButtonAnimators;
		// Active mission selection panel
		[TransformPath("ActiveGroup/MissionlistChoice/Button_Mission_cancel"), PlayAudioOnClick("ef_002")]
		public Button giveupActiveDailyMissionButton;
		[TransformPath("ActiveGroup/MissionlistChoice/Button_Reward"), PlayAudioOnClick("ef_001")]
		public Button receiveActiveDailyMissionRewardButton;
		/// <summary>
		/// Each container holds one child per reward kind, named by reward id;
		/// _onActiveMissionIdChanged shows only the matching child.
		/// </summary>
		[TransformPath("ActiveGroup/MissionlistChoice/MissionEntity/RewardIcon", "ActiveGroup/MissionlistChoice/RewardIcon")]
		public GameObject[] rewardAmountImageIcon;
		[TransformPath("ActiveGroup/MissionlistChoice/Lucci_Number_Font4", "ActiveGroup/MissionlistChoice/MissionEntity/Reward_Number_Font4")]
		public TextMeshProUGUI[] rewardAmountText;
		[TransformPath("ActiveGroup/MissionlistChoice/MissionPoint_Number_Font4", "ActiveGroup/MissionlistChoice/MissionEntity/MissionPoint_Number_Font4")]
		public TextMeshProUGUI[] rewardMissionPointText;

		[TransformPath("ActiveGroup/MissionlistChoice/MissionEntity/Vips/Vip_AdditionalPoint")]
		public TextMeshProUGUI vipAdditionalBonus;
		[TransformPath("ActiveGroup/MissionlistChoice/MissionEntity/Vips")]
		public GameObject vipGroup;
		[TransformPath("ActiveGroup/MissionlistChoice/MissionEntity/MissionTitle_Text")]
		public TextMeshProUGUI missionTitleText;
		[TransformPath("ActiveGroup/MissionlistChoice/MissionDescText")]
		public Text missionDescriptionText;
		[TransformPath("ActiveGroup/MissionlistChoice/MissionEntity/MissionDetailInfo_Text")]
		public TextMeshProUGUI missionConditionText;
		[TransformPath("ActiveGroup/MissionlistChoice/GoalGaugeText")]
		public TextMeshProUGUI activeMissionProgressReport;

		[TransformPath("ActiveGroup/MissionlistChoice/GoalGauge")]
		public Slider activeMissionProgressSlider;
		[TransformPath("ActiveGroup/MissionlistChoice/AcquireReward"), I18NFixture("MISSION:ACQUIRE_REWARD")]
		public Text activeMissionAcquireRewardLabel;
		[TransformPath("ActiveGroup/MissionlistChoice/AcquireMissionPoint"), I18NFixture("MISSION:ACQUIRE_MISSION_POINT")]
		public Text activeMissionAcquireMissionPointLabel;
		[TransformPath("ActiveGroup/MissionlistChoice/GoalGaugeLabel")]
		public TextMeshProUGUI activeMissionGoalGaugeLabel;
		[I18NFixture("MISSION:MISSION_POINT_REWARD_WILL_BE_RESETTED_IN_EVERY_24_HOUR"), TransformPath("MissionPoint_Group/MissionPointGuideLabel")]
		public TextMeshProUGUI missionPointGuideLabel;
		[I18NFixture("MISSION:DAILY_LIMIT_COUNT"), TransformPath("DailyLimitCount/DailyLimitCount_Label")]
		public TextMeshProUGUI dailyLimitCountLabel;
		[I18NFixture("POINT"), TransformPath("ActiveGroup/MissionlistChoice/MissionPoint_Label", "ActiveGroup/MissionlistChoice/MissionEntity/MissionPoint_Label")]
		public TextMeshProUGUI[] pointLabels;
		[I18NFixture("MISSION:RELOAD"), TransformPath("InactiveGroup/Reload_Button/Nomal/TextMeshPro Text", "InactiveGroup/Reload_Button/Disabled/TextMeshPro Text")]
		public TextMeshProUGUI[] missionReloadButtonTexts;
		[I18NFixture("MISSION:DISCARD_MISSION"), TransformPath("ActiveGroup/MissionlistChoice/Button_Mission_cancel/Nomal/MissionButton02", "ActiveGroup/MissionlistChoice/Button_Mission_cancel/Disabled/MissionButton02")]
		public TextMeshProUGUI[] discardActiveMissionButtonTexts;
		[I18NFixture("MISSION:RECEIVE_REWARD"), TransformPath("ActiveGroup/MissionlistChoice/Button_Reward/Nomal/MissionButton01", "ActiveGroup/MissionlistChoice/Button_Reward/Disabled/MissionButton0")]
		public TextMeshProUGUI[] rewardButtonTexts;
		[I18NFixture("MISSION:ACQUIRE_POINT"), TransformPath("ActiveGroup/MissionlistChoice/MissionEntity/Vips/Vip_AcquirePointLabel")]
		public TextMeshProUGUI vipAcquirePointLabel;



		/// <summary>
		/// Fetched on the first open and then kept, so the candidate list is bound to the grid only
		/// once.
		/// </summary>
		private DailyMissionEntityGridController _gridController = null;
		/// <summary>
		/// Per-second countdown subscription; it is disposed and rebuilt every time refresh_count
		/// emits, so at most one timer runs.
		/// </summary>
		private IDisposable _timerDisposable = null;

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			// The base layout step runs to completion before any button or subscription is wired.
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

			this.AddOnClickCoroutine(this.giveupActiveDailyMissionButton, this._onClickGiveupActiveDailyMissionButton);
			this.AddOnClickCoroutine(this.receiveActiveDailyMissionRewardButton, this._onClickReceiveMissionRewardButton);
			this.AddOnClickCoroutine(this.reloadButton, this._onClickReloadDailyMission);
			// Five matches the five reward button and animator paths.
			for(int i=0; i<5; i++)
			{
				// Copies the loop variable so each lambda keeps its own index; capturing i itself
				// would give every button the final value 5 and index past the array.
				int iButton = i;
				this.AddOnClickCoroutine(this.missionPointRewardButtons[iButton], ()=> this._onClickMissionPointRewardButton(iButton));
			}

			if (this._gridController == null)
			{
				this._gridController = this.GetComponent<DailyMissionEntityGridController>();
				// The grid reads the shared candidate collection directly; count changes below
				// only tell it to redraw.
				this._gridController.List = ModelManager.Instance.DailyMissionCandidateRecords;
			}

			// Hidden on every open; nothing here ever shows it again.
			vipGroup.SetActive(false);
			// Candidate grid view
			ModelManager.Instance.DailyMissionCandidateRecords.ObserveCountChanged()
				.Subscribe(_ => this._gridController.MarkAsRefresh())
				.DisposeLayoutWith(this);

			// Daily Info
			ModelManager.Instance.DailyMissionInfoRecords
				.Where(info => info != null)
				.SelectMany(info => info.point)
				.Subscribe(this._onMissionPointChanged)
				.DisposeLayoutWith(this);

			// Shared, null-filtered info stream reused for the completed-count and refresh-count
			// subscriptions.
			var hotInfo = ModelManager.Instance.DailyMissionInfoRecords
				.Where(info => info != null);

			// Active mission
			ModelManager.Instance.ActiveDailyMissionRecord
				.Subscribe(this._onActiveMissionChanged)
				.DisposeLayoutWith(this);

			hotInfo.SelectMany(info => info.completed_count)
				.Subscribe(val => dailyMissionProgressText.text = string.Format("{0}/{1}", val.ToString(), MISSION_DAILY_MAX))
				.DisposeLayoutWith(this);

			hotInfo.SelectMany(info => info.refresh_count)
				.Subscribe(this._onRefreshCountChanged)
				.DisposeLayoutWith(this);

			var hotActiveTarget = ModelManager.Instance.ActiveDailyMissionRecord
				.Where(info => info != null);

			// Cast to int because the mission master is indexed by int.
			hotActiveTarget.SelectMany(info => info.id)
				.Select(id => (int)id)
				.Subscribe(this._onActiveMissionIdChanged)
				.DisposeLayoutWith(this);

			// The result selector returns the outer record rather than the count, so the handler
			// gets both id and count and can look up the goal.
			hotActiveTarget.SelectMany(info => info.count, (ob, ev) => ob)
				.Subscribe(this._onActiveMissionCountChanged)
				.DisposeLayoutWith(this);
		}

		private void _onRefreshCountChanged(int count)
		{
			// Unregisters the old timer from the layout before disposing it, so the layout does
			// not hold a handle that is already disposed.
			if (this._timerDisposable != null)
			{
				this._timerDisposable.CancelDisposeLayoutWith(this);
				this._timerDisposable.Dispose();
				this._timerDisposable = null;
			}
			if (count > 0)
			{
				reloadTimeText.gameObject.SetActive(true);
				// Rx Interval first fires after one second, so the countdown text stays as it was
				// until the first tick.
				this._timerDisposable = Observable.Interval(TimeSpan.FromSeconds(1))
					.Subscribe(_ =>
				{
					// Remaining time is refresh_date plus three hours minus server time, rounded
					// up to whole seconds and clamped at zero. Example: refresh_date 10:00 UTC,
					// now 12:30:00.4 gives 1799.6 s, ceiled to 1800, shown as "00:30:00".
					var refreshInterval = TimeSpan.FromSeconds(Mathf.Max(0, Mathf.CeilToInt((float) (ModelManager.Instance.DailyMissionInfoRecords.Value.refresh_date.Value.FromUtcTimestamp().AddHours(3d) - ServerTime.UtcNow).TotalSeconds)));
					this.reloadTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", refreshInterval.Hours, refreshInterval.Minutes, refreshInterval.Seconds);
				});
				this._timerDisposable.DisposeLayoutWith(this);
			}
			else
			{
				reloadTimeText.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Give-up flow: read the active mission's id and name, ask for confirmation, send the
		/// request, and show any error. The button sits inside the active group, which is only
		/// shown while an active record exists.
		/// </summary>
		private IEnumerator _onClickGiveupActiveDailyMissionButton()
		{
			bool isAccepted = false;
			Exception takenException = null;
			var currentMissionId = ModelManager.Instance.ActiveDailyMissionRecord.Value.id.Value;
			var currentMissionName = ModelManager.Instance.DailyMissionsMaster[(int)currentMissionId].mission_name;
			yield return UIManager.Instance.ObserveConfirm(string.Format(I18N.Get("MISSION:ARE_YOU_SURE_TO_GIVEUP_THE_MISSION_{0}"), currentMissionName))
				.StartAsCoroutine(howDone => isAccepted = howDone);
			if (!isAccepted)
			{
				yield break;
			}

			// Wraps the callback-style network call in an observable and takes its first reply;
			// the error handler stores the exception so the popup can be shown after the request
			// coroutine ends.
			yield return Observable.Create<SCDailyMissionGiveup>(ob => NetworkManager.Instance.DailyMissionGiveUp(new CSDailyMissionGiveup(), ob.OnNext, ob.OnError, true))
				.First()
				.StartAsCoroutine(ack =>
				{

				}, ex =>
				{
					Debug.LogError(ex);
					Debug.LogException(ex);
					takenException = ex;
				});

			if (takenException != null)
			{
				// The exception message is passed to I18N.Get as a key, so server error strings
				// double as localization keys.
				yield return UIManager.Instance.ObserveNotificationAccepted(I18N.Get(takenException.Message.ToString())).StartAsCoroutine();
			}
		}
		/// <summary>
		/// Claim flow for the active mission; same confirm, request and error steps as the give-up
		/// flow, with the complete request.
		/// </summary>
		private IEnumerator _onClickReceiveMissionRewardButton()
		{
			bool isAccepted = false;
			Exception takenException = null;
			var currentMissionId = ModelManager.Instance.ActiveDailyMissionRecord.Value.id.Value;
			var currentMissionName = ModelManager.Instance.DailyMissionsMaster[(int)currentMissionId].mission_name;
			yield return UIManager.Instance.ObserveConfirm(string.Format(I18N.Get("ARE_YOU_SURE_TO_COMPLETE_THE_MISSION_{0}"), currentMissionName))
				.StartAsCoroutine(howDone => isAccepted = howDone);
			if (!isAccepted)
			{
				yield break;
			}

			yield return Observable.Create<SCDailyMissionComplete>(ob => NetworkManager.Instance.DailyMissionComplete(new CSDailyMissionComplete(), ob.OnNext, ob.OnError, true))
				.First()
				.StartAsCoroutine(ack =>
				{

				}, ex =>
				{
					Debug.LogError(ex);
					Debug.LogException(ex);
					takenException = ex;
				});

			if (takenException != null)
			{
				yield return UIManager.Instance.ObserveNotificationAccepted(I18N.Get(takenException.Message.ToString())).StartAsCoroutine();
			}
		}
		private IEnumerator _onClickReloadDailyMission()
		{
			// Kept as the reactive property; its current value is read when looking up the cost.
			var refreshCount = ModelManager.Instance.DailyMissionInfoRecords.Value.refresh_count;
			bool isAccepted = false;
			Exception takenException = null;

			string message = null;
			// Cost is looked up for the next refresh: with refresh_count 2 this asks for entry 3.
			// With no entry found, the prompt names no cost.
			var refreshCostInfo = MissionDailyRefreshCostMasterController.Lookup(ModelManager.Instance.DailyMissionRefreshCostsMaster, refreshCount.Value + 1);
			if (refreshCostInfo != null)
			{
				var currencyInfo = ItemMasterController.Get(ModelManager.Instance.ItemsMaster, refreshCostInfo.currency_item_id);
				// Builds "name X amount" through a localized template, which the longer prompt
				// then embeds.
				var refreshCostReport = string.Format(I18N.Get("{0}X{1}"), currencyInfo.name, refreshCostInfo.amount);
				message = string.Format(I18N.Get("MISSION:ARE_YOU_SURE_TO_RELOAD_THE_MISSION?_{0}_WILL_BE_PAIED"), refreshCostReport);
			}
			else
			{
				message = string.Format(I18N.Get("MISSION:ARE_YOU_SURE_TO_RELOAD_THE_MISSION?"));
			}

			yield return UIManager.Instance.ObserveConfirm(message)
				.StartAsCoroutine(howDone => isAccepted = howDone);
			if (!isAccepted)
			{
				yield break;
			}

			yield return Observable.Create<SCDailyMissionRefresh>(ob => NetworkManager.Instance.DailyMissionRefresh(new CSDailyMissionRefresh(), ob.OnNext, ob.OnError, true))
				.First()
				.StartAsCoroutine(ack =>
				{
					
				}, ex =>
				{
					Debug.LogError(ex);
					Debug.LogException(ex);
					takenException = ex;
				});

			if (takenException != null)
			{
				yield return UIManager.Instance.ObserveNotificationAccepted(I18N.Get(takenException.Message.ToString())).StartAsCoroutine();
			}
		}

		/// <summary>
		/// Claims a mission point reward level with no confirmation step; on success the button is
		/// locked at once, before any model update arrives.
		/// </summary>
		private IEnumerator _onClickMissionPointRewardButton(int index)
		{
			Exception takenException = null;
			SCMissionPointReward takenAck = null;
			yield return Observable.Create<SCMissionPointReward>(ob => NetworkManager.Instance.DailyMissionPointReward(new CSMissionPointReward
				{
					reward_level = index + 1
				}, ob.OnNext, ob.OnError, true))
				.First()
				.StartAsCoroutine(ack =>
				{
					this._activeMissionPointRewardButton(index, false);
					takenAck = ack;
				}, ex =>
				{
					Debug.LogError(ex);
					Debug.LogException(ex);
					takenException = ex;
				});

			if (takenException != null)
			{
				yield return UIManager.Instance.ObserveNotificationAccepted(I18N.Get(takenException.Message.ToString())).StartAsCoroutine();
			}
			else
			{
				// On success the reply itself is serialized to JSON and shown as the notification
				// text.
				yield return UIManager.Instance.ObserveNotificationAccepted(JsonMapper.ToJson(takenAck)).StartAsCoroutine();
			}
		}

		private void _onMissionPointChanged(int point)
		{
			// Points are shown against a fixed 100 and the gauge fills as point/100.
			this.missionPointText.text = String.Format("{0}/{1}", point, 100);
			this.missionPointGuage.value = point / 100f;
			for(int iRewardLevel=0; iRewardLevel<5; iRewardLevel++)
			{
				// reward holds one claimed flag per level, indexed 0 to 4 like the buttons.
				var isAcquired = ModelManager.Instance.DailyMissionInfoRecords.Value.reward[iRewardLevel];
				var pointWhen = (iRewardLevel * 20) + 20;
				// A button is live only once its threshold is reached and it is not yet claimed.
				// Example: 45 points with nothing claimed enables levels 0 and 1 (20, 40) and
				// locks levels 2 to 4.
				this._activeMissionPointRewardButton(iRewardLevel, point >= pointWhen && !isAcquired);
			}
		}

		/// <summary>
		/// Sets interactability and the animator's "Acting" flag together, and adds or removes
		/// EventLock components to match.
		/// </summary>
		private void _activeMissionPointRewardButton(int index, bool setAs)
		{
			this.missionPointRewardButtons[index].interactable = setAs;
			this.missionPointRewardButtonAnimators[index].SetBool("Acting", setAs);
			if (setAs)
			{
				var eventLocks = this.missionPointRewardButtons[index].GetComponents<EventLock>();
				foreach (var eventLock in eventLocks)
				{
					// Removes every EventLock, since each lock call adds a new one; Unity's
					// Destroy takes effect at the end of the frame.
					Destroy(eventLock);
				}
			}
			else
			{
				this.missionPointRewardButtons[index].gameObject.AddComponent<EventLock>();
			}
		}

		private void _onActiveMissionChanged(ReactivePbDailyMission activeMissionInfo)
		{
			// Exactly one of the two groups is shown: active details when a mission exists, the
			// reload panel otherwise.
			this.dailyMissionActiveGroup.SetActive(activeMissionInfo != null);
			this.dailyMissionInactiveGroup.SetActive(activeMissionInfo == null);
		}

		private void _onActiveMissionIdChanged(int id)
		{
			var activeDailyMission = ModelManager.Instance.DailyMissionsMaster[id];

			// Child names are compared with the reward id as text, e.g. reward_id 3 shows only the
			// child named "3" in each container.
			var rewardImageFile = activeDailyMission.reward_id.ToString();
			foreach (var rewardAmountImage in this.rewardAmountImageIcon)
			{
				foreach (var child in rewardAmountImage.Children())
				{
					child.SetActive(child.name == rewardImageFile);
				}
			}
			foreach (var rewardAmountTextEntry in this.rewardAmountText)
			{
				rewardAmountTextEntry.text = ModelManager.Instance.DailyMissionsMaster[id].reward_count.ToString();
			}
			foreach (var rewardMissionPointEntry in this.rewardMissionPointText)
			{
				rewardMissionPointEntry.text = ModelManager.Instance.DailyMissionsMaster[id].mission_point.ToString();
			}

			this.missionDescriptionText.text = activeDailyMission.mission_content;
			this.missionConditionText.text = activeDailyMission.mission_quest;
			this.missionTitleText.text = activeDailyMission.mission_name;
		}

		/// <summary>
		/// Updates progress text and slider, and makes the two buttons mutually exclusive around
		/// the goal. Example: count 2 of goal 5 shows "2 / 5", slider 0.4, give-up enabled, reward
		/// disabled; at count 5 the two switch.
		/// </summary>
		private void _onActiveMissionCountChanged(ReactivePbDailyMission info)
		{
			var missionGoalCount = ModelManager.Instance.DailyMissionsMaster[(int)info.id.Value].mission_count;
			activeMissionProgressReport.text = string.Format("{0} / {1}", info.count.Value, missionGoalCount);
			activeMissionProgressSlider.value = (float)info.count.Value / (float)missionGoalCount;

			this.giveupActiveDailyMissionButton.interactable = info.count.Value < missionGoalCount;
			this.receiveActiveDailyMissionRewardButton.interactable = info.count.Value >= missionGoalCount;
		}
	}
}
