/*
 * Shows one progressive mission row in a pooled grid and claims its reward. OnEntityChanged reads
 * the record at the row's index from the grid's list and looks up its master data. It then fills
 * the title, condition, progress text, gauge, reward icon and count, and enables the receive
 * button only when the count reaches the target. The button's coroutine sends a reward request,
 * shows a completion or error notification, and then marks the grid for refresh.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using MVP;
using UniRx;

using Galnetix;

using message = ixtaro;

using Unity.Linq;
using System.Linq;

namespace Galnetix
{
	public class ProgressiveMissionEntityPresenter : UIPresenterPoolingGridEntityBase
	{
		[TransformPath("MissionTitle_Text")]
		public TextMeshProUGUI missionTitleText;

		[TransformPath("MissionCondition_Text")]
		public TextMeshProUGUI missionConditionText;

		[TransformPath("Reward_X")]
		public TextMeshProUGUI missionRewardXMark;

		[TransformPath("Reward_Amount")]
		public TextMeshProUGUI missionRewardCountText;
		
		[TransformPath("ProgressiveBar/ProgressText")]
		public TextMeshProUGUI missionProgress;
		
		[TransformPath("ProgressiveBar/Gauge")]
		public Slider missionProceedSlider;

		[PlayAudioOnClick("ef_001")]
		[TransformPath("ReceiveRewardButton")]
		public Button receiveRewardButton;

		[TransformPath(
			"ReceiveRewardButton/Nomal/Text",
			"ReceiveRewardButton/Disabled/Text"
		)]
		[I18NFixture("MISSION:RECEIVE_REWARD")]
		public TextMeshProUGUI[] receiveRewardButtonText;

		[TransformPath("RewardIcon")]
		public GameObject rewardIcon;

		public override string PauserHandle { get { return "MODAL"; } }

		/// <summary>
		/// The button starts disabled. OnEntityChanged sets it from the record when it finds the
		/// mission's master data.
		/// </summary>
		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			receiveRewardButton.interactable = false;
			missionProceedSlider.interactable = false;
			missionRewardXMark.text = "x";

			this.AddOnClickCoroutine(receiveRewardButton, _onClickReceiveRewardButton);

			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
		}

		public override void OnEntityChanged(int index)
		{
			base.OnEntityChanged(index);

			message::ReactivePbProgressMission_Entry missionRecord = null;

			// If the grid's list is not a list of progressive mission entries, the record stays
			// null and the row shows "?" placeholders.
			if(GridController.List is System.Collections.Generic.IList<message::ReactivePbProgressMission_Entry>)
			{
				missionRecord = (GridController.List as System.Collections.Generic.IList<message::ReactivePbProgressMission_Entry>)[index];
			}

			MissionProgressMaster _missionMasterData;

			if(
				missionRecord != null
				&& Singleton<ModelManager>.Instance.ProgressiveMissionsMaster.TryGetValue(missionRecord.id.Value, out _missionMasterData)
			)
			{
				missionTitleText.text = _missionMasterData.mission_name;
				missionConditionText.text = _missionMasterData.mission_quest;
				// The progress text clamps the count to the range 0 to the target, so 12 of 10
				// shows "10/10". The slider gets the raw ratio, 1.2 in that case, and Unity's
				// Slider clamps it to its own range.
				missionProgress.text = string.Format("{0}/{1}", Mathf.Clamp(missionRecord.count.Value, 0, _missionMasterData.mission_count), _missionMasterData.mission_count);
				missionProceedSlider.value = (float)missionRecord.count.Value / (float)_missionMasterData.mission_count;

				receiveRewardButton.interactable = (missionRecord.count.Value >= _missionMasterData.mission_count);

				var _iconId = _missionMasterData.reward_id.ToString();

				// Shows only the child of rewardIcon whose name equals the reward ID as text, such
				// as a child named "3" for reward_id 3, and hides every other child.
				foreach(var _mark in rewardIcon.Children())
				{
					_mark.SetActive(_iconId == _mark.name);
				}
				missionRewardCountText.text = _missionMasterData.reward_count.ToString();
			}
			else
			{
				missionTitleText.text = "?";
				missionConditionText.text = "?";
				missionProgress.text = "0/0";

				foreach(var _mark in rewardIcon.Children())
				{
					_mark.SetActive(false);
				}
			}
		}

		private IEnumerator _onClickReceiveRewardButton()
		{
			// The index is checked against the model's record list, not the grid's list. An index
			// out of range only logs an error and sends no request.
			if(Index < MVP.Singleton<ModelManager>.Instance.ProgressiveMissionRecords.Count)
			{
				// SEND MISSION TAKEN REQ
				var record = MVP.Singleton<ModelManager>.Instance.ProgressiveMissionRecords[Index];

				message::SCProgressMissionReward takenAck = null;
				System.Exception takenException = null;

				// Wraps the callback-based network call in an observable, and First takes the
				// single reply. The two callbacks store either the ack or the exception, and the
				// branch below uses whichever was set.
				yield return
					Observable.Create<message::SCProgressMissionReward>(ob =>
						MonoSingleton<NetworkManager>.Instance.ProgressiveMissionReward(
							new message::CSProgressMissionReward(){
								mission_id = record.id.Value
							},
							ob.OnNext,
							ob.OnError)
					).First().StartAsCoroutine(
						(ack)=>{
							takenAck = ack;
						},
						(ex)=>{
							Debug.LogError(ex);
							Debug.LogException(ex);

							takenException = ex;
						}
					);

				if(takenException == null)
				{
					var itemInfo = ItemMasterController.Get(Singleton<ModelManager>.Instance.ItemsMaster, takenAck.rewarditem.item_id);
					var missionInfo = Singleton<ModelManager>.Instance.ProgressiveMissionsMaster[takenAck.mission_id];

					// These placeholders stay as "?" when the item or the mission cannot be found.
					var itemReport = "?";
					var missionReport = "?";

					if(itemInfo != null)
					{
						itemReport = string.Format(I18N.Get("{0}X(1}"),
							itemInfo.name,
							takenAck.rewarditem.item_count
						);
					}

					if(missionInfo != null)
					{
						missionReport = missionInfo.mission_name;
					}

					var reportString = string.Format(I18N.Get("MISSION:PROGRESSIVE_MISSION_{0}_HAS_BEEN_COMPLETE._YOU_HAVE_RECEIVED_{1}_OF_REWARDS"),
						missionReport,
						itemReport
					);

					yield return MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(reportString).StartAsCoroutine();
				}
				else
				{
					// On failure, the exception message, passed through I18N, is shown instead.
					// The grid is refreshed after either notification is accepted.
					yield return MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get(takenException.Message)).StartAsCoroutine();
				}

				// refresh entry list
				GridController.MarkAsRefresh();
			}
			else
			{
				Debug.LogError("Index(" + Index + ") is invalid range on progressive mission entity");
			}
		}
	}
}
