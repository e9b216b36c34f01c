/*
 * Shows one daily mission per pooled grid row and lets the player pick it. The grid controller
 * gets rows from UIManager on the ground layer and hands them back through RemoveAsync, so
 * UIManager creates and releases the row objects. Each time a row is bound to a new index,
 * OnEntityChanged reads the mission record at that index from the grid's list and fills the title,
 * condition, point and reward texts from master data. Pressing the row's button sends a selection
 * request for the candidate record at the same index and shows a notification if the request
 * fails.
 */
using ixtaro;
using MVP;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Galnetix
{
    #region DailyMissionEntityGridController

    public class DailyMissionEntityGridController : PoolingGrid<DailyMissionEntityPresenter>
    {
        public override System.IObservable<DailyMissionEntityPresenter> PopEntityAsync()
        {
            return UIManager.Instance.GetAsync<DailyMissionEntityPresenter>(UIManager.UILayer.GROUND);
        }

        public override System.IObservable<MonoPresenter> PushEntity(DailyMissionEntityPresenter entity)
        {
            return UIManager.Instance.RemoveAsync(entity, true, false);
        }
    }

    #endregion

    #region DailyMissionEntityPresenter
    
    public class DailyMissionEntityPresenter : UIPresenterPoolingGridEntityBase
    {
        [Watch][TransformPath("Vips")] public GameObject vipObjectGroup;
        /// <summary>
        /// Holds both the normal and the VIP title text, and any element may be null, so every loop
        /// that writes titles checks each one.
        /// </summary>
        [Watch][TransformPath("MissionTitle_Text", "Vips/VipMissionTitle_Text")] public TMPro.TextMeshProUGUI[] missionTitleTexts;
        [Watch][TransformPath("MissionDetailInfo_Text")] public TMPro.TextMeshProUGUI missionConditionText;
        [Watch][TransformPath("MissionPoint_Number_Font4")] public TMPro.TextMeshProUGUI rewardMissionPointText;
        [Watch][PlayAudioOnClick("ef_001")][TransformPath("ReceiveMissionButton")] public Button receiveMissionButton;
        [I18NFixture("MISSION:RECEIVE_MISSION")][TransformPath("ReceiveMissionButton/Nomal/MText_Title")] public TMPro.TextMeshProUGUI receiveMissionButtonText;

        [Watch][TransformPath("RewardIcon")] public GameObject rewardIcon;
        [Watch][TransformPath("Reward_Number_Font4")] public TMPro.TextMeshProUGUI rewardAmountText;
        [Watch][TransformPath("Vips/Vip_Label/Vip_Number")] public Image_Number vipNumber;
        [Watch][TransformPath("Vips/Vip_AdditionalPoint")] public TMPro.TextMeshProUGUI vipAdditionalPoint;

        public override string PauserHandle
        {
            get
            {
                return "MODAL";
            }
        }

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // The VIP group is switched off before every open, and nothing in this class turns it
            // back on.
            this.vipObjectGroup.SetActive(false);

            // Wires the receive button to _onClickSelectDailyMission as a coroutine before the
            // base open coroutine runs.
            this.AddOnClickCoroutine(this.receiveMissionButton, this._onClickSelectDailyMission);
        
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }
        
        public override void OnEntityChanged(int index)
        {
            ReactivePbDailyMission record = null;
            // Only a list typed as IList<ReactivePbDailyMission> yields a record; any other list
            // type, or a null list, leaves record null, and the row falls back to the placeholders
            // below.
            if (GridController.List is IList<ReactivePbDailyMission>)
            {
                record = GridController.List[index] as ReactivePbDailyMission;
            }

            if (record != null)
            {
                var missionMaster = Singleton<ModelManager>.Instance.DailyMissionsMaster[(int)record.id.Value];
                // タイトル
                foreach (var missionTitleText in missionTitleTexts)
                {
                    if (missionTitleText != null)
                    {
                        missionTitleText.text = missionMaster.mission_name;
                    }
                }
                // 内容
                missionConditionText.text = missionMaster.mission_quest;

                // Reward icons are children of rewardIcon named by reward id: for reward_id 3 only
                // the child named "3" is active, and if no child matches, every icon is hidden.
                var icon = missionMaster.reward_id.ToString();
                foreach (var o in rewardIcon.Children())
                {
                    o.SetActive(icon == o.name);
                }

                this.rewardMissionPointText.text = missionMaster.mission_point.ToString();
                this.rewardAmountText.text = missionMaster.reward_count.ToString();
            }
            else
            {
                // Placeholder state for a missing record: titles and condition show "?", all
                // reward icons are off and both numbers read "0".
                foreach (var missionTitleText in missionTitleTexts)
                {
                    if (missionTitleText != null)
                    {
                        missionTitleText.text = "?";
                    }
                }
                missionConditionText.text = "?";

                foreach (var o in rewardIcon.Children())
                {
                    o.SetActive(false);
                }

                this.rewardMissionPointText.text = "0";
                this.rewardAmountText.text = "0";
            }
        }

        IEnumerator _onClickSelectDailyMission()
        {
            // The index is checked against DailyMissionCandidateRecords, the list this handler
            // reads, not against GridController.List; an out-of-range index only logs an error.
            if (this.Index < Singleton<ModelManager>.Instance.DailyMissionCandidateRecords.Count)
            {
                var record = Singleton<ModelManager>.Instance.DailyMissionCandidateRecords[this.Index];

                System.Exception takenException = null;

                // Wraps the callback-based DailyMissionSelect call in an observable and waits for
                // its first response. Success needs no handling here, while an error is kept in
                // takenException so the notification is shown after the request coroutine has
                // finished.
                yield return Observable
                    .Create<ixtaro.SCDailyMissionSelect>(observer =>
                    {
                        return MonoSingleton<NetworkManager>.Instance
                            .DailyMissionSelect(new CSDailyMissionSelect()
                            {
                                mission_id = (int)record.id.Value,
                            }, observer.OnNext, observer.OnError);
                    })
                    .First() // cancelDisposeLayoutWithを考えると .Take(1) より こっちのほうがいい
                    .StartAsCoroutine(ack =>
                    {
                        // nop
                    },
                    ex =>
                    {
                        Debug.LogError(ex);
                        Debug.LogException(ex);

                        takenException = ex;
                    });

                if (takenException != null)
                {
					// The exception message is used as an I18N key, and the coroutine waits until
					// the player accepts the notification.
					yield return UIManager.Instance.ObserveNotificationAccepted(I18N.Get(takenException.Message.ToString())).StartAsCoroutine();
                }
            }
            else
            {
                Debug.LogError("Index(" + this.Index + ") is invalid range on progressive mission entity");
            }
        }
    }
    #endregion
}
