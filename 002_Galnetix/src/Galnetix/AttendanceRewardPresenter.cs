/*
 * Shows the seven-box attendance board before it is deployed. It labels each gift box, hides the
 * marks from today onward, shows today's marks, and animates them when a reward was just granted.
 * State comes from ModelManager's attend_count and attend_rewarded. The method clears
 * attend_rewarded and IsAttendance after starting the animation, so the animation plays once per
 * grant.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;

namespace Galnetix
{
    public class AttendanceRewardPresenter : AnimatorPresenterBase,
        MVP.ILayoutBeforeDeployHandler
    {
        [I18NFixture("ATTENDANCE:DAYS")]
        [TransformPath("AniRoot/Top/Ribbon/Text")]
        public TextMeshProUGUI titleLabel;

        [TransformPath("AniRoot/Top/Ribbon/Text2")]
        [I18NFixture("ATTENDANCE:DAYS_ATTENDANCE")]
        public TextMeshProUGUI titleSubLabel;

        [I18NFixture("ATTENDANCE:YOU_CAN_TAKE_ATTENDANCE_REWARD_FROM_MAILBOX_WHEN_YOU_HAVE_ACCESS_THE_GAME")]
        [TransformPath("AniRoot/Daily_Whistle/DescriptionText")]
        public TextMeshProUGUI topTipLabel;

        [TransformPath("AniRoot/BottomText")]
        [I18NFixture("ATTENDANCE:TIP")]
        public TextMeshProUGUI bottomTipLabel;

        [TransformPath("AniRoot/GiftBox_List/GiftBox_01/DaysLabel",
            "AniRoot/GiftBox_List/GiftBox_02/DaysLabel",
            "AniRoot/GiftBox_List/GiftBox_03/DaysLabel",
            "AniRoot/GiftBox_List/GiftBox_04/DaysLabel",
            "AniRoot/GiftBox_List/GiftBox_05/DaysLabel",
            "AniRoot/GiftBox_List/GiftBox_06/DaysLabel",
            "AniRoot/GiftBox_List/GiftBox_07/DaysLabel")]
        public TextMeshProUGUI[] daysLabel;

        [TransformPath("AniRoot/GiftBox_List/GiftBox_01/EventCheak_Back/cheak_Back",
            "AniRoot/GiftBox_List/GiftBox_02/EventCheak_Back/cheak_Back",
            "AniRoot/GiftBox_List/GiftBox_03/EventCheak_Back/cheak_Back",
            "AniRoot/GiftBox_List/GiftBox_04/EventCheak_Back/cheak_Back",
            "AniRoot/GiftBox_List/GiftBox_05/EventCheak_Back/cheak_Back",
            "AniRoot/GiftBox_List/GiftBox_06/EventCheak_Back/cheak_Back",
            "AniRoot/GiftBox_List/GiftBox_07/EventCheak_Back/cheak_Back")]
        public Image[] grayImage;

        [TransformPath("AniRoot/GiftBox_List/GiftBox_01/EventCheak_Back/cheak",
            "AniRoot/GiftBox_List/GiftBox_02/EventCheak_Back/cheak",
            "AniRoot/GiftBox_List/GiftBox_03/EventCheak_Back/cheak",
            "AniRoot/GiftBox_List/GiftBox_04/EventCheak_Back/cheak",
            "AniRoot/GiftBox_List/GiftBox_05/EventCheak_Back/cheak",
            "AniRoot/GiftBox_List/GiftBox_06/EventCheak_Back/cheak",
            "AniRoot/GiftBox_List/GiftBox_07/EventCheak_Back/cheak")]
        public Image[] cheakImage;

        [PlayAudioOnClick("ef_002")]
        [TransformPath("AniRoot/Top/CloseButton")]
        public Button closeButton;

        public override IEnumerator OnLayoutBeforeDeploy()
        {
            var length = daysLabel.Length;
            for (var i = 0; i < length; i++)
            {
                // Keys are built from the one-based day, so box 0 gets "ATTENDANCE:1" and box 6
                // gets "ATTENDANCE:7".
                daysLabel[i].text = I18N.Get(String.Format("ATTENDANCE:{0}", i + 1));
            }

            this.AddCloseButton(closeButton);
            // Labels and the close button are set before the base deploy step runs; the mark logic
            // comes after it.
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());

            // A count above the number of boxes leaves every mark as the prefab set it. A count
            // equal to it still runs, making box 6 today.
            if (length < MVP.Singleton<MVP.ModelManager>.Instance.attend_count)
            {
                yield break;
            }
            var attend_rewarded = MVP.Singleton<MVP.ModelManager>.Instance.attend_rewarded;
            var todayIndex = MVP.Singleton<MVP.ModelManager>.Instance.attend_count - 1;
            // A count of zero gives -1 here and also leaves the marks untouched.
            if (todayIndex < 0)
            {
                yield break;
            }
            // With attend_count 3, today is index 2 and the marks on indices 2 through 6 are
            // hidden; indices 0 and 1 keep their prior state.
            for (var index = todayIndex; index < grayImage.Length; index++)
            {
                grayImage[index].gameObject.SetActive(false);
                cheakImage[index].gameObject.SetActive(false);
            }
            // Today's pair is shown again after the loop hid it, so only future days end up
            // hidden.
            grayImage[todayIndex].gameObject.SetActive(true);
            cheakImage[todayIndex].gameObject.SetActive(true);
            if (attend_rewarded)
            {
                // Starting from clear and zero scale lets the tweens below reveal the mark. The
                // backing fades to 85% opaque black over one second, while the check springs to
                // full size over half a second after a 0.8-second delay.
                grayImage[todayIndex].color = Color.clear;
                cheakImage[todayIndex].transform.localScale = Vector3.zero;
                var colorConfig = new GoTweenConfig()
                    .colorProp("color", new Color(0f, 0f, 0f, 0.85f), false)
                    .setEaseType(GoEaseType.SineIn);
                Go.to(grayImage[todayIndex], 1f, colorConfig);
                var scaleConfig = new GoTweenConfig()
                    .scale(Vector3.one)
                    .setDelay(0.8f)
                    .setEaseType(GoEaseType.ElasticInOut);
                Go.to(cheakImage[todayIndex].transform, 0.5f, scaleConfig);
                // Clearing the flags makes the next open show today's marks without replaying the
                // animation.
                MVP.Singleton<MVP.ModelManager>.Instance.attend_rewarded = false;
                MVP.Singleton<MVP.ModelManager>.Instance.IsAttendance = false;
            }
        }
    }
}
