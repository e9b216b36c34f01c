/*
 * Runs the options popup. On open it sets the controller, BGM, sound-effect and vibration toggle
 * pairs from stored settings, localizes every label and subscribes to each toggle group. A user
 * change then writes the new setting to ModelManager, SoundManager, Global or the network. The
 * isReady flag gates those handlers: it is false while the toggles are set in code and the base
 * open routine runs, becomes true once opening completes, and is cleared after the close routine.
 * Subscriptions end with the layout through DisposeLayoutWith. The logout button runs a coroutine
 * that gets a loader, logs out of the SDK and the server, and moves to the login view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MVP;
using GalvaTor;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using Object = UnityEngine.Object;


namespace Galnetix
{
    /// <summary>
    /// Each public field is bound to a child object by its TransformPath. Each On/Off pair sits
    /// under a UIToggleGroup, whose emitted toggle the handlers compare against the pair.
    /// </summary>
    public class OptionPopUpPresenter : AnimatorPresenterBase{
        // ------------------------------------------------------
        // view members
        // ------------------------------------------------------
        [TransformPath("AniRoot/Main")]
        public GameObject GameObject;

        [TransformPath("AniRoot/Main/Body/Controller/Control_a")]
        public UIToggle controllerPadToggle;

        [TransformPath("AniRoot/Main/Body/Controller/Control_b")]
        public UIToggle controllerLeverToggle;

        [TransformPath("AniRoot/Main/Body/Controller")]
        public UIToggleGroup controllerToggleGroup;

        [TransformPath("AniRoot/Main/Body/BackgroundMusic/Switch/On")]
        public UIToggle bgmOnToggle;
        [TransformPath("AniRoot/Main/Body/BackgroundMusic/Switch/Off")]
        public UIToggle bgmOffToggle;

        [TransformPath("AniRoot/Main/Body/BackgroundMusic/Switch")]
        public UIToggleGroup bgmToggleGroup;

        [TransformPath("AniRoot/Main/Body/SoundEffect/Switch/On")]
        public UIToggle soundEffectOnToggle;
        [TransformPath("AniRoot/Main/Body/SoundEffect/Switch/Off")]
        public UIToggle soundEffectOffToggle;

        [TransformPath("AniRoot/Main/Body/SoundEffect/Switch")]
        public UIToggleGroup soundEffectToggleGroup;

        [TransformPath("AniRoot/Main/Body/Vibrate/Switch/On")]
        public UIToggle vibrateOnToggle;
        [TransformPath("AniRoot/Main/Body/Vibrate/Switch/Off")]
        public UIToggle vibrateOffToggle;

        [TransformPath("AniRoot/Main/Body/Vibrate/Switch")]
        public UIToggleGroup vibrateToggleGroup;

        [TransformPath("AniRoot/Main/Body/Server/ServerButton")]
        public Button serverButton;

        [TransformPath("AniRoot/Main/Body/Server/LogoutButton")]
        public Button logoutButton;

        [TransformPath("AniRoot/Main/Body/Confirm")]
        public Button confirmButton;

        [TransformPath("AniRoot/Main/Body/TutoReset")]
        public Button tutoResetButton;

        [TransformPath("AniRoot/Main/Header/Title")]
        public TMPro.TextMeshProUGUI titleLabel;

        [TransformPath("AniRoot/Main/Body/Server/TitleLabel")]
        public Text serverNameLabel;

        [TransformPath("AniRoot/Main/Body/Server/ServerButton/Label")]
        public TMPro.TextMeshProUGUI serverButtonLabel;

        [TransformPath("AniRoot/Main/Body/Server/LogoutButton/Nomal/Label")]
        public TMPro.TextMeshProUGUI logoutLabel;

        [TransformPath("AniRoot/Main/Body/BackgroundMusic/Title/Label")]
        public TMPro.TextMeshProUGUI bgmLabel;

        [TransformPath("AniRoot/Main/Body/SoundEffect/Title/Label")]
        public TMPro.TextMeshProUGUI soundEffectLabel;

        [TransformPath("AniRoot/Main/Body/Vibrate/Title/Label")]
        public TMPro.TextMeshProUGUI vibrateLabel;

        [TransformPath("AniRoot/Main/Body/Controller/TitleLabel")]
        public TMPro.TextMeshProUGUI controllerTitleLabel;

        [TransformPath("AniRoot/Main/Body/Controller/Control_a/Label")]
        public TMPro.TextMeshProUGUI controllerPadLabel;

        [TransformPath("AniRoot/Main/Body/Controller/Control_b/Label")]
        public TMPro.TextMeshProUGUI controllerLeverLabel;

        [TransformPath("AniRoot/Main/Body/Confirm/Nomal/Label")]
        public TMPro.TextMeshProUGUI confirmLabel;

        /// <summary>
        /// False until OnLayoutBeforeOpen has finished. While it is false, toggle handlers return
        /// at once, so toggle events raised during Init or the open animation play no sound, save
        /// nothing and send nothing.
        /// </summary>
        private bool isReady;


        // ------------------------------------------------------
        // unity
        // ------------------------------------------------------
        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // Init runs before any subscription exists, so setting the initial toggle states
            // reaches no handler.
            Init();

            titleLabel.text = I18N.Get("OPTION:TITLE");
            serverNameLabel.text = I18N.Get("OPTION:SERVERNAME");
            serverButtonLabel.text = I18N.Get("OPTION:SERVER");
            logoutLabel.text = I18N.Get("OPTION:LOGOUT");

            bgmLabel.text = I18N.Get("OPTION:BGM");
            soundEffectLabel.text = I18N.Get("OPTION:SOUNDEFFECT");
            vibrateLabel.text = I18N.Get("OPTION:VIBRATE");

            controllerTitleLabel.text = I18N.Get("OPTION:CONTROLLER_TITLE");
            controllerLeverLabel.text = I18N.Get("OPTION:CONTROLLER_LEVER");
            controllerPadLabel.text = I18N.Get("OPTION:CONTROLLER_PAD");
            confirmLabel.text = I18N.Get("BUTTON_OK");

            // The lever toggle maps to AnalogueKey and the pad toggle to None, stored in
            // Global.g_Controller. The send runs for any emitted toggle, so a toggle matching
            // neither resends the unchanged value.
            controllerToggleGroup.ObserveToggleChanged()
                .Subscribe(toggle =>
                {
                    if (isReady == false)
                    {
                        return;
                    }
                    SoundManager.Instance.PlaySound("ef_002");

                    if (toggle == controllerLeverToggle)
                    {
                        Global.g_Controller = (int)EnumController.Skin.AnalogueKey;
                    }
                    else if (toggle == controllerPadToggle)
                    {
                        Global.g_Controller = (int)EnumController.Skin.None;
                    }

                    NetworkManager.Instance.TcpSendControllerType();
                }).DisposeLayoutWith(this);

            bgmToggleGroup.ObserveToggleChanged()
                .Subscribe(toggle =>
                {
                    if (isReady == false)
                    {
                        return;
                    }
                    SoundManager.Instance.PlaySound("ef_002");

                    // BGM is switched only fully on (1) or fully off (0); no level in between is
                    // set here.
                    if (toggle == bgmOnToggle)
                    {
                        OnChangeBGM(true);
                    }
                    else if (toggle == bgmOffToggle)
                    {
                        OnChangeBGM(false);
                    }
                }).DisposeLayoutWith(this);

            soundEffectToggleGroup.ObserveToggleChanged()
                .Subscribe(toggle =>
                {
                    if (isReady == false)
                    {
                        return;
                    }
                    // Unlike the BGM and controller handlers, this one plays no click sound.
                    // OnChangeSoundEffect plays one only when enabling, after the volume is back
                    // to 1, so disabling is silent.
                    if (toggle == soundEffectOnToggle)
                    {
                        OnChangeSoundEffect(true);
                    }
                    else if (toggle == soundEffectOffToggle)
                    {
                        OnChangeSoundEffect(false);
                    }
                }).DisposeLayoutWith(this);

            vibrateToggleGroup.ObserveToggleChanged()
                .Subscribe(toggle =>
                {
                    if (isReady == false)
                    {
                        return;
                    }
                    // No click sound here either, because OnChangeVibrate gives its own feedback
                    // for each choice.
                    if (toggle == vibrateOnToggle)
                    {
                        OnChangeVibrate(true);
                    }
                    else if (toggle == vibrateOffToggle)
                    {
                        OnChangeVibrate(false);
                    }
                }).DisposeLayoutWith(this);

            // Plays the click sound, requests Close, then disposes the emitted controlHolder, in
            // that order.
            confirmButton.OnClickAsObservableUntilOn(this)
                .Subscribe(controlHolder =>
                {
                    SoundManager.Instance.PlaySound("ef_002");
                    Close();
                    controlHolder.Dispose();
                }).DisposeLayoutWith(this);

            // Logout is a coroutine, so it is registered through AddOnClickCoroutine rather than a
            // plain click subscription.
            this.AddOnClickCoroutine(logoutButton, _onClickLogout);

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

            // Handlers become live only after the base open coroutine has completed.
            isReady = true;
        }

        public override IEnumerator OnLayoutBeforeClose(bool asInstant, bool asDestroyImmediate)
        {
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));

            // Cleared only after the base close routine has finished.
            isReady = false;
        }
        // ------------------------------------------------------
        // private methods
        // ------------------------------------------------------
        private IEnumerator _onClickLogout()
        {
            StarLoaderPresenter starLoader = null;
            SoundManager.Instance.PlaySound("ef_001");
            // Waits for UI.GetStarLoader to finish, with the loader handed back through the
            // callback, before any logout step starts.
            yield return MainThreadDispatcher.StartCoroutine(UI.GetStarLoader(
                _loader =>
                {
                    starLoader = _loader;
                }));

            // The SDK logout is called before the server logout, and nothing here waits on its
            // outcome.
            MsdkManager.Instance.Logout();

            // Wraps the callback-based NetworkManager.Logout in an observable, returning its
            // disposable from Create so it is released with the subscription. First takes the
            // first completion signal, and StartAsCoroutine lets this coroutine wait for it. An
            // error is only logged, and the coroutine then carries on to the pause and scene
            // transition.
            yield return Observable.Create<Unit>(
                    ob =>
                    {
                        return NetworkManager.Instance.Logout(
                            new ixtaro.CSLogout(),
                            onComplete: () =>
                            {
                                ob.OnNext(Unit.Default);
                            },
                            onError: ob.OnError
                        );
                    })
                .First()
                .StartAsCoroutine(
                    onResult: _ =>
                    {
                        Debug.Log("[OptionPopUpPresenter] Logged out.");
                    },
                    onError: ex =>
                    {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                    }
                );

            // A one-second pause comes after the logout attempt and before the move to the login
            // view.
            yield return new WaitForSeconds(1f);
            yield return MainThreadDispatcher.StartCoroutine(SceneTransitionManager.Instance.TransitToMLoginViewCoroutine());
        }

        private void Init()
        {
            // The controller toggles follow Global.g_Skin. A value other than None or AnalogueKey
            // matches no case and leaves both toggles as they were.
            switch (Global.g_Skin)
            {
                case (int)EnumController.Skin.None:
                    controllerPadToggle.isOn = true;
                    controllerLeverToggle.isOn = false;
                    break;
                case (int)EnumController.Skin.AnalogueKey:
                    controllerPadToggle.isOn = false;
                    controllerLeverToggle.isOn = true;
                    break;
            }

            var bgmVolume = ModelManager.Instance.BGMVolume;
            // Any positive stored volume shows as On, so 0.3 gives On, while 0 or below gives Off.
            // The same rule is applied to the sound-effect volume below.
            if (bgmVolume > 0f)
            {
                bgmOnToggle.isOn = true;
                bgmOffToggle.isOn = false;
            }
            else
            {
                bgmOnToggle.isOn = false;
                bgmOffToggle.isOn = true;
            }

            var seVolume = ModelManager.Instance.SEVolume;
            if (seVolume > 0f)
            {
                soundEffectOnToggle.isOn = true;
                soundEffectOffToggle.isOn = false;
            }
            else
            {
                soundEffectOnToggle.isOn = false;
                soundEffectOffToggle.isOn = true;
            }

            // The vibration pair mirrors the stored boolean directly.
            var isRequireVibration = ModelManager.Instance.IsRequireVibration;
            if (isRequireVibration)
            {
                vibrateOnToggle.isOn = true;
                vibrateOffToggle.isOn = false;
            }
            else
            {
                vibrateOnToggle.isOn = false;
                vibrateOffToggle.isOn = true;
            }
        }

        private void OnChangeBGM(bool isEnable)
        {
            if (isEnable)
            {
                // The stored value, which Init reads on the next open, and the live SoundManager
                // volume are set together, so the toggle state and what plays stay in line.
                ModelManager.Instance.BGMVolume = 1;
                SoundManager.Instance.SetBGMVolume(1);
            }
            else
            {
                ModelManager.Instance.BGMVolume = 0;
                SoundManager.Instance.SetBGMVolume(0);
            }
        }

        private void OnChangeSoundEffect(bool isEnable)
        {
            if (isEnable)
            {
                ModelManager.Instance.SEVolume = 1;
                SoundManager.Instance.SetSoundVolume(1);
                // Played after the volume is back to 1, so the confirmation sound is audible.
                SoundManager.Instance.PlaySound("ef_002");
            }
            else
            {
                ModelManager.Instance.SEVolume = 0;
                SoundManager.Instance.SetSoundVolume(0);
            }
        }

        private void OnChangeVibrate(bool isEnable)
        {
            // The setting is stored before any feedback. Enabling vibrates once with Vibrate(20),
            // while disabling plays the click sound in place of a vibration.
            ModelManager.Instance.IsRequireVibration = isEnable;

            if (isEnable)
            {
                Vibration.Vibrate(20);
            }
            else
            {
                SoundManager.Instance.PlaySound("ef_002");
            }
        }
    }
}
