/*
 * Runs the nickname popup. When it opens, the info line states the 1 to 8 character range, and the
 * input is filled with a generated nickname, again on each dice click.
 * ObserveGetNicknameAndBeingClosed yields one nickname, from either a valid OK click or a
 * cancellation request, then closes the popup.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Galnetix;
using MVP;
using TMPro;
using UniRx;
using UnityEngine.UI;

public class NicknameConfigurePresenter : AnimatorPresenterBase
{
    [TransformPath("AniRoot/Root/InputField")]
    public InputField nicknameInputField;

    [TransformPath("AniRoot/Root/InputField/Placeholder")]
	[I18NFixture("LOGIN:PUT_YOUR_NICKNAME_HERE")]
    public TextMeshProUGUI nicknameInputFieldPlaceHolder;

    [TransformPath("AniRoot/Root/dice")]
    public Button diceButton;

    [TransformPath("AniRoot/Root/Info")]
    public TextMeshProUGUI infoTextLabel;

    [TransformPath("AniRoot/Root/Text")]
    [I18NFixture("NICKNAME")]
    public TextMeshProUGUI nicknameLabel;

    [TransformPath("AniRoot/Root/Button/Nomal/Label")]
    [I18NFixture("BUTTON_OK")]
    public TextMeshProUGUI okayButtonLabel;

    [TransformPath("AniRoot/Root/Button")]
    [PlayAudioOnClick("ef_001")]
    public Button okayButton;

    [TransformPath("AniRoot/PopupBack/Title")]
    [I18NFixture("LOGIN:CONFIGURE_NICKNAME_TITLE")]
    public TextMeshProUGUI titleLabel;

    public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
    {
        infoTextLabel.text = string.Format(
            I18N.Get("LOGIN:<color=white>AVAILABLE_WITH_NUMBER_ALPHABET_MULTIBYTE_WORD_</color>{0}<color=white>_TO_</color>{1}"),
            1u,
            8u
        );

		// StartWith fires the handler once immediately, so the field holds a generated nickname
		// before any click; the subscription is passed to DisposeLayoutWith with this presenter.
		this.diceButton.OnClickAsObservable().StartWith(Unit.Default)
			.Subscribe( _ => 
			{
				this.nicknameInputField.text = Singleton<ModelManager>.Instance.GetAnyAutonick().ToString();
			})
			.DisposeLayoutWith(this);
        yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
    }

    public IObservable<string> ObserveGetNicknameAndBeingClosed(System.Threading.CancellationToken canceller = default)
    {
        // Amb follows whichever source emits first: a valid OK click or the per-frame check
        // finding cancellation requested. First then takes that one signal, the field's current
        // text is read, and Close runs as it is emitted. The cancel path reads the text without
        // the length checks.
        return okayButton.OnClickAsObservable()
            .Select(_ =>
            {
                var nickname = this.nicknameInputField.text;
                // Length must be 1 to 8. Empty text, or a 9 character name, shows a message and
                // yields false, which Where drops, so the popup stays open for another try.
                if (string.IsNullOrEmpty(nickname) || 1 > nickname.Length)
                {
                    UIPresenter.UI.MessageWindow(string.Format(I18N.Get("NAME:NICK_NAME_IS_TOO_SHORT_PLEASE_PUT_THE_NICKNAME_LONGER_THAN_{0}"), 1u), null, null);
                    return false;
                }

                if (8 < nickname.Length)
                {
                    UIPresenter.UI.MessageWindow(string.Format(I18N.Get("NAME:NICK_NAME_IS_TOO_LONG_PLEASE_PUT_THE_NICKNAME_SHORTER_THAN_{0}"), 8u), null, null);
                    return false;
                }

                return true;
            })
            .Where(isValid => isValid == true)
            .AsUnitObservable()
            .Amb(
                Observable.EveryUpdate()
                    .Where(_ => 
                        canceller != null
                        && canceller.IsCancellationRequested == true
                    )
                    .AsUnitObservable()
            )
            .First()
            .Select(_ => this.nicknameInputField.text)
            .Do(_ => Close());
    }
}
