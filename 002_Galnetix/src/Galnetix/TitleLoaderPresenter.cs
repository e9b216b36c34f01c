/*
 * Drives the title screen: three start buttons, a loading indicator, a progress label and a fade
 * mask animator. Awake disables the guest button and hides the loading and touch prompts;
 * EnableStartButton later hides loading and enables all three buttons. FadeIn and FadeOut start an
 * animator state and return observables that complete once it has played through, and the click
 * observables expose the buttons to the caller.
 */
namespace Galnetix
{
    using MVP;
    using System;
    using TMPro;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public class TitleLoaderPresenter : MonoPresenter, IProgress<float>
    {
        [TransformPath("LoadingFactor")]
        public Text loadingFactor;

        [TransformPath("Image_background/Button_startAsGuest")]
        public Button guestStartButton;

        [TransformPath("Image_background/Button_startWithQQ")]
        public Button qqStartButton;

        [TransformPath("Image_background/Button_startWithWX")]
        public Button wxStartButton;

        [TransformPath("image_fadeInOut")]
        public Image fadeMask;

        [TransformPath("Image_background/loadingBack")]
        public GameObject loading;

        [TransformPath("Image_background/TouchToStart")]
        public GameObject touchToStart;

        [TransformPath("image_fadeInOut")]
        public Animator fadeMaskAnimator;

        //로그인 회원번호(Id) 출력.
        [TransformPath("LoginID")]
        public Text loginIdText;

        public virtual void Awake()
        {
            guestStartButton.interactable = false;
            loading.SetActive(false);
            touchToStart.SetActive(false);
            // Shows NetworkManager's loginId as soon as the presenter wakes.
            loginIdText.text = NetworkManager.Instance.loginId;
        }

        public void EnableStartButton()
        {
            this.loading.SetActive(false);
            this.guestStartButton.interactable = true;
            this.wxStartButton.interactable = true;
            this.qqStartButton.interactable = true;
        }

        public IObservable<AnimatorStateInfo> FadeIn()
        {
            fadeMaskAnimator.Play("fadeIn");

            // Polls the animator's layer 0 state each frame. It emits once and then completes when
            // the fadeIn state reaches normalized time 1 with no transition running.
            return Observable.EveryUpdate()
                .Select(_ => fadeMaskAnimator.GetCurrentAnimatorStateInfo(0))
                .Where(stateInfo => stateInfo.IsName("fadeIn") && stateInfo.normalizedTime >= 1.0f && !fadeMaskAnimator.IsInTransition(0))
                .First();
        }

        public void ShowImmediate()
        {
            // Starts fadeIn at normalized time 1, jumping to its final frame without playing it.
            fadeMaskAnimator.Play("fadeIn", 0, 1f);
        }

        public IObservable<AnimatorStateInfo> FadeOut()
        {
            fadeMaskAnimator.Play("fadeOut");

            // Same completion test as FadeIn, for the fadeOut state.
            return Observable.EveryUpdate()
                .Select(_ => fadeMaskAnimator.GetCurrentAnimatorStateInfo(0))
                .Where(stateInfo => stateInfo.IsName("fadeOut") && stateInfo.normalizedTime >= 1.0f && !fadeMaskAnimator.IsInTransition(0))
                .First();
        }

        #region ProgressBar
        public void Report(float factor)
        {
            // Skipped when the label is absent. The factor is rounded to the nearest percent, so
            // 0.426 shows "43 %".
            if (this.loadingFactor != null)
                this.loadingFactor.text = string.Format("{0} %", Mathf.RoundToInt(factor * 100));
        }
        #endregion

        #region UiEvent
        public IObservable<Unit> ObserveGuestStartButtonClick()
        {
            return this.guestStartButton.OnClickAsObservable();
        }

        public IObservable<Unit> ObserveQQStartButtonClick()
        {
            return this.qqStartButton.OnClickAsObservable();
        }

        public IObservable<Unit> ObserveWXStartButtonClick()
        {
            return this.wxStartButton.OnClickAsObservable();
        }

        #endregion

    }
}
