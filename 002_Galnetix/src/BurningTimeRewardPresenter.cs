/*
 * Fills the burning-time reward popup from master data just before it is deployed, then wires its
 * close button. Labels are found by transform path and localized through fixture keys.
 * OnLayoutBeforeDeploy first lets the base deploy step finish. It then writes each master entry
 * into the matching row of the parallel vagNumberText and timeText arrays.
 */
using System;
using System.Collections;
using UniLinq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MVP;
using UniRx;
using Galnetix;

public class BurningTimeRewardPresenter : AnimatorPresenterBase,
    ILayoutBeforeDeployHandler
{
    [TransformPath("AniRoot/Back/Top/Ribbon/Text")]
    [I18NFixture("BURNING:BURNING_TIME_TITLE")]
    public TextMeshProUGUI titleText;

    [I18NFixture("BURNING:BURNING_TIME_REWARD")]
    [TransformPath("AniRoot/Back/Top/Ribbon/Text2")]
    public TextMeshProUGUI titleSubText;

    [I18NFixture("BURNING:YOU_CAN_GET_THESE_REWARDS_FROM_MAILBOX_BY_CONNECTING_ON_TIMES_BELOW")]
    [TransformPath("AniRoot/Back/DescriptionText")]
    public TextMeshProUGUI descriptionText;

    [TransformPath("AniRoot/Back/TipText")]
    [I18NFixture("CONNECTION_TIME_REWARD:YOU_HAVE_TAKE_THE_CONNECTION_TIME_REWARDS_PLEASE_CHECK_YOUR_MAILBOX")]
    public TextMeshProUGUI tipText;

    [TransformPath("AniRoot/Back/Table/TR_Line1/MText_VagNumber", "AniRoot/Back/Table/TR_Line2/MText_VagNumber", "AniRoot/Back/Table/TR_Line3/MText_VagNumber")]
    public TextMeshProUGUI[] vagNumberText;

    [TransformPath("AniRoot/Back/Table/TR_Line1/MText_TimeText", "AniRoot/Back/Table/TR_Line2/MText_TimeText", "AniRoot/Back/Table/TR_Line3/MText_TimeText")]
    public TextMeshProUGUI[] timeText;

    [TransformPath("AniRoot/Back/Top/CloseButton")]
    [PlayAudioOnClick("ef_002")]
    public Button closeButton;

    public override IEnumerator OnLayoutBeforeDeploy()
    {
        // The base step runs to completion on the main-thread dispatcher before any row text is
        // written.
        yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());

        var burningTimes = MonoPresenter.Models.BurningTimeRewardsMaster.Select(entity => entity.Value).ToArray();
        // Rows pair by index with master entries, so the master needs no more entries than the
        // three bound rows.
        for (var i = 0; i < burningTimes.Length; i++)
        {
            // An entry with start_time 12 and end_time 14 shows as "12~14".
            vagNumberText[i].text = String.Format("{0}~{1}", burningTimes[i].start_time, burningTimes[i].end_time);
            timeText[i].text = I18N.Get("BURNING:HOUR");
        }
        this.AddCloseButton(closeButton);
    }
}
