/*
 * Runs the login screen. It fades a mask, shows three start buttons, and runs coroutine login
 * flows. These sign in through MsdkManager (QQ, WX, or stored local info) or as a guest with the
 * device identifier, then log in or sign up on the game server through NetworkManager. On open it
 * either asks which account to use or starts _generalLoginSequence, which tries a silent login and
 * binds the buttons. The Msdk flows keep one order: open a CharacterLoaderPresenter modal,
 * authenticate, cache the user's info, call LoginOrSignupWithMsdk, offer a device-kick retry, wait
 * for ModelManager.IsLogin, then close. Most flows share the takenEx and characterLoader fields
 * and reset them when they start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galnetix;
using MVP;
using UniRx;
using ixtaro;

public class TencentLoginPresenter : UIPresenter
{
    [TransformPath("Button_startAsGuest"), PlayAudioOnClick("ef_001")]
    public Button guestStartButton;

    [TransformPath("Button_startWithQQ"), PlayAudioOnClick("ef_001")]
    public Button qqStartButton;

    [TransformPath("Button_startWithWX"), PlayAudioOnClick("ef_001")]
    public Button wxStartButton;

    [TransformPath("image_fadeInOut")]
    public Animator fadeMaskAnimator;
    
    [TransformPath("LoginID")]
    public Text loginIdText;

    /// <summary>
    /// Holds the error from the step that just ran in the QQ, guest, local-info and switch-user
    /// flows. Callbacks write it and the flow checks it after each yield. Each of those flows sets
    /// it to null first, so an error left from an earlier run cannot end the new one.
    /// </summary>
    private Exception takenEx;
    /// <summary>
    /// Holds the loader modal opened at the start of those flows. Each exit path removes it if it
    /// was obtained, which is why it is checked for null before UI.Remove.
    /// </summary>
    private CharacterLoaderPresenter characterLoader;


    /// <summary>
    /// Only sets interactable on the three buttons. Visibility is separate and is set through
    /// SetActive in _setLoginButtonVisiblity.
    /// </summary>
    public void EnableStartButton()
    {
        guestStartButton.interactable = true;
        wxStartButton.interactable = true;
        qqStartButton.interactable = true;
    }

    /// <summary>
    /// Plays fadeIn at once and returns an observable that polls layer 0 every frame. It emits the
    /// first state info in which fadeIn has reached normalizedTime 1.0 or more with no transition
    /// running, then completes. Play runs when FadeIn is called, not on subscribe, so a late
    /// subscriber can match an already finished state on its first poll.
    /// </summary>
    public IObservable<AnimatorStateInfo> FadeIn()
    {
        fadeMaskAnimator.Play("fadeIn");
        // The IsName test stops a frame that still reports the previous state, whose
        // normalizedTime may already be 1 or more, from ending the wait. The transition test waits
        // for blending to end.
        return Observable.EveryUpdate()
            .Select(_ => fadeMaskAnimator.GetCurrentAnimatorStateInfo(0))
            .Where(stateInfo => stateInfo.IsName("fadeIn") && stateInfo.normalizedTime >= 1.0f && !fadeMaskAnimator.IsInTransition(0))
            .First();
    }

    public void ShowImmediate()
    {
        // Starts fadeIn at normalizedTime 1.0 on layer 0, so it jumps straight to the end pose
        // without animating.
        fadeMaskAnimator.Play("fadeIn", 0, 1.0f);
    }

    /// <summary>
    /// Works like FadeIn for the fadeOut state, with the same early Play and the same per-frame
    /// completion test.
    /// </summary>
    public IObservable<AnimatorStateInfo> FadeOut()
    {
        fadeMaskAnimator.Play("fadeOut");
        return Observable.EveryUpdate()
            .Select(_ => fadeMaskAnimator.GetCurrentAnimatorStateInfo(0))
            .Where(stateInfo => stateInfo.IsName("fadeOut") && stateInfo.normalizedTime >= 1.0f && !fadeMaskAnimator.IsInTransition(0))
            .First();
    }

    public override IEnumerator OnLayoutBeforeDeploy()
    {
        // The buttons start hidden. Only _bindLoginButton shows them, once a login path leaves the
        // choice to the user.
        _setLoginButtonVisiblity(false);
        yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());
    }

    public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
    {
        SoundManager.Instance.PlayBGM("bg_main_001");
        NetworkDevelopPanel.Instance.isHostSwapperVisible = true;

        // The base open finishes first, then there is a fixed 0.5 second pause before any prompt
        // or login attempt.
        yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

        yield return new WaitForSeconds(0.5f);

        // When Msdk asks for an account choice at wakeup, the user picks one. Confirm passes
        // switchToLaunchUser true to _tryUpSwitchUserWithLocalInfo and deny passes false.
        if (MsdkManager.Instance.IsNeedSelectAccountOnWakeup)
        {
            UI.ConfirmWindow(
                message         : I18N.Get("LOGIN:YOU_MAY_LOGGED_IN_THIS_GAME_BEFORE_PLEASE_SELECT_ACCOUNT_TO_USE"),
                onConfirm       : () =>
                {
                    MainThreadDispatcher.StartCoroutine(
                        _tryUpSwitchUserWithLocalInfo(
                            switchToLaunchUser : true,
                            onError: (Exception ex) =>
                            {
                                // If the switch reports a failure through onError, the code falls
                                // back to the manual buttons. A switch that succeeds ends by
                                // closing the presenter instead.
                                _bindLoginButton();
                            }
                        )
                    );
                },
                onDeny          : () =>
                {
                    MainThreadDispatcher.StartCoroutine(
                        _tryUpSwitchUserWithLocalInfo(
                            switchToLaunchUser : false,
                            onError: (Exception ex) =>
                            {
                                _bindLoginButton();
                            }
                        )
                    );
                },
                confirmButtonText   : I18N.Get("LOGIN:USE_PASSED_ACCOUNT"),
                denyButtonText      : I18N.Get("LOGIN:USE_LOCAL_ACCOUNT")
            );
        }
        else
        {
            _generalLoginSequence();
        }
    }

    public override IEnumerator OnLayoutBeforeClose(bool asInstant, bool asDestroyImmediate)
    {
        // Hides the host swapper that OnLayoutBeforeOpen showed, before the base close runs.
        NetworkDevelopPanel.Instance.isHostSwapperVisible = false;
        yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));
    }

    /// <summary>
    /// If Msdk already holds a login, this starts a silent login with the stored info while the
    /// long pending term is infinite. The default term comes back through onError on a reported
    /// failure, or when the coroutine's observable emits at its end. The buttons are bound right
    /// away in every case, so they show while the silent attempt is still running.
    /// </summary>
    private void _generalLoginSequence()
    {
        if (MsdkManager.Instance.IsLogin)
        {
            NetworkManager.Instance.SetLongPendingTermToInfinite();

            _tryUpLoginWithLocalInfo(
                onError: (Exception ex) =>
                {
                    NetworkManager.Instance.SetLongPendingTermToDefault();
                }
            )
                .ToObservable()
                .Subscribe(
                    _ =>
                    {
                        NetworkManager.Instance.SetLongPendingTermToDefault();
                    }
                );
        }
        
        _bindLoginButton();
    }

    /// <summary>
    /// Shows the three buttons and attaches a click coroutine to each. It is called from
    /// _generalLoginSequence and from the onError callbacks of the account-choice prompt.
    /// </summary>
    private void _bindLoginButton()
    {
        _setLoginButtonVisiblity(true);
        this.AddOnClickCoroutine(qqStartButton, _onClickQQLogin);
        this.AddOnClickCoroutine(wxStartButton, _onClickWXLogin);
        this.AddOnClickCoroutine(guestStartButton, _onClickGuestLogin);
    }

    /// <summary>
    /// SetActive hides or shows the button objects themselves, not just their interactable state.
    /// </summary>
    private void _setLoginButtonVisiblity(bool asVisible)
    {
        qqStartButton.gameObject.SetActive(asVisible);
        wxStartButton.gameObject.SetActive(asVisible);
        guestStartButton.gameObject.SetActive(asVisible);
    }

    /// <summary>
    /// Opens NicknameConfigurePresenter on the modal layer and turns it into the nickname stream it
    /// reports when it closes. The login calls get it as a method group, so the modal opens only if
    /// and when the callee invokes it.
    /// </summary>
    private IObservable<string> _getNickNameFromModalWindow() {
        return UI.GetAsync<NicknameConfigurePresenter>(UIManager.UILayer.MODAL_WINDOW)
			.SelectMany(modal => modal.ObserveGetNicknameAndBeingClosed());
    }

    /// <summary>
    /// Each call site passes its own errorLocationIdentifier. For example, a TimeoutException
    /// passed with 101001 logs the exception and NETWORK_ERROR_HAS_OCCOURED_WITH_ERROR_CODE_101001,
    /// then shows the localized template formatted with 101001.
    /// </summary>
    private void _popupCommonNetworkError(Exception ex, int errorLocationIdentifier)
    {
        MsdkInvalidAuthException msdkEx = ex as MsdkInvalidAuthException;
        if (msdkEx != null && (msdkEx.Flag == 1001 || msdkEx.Flag == 2002))
        {
            // 로그인 실패 아이디, 연결된 네트워크 없음은 기존 정보에 포함되어 있으니, 팝업을 출력하지 않음
        }
        else
        {
            Debug.LogException(ex);
            Debug.LogError(string.Format("NETWORK_ERROR_HAS_OCCOURED_WITH_ERROR_CODE_{0}", errorLocationIdentifier));
            UI.MessageWindow(
                message: string.Format(I18N.Get("NETWORK_ERROR_HAS_OCCOURED_WITH_ERROR_CODE_{0}"), errorLocationIdentifier)
            );
        }
    }

    /// <summary>
    /// Flow for the QQ button. ToYieldInstruction hands errors to the callbacks instead of throwing
    /// into this coroutine, so each step writes takenEx and the flow checks it after the yield.
    /// Codes 101001, 101002 and 101003 mark the login, info-cache and server steps.
    /// </summary>
    private IEnumerator _onClickQQLogin()
    {
        takenEx = null;
        characterLoader = null;

        // The loader opens before the first network step so that it covers the whole flow.
        yield return UI.GetAsync<CharacterLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW)
            .ToYieldInstruction(loader => {
                characterLoader = loader;
            });

        yield return MsdkManager.Instance.QQLoginAsObservable()
            .ToYieldInstruction(
                ack => { },
                ex => { takenEx = ex; }
            );

        // The server login has not run yet at this point, so a failed QQ login only logs out of
        // Msdk before the popup.
        if (takenEx != null)
        {
            MsdkManager.Instance.Logout();

            _popupCommonNetworkError(takenEx, 101001);
            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }

        // If the cache succeeds but CurrentLoginInfo is still null, an MsdkException is raised.
        // That null case then takes the same exit as a failed cache.
        yield return MsdkManager.Instance.CacheMyQQInfoAsObservable()
            .ToYieldInstruction(
                ack => {
                    if (MsdkManager.Instance.CurrentLoginInfo.Value == null)
                    {
                        takenEx = new MsdkException("Failing getting my info from qq");
                    }
                },
                ex => { takenEx = ex; }
            );

        if (takenEx != null)
        {
            MsdkManager.Instance.Logout();

            _popupCommonNetworkError(takenEx, 101002);
            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }
        
        // The open_id becomes the server loginId and the Msdk token list is turned into
        // AuthToken[]. On success _onLoggedIn reads the tutorial number from the ack.
        NetworkManager.Instance.loginId = MsdkManager.Instance.CurrentLoginInfo.Value.open_id;
        yield return NetworkManager.Instance.LoginOrSignupWithMsdk(
                    NetworkManager.Instance.loginId,
                    false,
                    _getNickNameFromModalWindow,
                    MsdkManager.Instance.LoginPlatformNotifyType,
                    _normalizeToken(MsdkManager.Instance.CurrentLoginInfo.Value.token)
                )
            .ToYieldInstruction(
                _onLoggedIn,
                ex => { takenEx = ex; }
            );
 
        // Iterator methods cannot take ref parameters. So _kickingRoutineWithMsdk returns a new
        // error through its first callback and a decline through its second, and hasBreak records
        // the decline.
        bool hasBreak = false;
        yield return MainThreadDispatcher.StartCoroutine(_kickingRoutineWithMsdk(takenEx, 
            (Exception ex)=>
            {
                takenEx = ex;    
            },
            ()=>
            {
                hasBreak = true;    
            }));

        // After a declined kick the flow only removes the loader and ends. It shows no message and
        // does not log out or disconnect.
        if (hasBreak)
        {
            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }

        
        // Server-stage failures log out and disconnect. A BnbNetworkException's Message is used as
        // the I18N key for the window, and any other error goes to _popupCommonNetworkError with
        // 101003.
        if (takenEx != null)
        {
            MsdkManager.Instance.Logout();
            NetworkManager.Instance.DisconnectMainServer();

            BnbNetworkException bnbEx = takenEx as BnbNetworkException;
            if (bnbEx != null)
            {
                UI.MessageWindow(
                    message: I18N.Get(takenEx.Message)
                );
            }
            else
            {
                _popupCommonNetworkError(takenEx, 101003);
            }

            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }

        // A successful server call is not final here. The flow waits for the first true from
        // ModelManager.IsLogin before it hides the buttons and closes.
        yield return Singleton<ModelManager>.Instance.IsLogin
            .Where(isLoggedIn => isLoggedIn)
            .First()
            .ToYieldInstruction();

        _setLoginButtonVisiblity(false);
        
        if (characterLoader != null) {
            UI.Remove(characterLoader);
        }

        yield return MainThreadDispatcher.StartCoroutine(_onClose());
    }

    /// <summary>
    /// Follows the QQ flow's sequence with the WX calls and codes 102001, 102002 and 102003. If WX
    /// is not installed, it waits for the notice to be accepted and ends before opening a loader.
    /// Its error and loader are locals that hide the shared fields, so takenEx and characterLoader
    /// stay untouched. A failed WX login also disconnects from the main server.
    /// </summary>
    private IEnumerator _onClickWXLogin()
    {
        if (MsdkManager.Instance.IsWXInstallated() == false)
        {
            yield return UI.ObserveNotificationAccepted(message: I18N.Get("PLEASE_INSTALL_WECHAT_BEFORE_LOGIN_VIA_WECHAT")).ToYieldInstruction();
            yield break;
        }

        Exception takenEx = null;
        CharacterLoaderPresenter characterLoader = null;

        yield return UI.GetAsync<CharacterLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW)
            .ToYieldInstruction(loader => {
                characterLoader = loader;
            });

        yield return MsdkManager.Instance.WXLoginAsObservable()
            .ToYieldInstruction(
                ack => { },
                ex => { takenEx = ex; }
            );

        if (takenEx != null)
        {
            MsdkManager.Instance.Logout();
            NetworkManager.Instance.DisconnectMainServer();

            _popupCommonNetworkError(takenEx, 102001);
            if (characterLoader != null) {
                UI.Remove(characterLoader);   
            }
            
            yield break;
        }

        yield return MsdkManager.Instance.CacheMyWXInfoAsObservable()
            .ToYieldInstruction(
                ack => {
                    if (MsdkManager.Instance.CurrentLoginInfo.Value == null)
                    {
                        takenEx = new MsdkException("Failing getting my info from wx");
                    }
                },
                ex => { takenEx = ex; }
            );
        
        if (takenEx != null)
        {
            MsdkManager.Instance.Logout();

            _popupCommonNetworkError(takenEx, 102002);
            if (characterLoader != null) {
                UI.Remove(characterLoader);   
            }
            
            yield break;
        }

        NetworkManager.Instance.loginId = MsdkManager.Instance.CurrentLoginInfo.Value.open_id;
        yield return NetworkManager.Instance.LoginOrSignupWithMsdk(
                    NetworkManager.Instance.loginId,
                    false,
                    _getNickNameFromModalWindow,
                    MsdkManager.Instance.LoginPlatformNotifyType,
                    _normalizeToken(MsdkManager.Instance.CurrentLoginInfo.Value.token)
                )
            .ToYieldInstruction(
                _onLoggedIn,
                ex => { takenEx = ex; }
            );
 
        bool hasBreak = false;
        // The lambdas capture this run's locals, so the kick outcome updates the local takenEx
        // checked below.
        yield return MainThreadDispatcher.StartCoroutine(_kickingRoutineWithMsdk(takenEx, 
            (Exception ex)=>
            {
                takenEx = ex;    
            },
            ()=>
            {
                hasBreak = true;    
            }));

        if (hasBreak)
        {
            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }
        
        // Server-stage failures are handled as in the QQ flow, with code 102003.
        if (takenEx != null)
        {
            MsdkManager.Instance.Logout();
            NetworkManager.Instance.DisconnectMainServer();

            BnbNetworkException bnbEx = takenEx as BnbNetworkException;
            if (bnbEx != null)
            {
                UI.MessageWindow(
                    message: I18N.Get(takenEx.Message)
                );
            }
            else
            {
                _popupCommonNetworkError(takenEx, 102003);
            }
            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }

        yield return Singleton<ModelManager>.Instance.IsLogin
            .Where(isLoggedIn => isLoggedIn)
            .First()
            .ToYieldInstruction();

        _setLoginButtonVisiblity(false);
        
        if (characterLoader != null) {
            UI.Remove(characterLoader);
        }

        yield return MainThreadDispatcher.StartCoroutine(_onClose());
    }
    
    /// <summary>
    /// Acts only on a BnbNetworkException whose ErrorNum is EC_USER_DEVICE_NOT_MATCH. For null or
    /// any other error it returns at once and calls neither callback, so the caller keeps its own
    /// error. Otherwise it shows the last device name, or an empty string when the field is not
    /// specified, and asks the user to confirm. Confirming repeats LoginOrSignupWithMsdk with true
    /// as the second argument and reports the result, null on success, through onExChanged.
    /// Declining calls onBreak.
    /// </summary>
    private IEnumerator _kickingRoutineWithMsdk(Exception takenEx, Action<Exception> onExChanged, Action onBreak)
    {
        if (takenEx != null && takenEx is BnbNetworkException
            && (takenEx as BnbNetworkException).ErrorNum == protocolib.ErrorNum.EC_USER_DEVICE_NOT_MATCH)
        {
            BnbNetworkException bnbEx = takenEx as BnbNetworkException;
            // The ack is read as SCLogin. last_device_name is used only when its Specified flag is
            // set.
            SCLogin bnbAck = bnbEx.Ack as SCLogin;
            string deviceName = bnbAck.last_device_nameSpecified ? bnbAck.last_device_name : string.Empty;

            bool isConfirmedToKick = false;

            yield return UI.ObserveConfirm(
                    message: string.Format(I18N.Get("YOUR_ACCOUNT_LOGGED_IN_BEFORE_WITH_DEVICE_THAT_NAMED_{0}"), deviceName)
                )
                .ToYieldInstruction(isConfirmed => isConfirmedToKick = isConfirmed);

            if (isConfirmedToKick)
            {
                // The parameter is a copy, so clearing it here changes only this routine's view.
                // The caller learns the new value through onExChanged below.
                takenEx = null;
                NetworkManager.Instance.loginId = MsdkManager.Instance.CurrentLoginInfo.Value.open_id;
                yield return NetworkManager.Instance.LoginOrSignupWithMsdk(
                            NetworkManager.Instance.loginId,
                            true,
                            _getNickNameFromModalWindow,
                            MsdkManager.Instance.LoginPlatformNotifyType,
                            _normalizeToken(MsdkManager.Instance.CurrentLoginInfo.Value.token)
                        )
                    .ToYieldInstruction(
                        _onLoggedIn,
                        ex => { takenEx = ex; }
                    );

                onExChanged(takenEx);
            }
            else
            {
                onBreak();
            }
        }
    }

    /// <summary>
    /// Flow for the guest button. It sets loginId to SystemInfo.deviceUniqueIdentifier, calls
    /// MsdkManager.Logout, then calls LoginOrSignup with true as its second argument. It has no
    /// kick prompt, so any server error ends the flow: BnbNetworkException shows its Message as an
    /// I18N key, and other errors show code 103001.
    /// </summary>
    private IEnumerator _onClickGuestLogin()
    {
        takenEx = null;
        characterLoader = null;

        yield return UI.GetAsync<CharacterLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW)
            .ToYieldInstruction(loader => {
                characterLoader = loader;
            });

        NetworkManager.Instance.loginId = SystemInfo.deviceUniqueIdentifier;
        MsdkManager.Instance.Logout();
        yield return NetworkManager.Instance.LoginOrSignup(NetworkManager.Instance.loginId, true, _getNickNameFromModalWindow)
            .ToYieldInstruction(
                _onLoggedIn,
                ex => { takenEx = ex; }
            );
        
        // A failed guest login logs out and disconnects before showing the error.
        if (takenEx != null)
        {
            MsdkManager.Instance.Logout();
            NetworkManager.Instance.DisconnectMainServer();

            BnbNetworkException bnbEx = takenEx as BnbNetworkException;
            if (bnbEx != null)
            {
                UI.MessageWindow(
                    message: I18N.Get(takenEx.Message)
                );
            }
            else
            {
                _popupCommonNetworkError(takenEx, 103001);
            }
            if (characterLoader != null) {
                UI.Remove(characterLoader);   
            }
            
            yield break;
        }

        yield return Singleton<ModelManager>.Instance.IsLogin
            .Where(isLoggedIn => isLoggedIn)
            .First()
            .ToYieldInstruction();

        _setLoginButtonVisiblity(false);
        
        if (characterLoader != null) {
            UI.Remove(characterLoader);   
        }

        yield return MainThreadDispatcher.StartCoroutine(_onClose());
    }

    /// <summary>
    /// Silent login with stored Msdk info, started by _generalLoginSequence. Failures before the
    /// server login are logged and end with an Msdk logout and no message window. After the server
    /// login it uses the same kick and error handling as the QQ flow, with code 104003.
    /// </summary>
    private IEnumerator _tryUpLoginWithLocalInfo(Action<Exception>onError = null)
    {
        // A null onError is replaced with one that logs, so the later onError calls need no null
        // check.
        onError = onError ?? ((Exception ex) =>
        {
            Debug.LogException(ex);
            Debug.LogError(ex);
        });

        takenEx = null;
        characterLoader = null;

        yield return UI.GetAsync<CharacterLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW)
            .ToYieldInstruction(loader => {
                characterLoader = loader;
            });

        // An error from WGLoginWithLocalInfoAsObservable is recorded and also passed to onError.
        yield return MsdkManager.Instance.WGLoginWithLocalInfoAsObservable()
            .ToYieldInstruction(
                ack => { },
                ex =>
                {
                    takenEx = ex;
                    onError(ex);
                }
            );
        
        if (takenEx != null)
        {
            Debug.LogException(takenEx);
            MsdkManager.Instance.Logout();

            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }

        // The cache follows the login platform: QQ or QQHall uses the QQ cache and WX uses the WX
        // cache. With neither flag set, no cache runs and CurrentLoginInfo is used as it is.
        if (MsdkManager.Instance.IsLoginWithQQ || MsdkManager.Instance.IsLoginWithQQHall)
        {
            yield return MsdkManager.Instance.CacheMyQQInfoAsObservable()
                .ToYieldInstruction(
                    ack => {
                        if (MsdkManager.Instance.CurrentLoginInfo.Value == null)
                        {
                            takenEx = new MsdkException("Failing getting my info from qq");
                        }
                    },
                    ex =>
                    {
                        takenEx = ex;
                        onError(ex);
                    }
                );
        }
            
        else if (MsdkManager.Instance.IsLoginWithWX)
        {
            yield return MsdkManager.Instance.CacheMyWXInfoAsObservable()
                .ToYieldInstruction(
                    ack => {
                        if (MsdkManager.Instance.CurrentLoginInfo.Value == null)
                        {
                            takenEx = new MsdkException("Failing getting my info from wx");
                        }
                    },
                    ex =>
                    {
                        takenEx = ex;
                        onError(ex);
                    }
                );
        }

        // As before the cache, failures here are logged and end with a logout and no window,
        // leaving the buttons that _generalLoginSequence bound.
        if (takenEx != null)
        {
            Debug.LogException(takenEx);
            MsdkManager.Instance.Logout();
            
            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }

        NetworkManager.Instance.loginId = MsdkManager.Instance.CurrentLoginInfo.Value.open_id;
        yield return NetworkManager.Instance.LoginOrSignupWithMsdk(
                    NetworkManager.Instance.loginId,
                    false,
                    _getNickNameFromModalWindow,
                    MsdkManager.Instance.LoginPlatformNotifyType,
                    _normalizeToken(MsdkManager.Instance.CurrentLoginInfo.Value.token)
                )
            .ToYieldInstruction(
                _onLoggedIn,
                ex =>
                {
                    takenEx = ex;
                    onError(ex);
                }
            );
 
        bool hasBreak = false;
        yield return MainThreadDispatcher.StartCoroutine(_kickingRoutineWithMsdk(takenEx, 
            (Exception ex)=>
            {
                takenEx = ex;    
            },
            ()=>
            {
                hasBreak = true;    
            }));

        if (hasBreak)
        {
            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }
        
        // Server-stage failures are handled as in the button flows, with code 104003.
        if (takenEx != null)
        {
            MsdkManager.Instance.Logout();
            NetworkManager.Instance.DisconnectMainServer();
         
            BnbNetworkException bnbEx = takenEx as BnbNetworkException;
            if (bnbEx != null)
            {
                UI.MessageWindow(
                    message: I18N.Get(takenEx.Message)
                );
            }
            else
            {
                _popupCommonNetworkError(takenEx, 104003);
            }

            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }

        yield return Singleton<ModelManager>.Instance.IsLogin
            .Where(isLoggedIn => isLoggedIn)
            .First()
            .ToYieldInstruction();

        _setLoginButtonVisiblity(false);

        if (characterLoader != null) {
            UI.Remove(characterLoader);
        }

        yield return MainThreadDispatcher.StartCoroutine(_onClose());
    }

    /// <summary>
    /// Same shape as _tryUpLoginWithLocalInfo, but it starts with
    /// SwitchUserAsObservable(switchToLaunchUser) and uses code 105003. The MsdkException raised
    /// for a missing login info is also passed to onError, which OnLayoutBeforeOpen uses to show
    /// and bind the buttons.
    /// </summary>
    private IEnumerator _tryUpSwitchUserWithLocalInfo(bool switchToLaunchUser, Action<Exception> onError)
    {
        onError = onError ?? ((Exception ex) =>
        {
            Debug.LogException(ex);
            Debug.LogError(ex);
        });

        takenEx = null;
        characterLoader = null;

        yield return UI.GetAsync<CharacterLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW)
            .ToYieldInstruction(loader => {
                characterLoader = loader;
            });

        // switchToLaunchUser carries the choice made in the OnLayoutBeforeOpen prompt.
        yield return MsdkManager.Instance.SwitchUserAsObservable(switchToLaunchUser)
            .ToYieldInstruction(
                ack => { },
                ex =>
                {
                    takenEx = ex;
                    onError(ex);
                }
            );
        
        if (takenEx != null)
        {
            Debug.LogException(takenEx);
            MsdkManager.Instance.Logout();

            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }

        if (MsdkManager.Instance.IsLoginWithQQ || MsdkManager.Instance.IsLoginWithQQHall)
        {
            yield return MsdkManager.Instance.CacheMyQQInfoAsObservable()
                .ToYieldInstruction(
                    ack => {
                        if (MsdkManager.Instance.CurrentLoginInfo.Value == null)
                        {
                            takenEx = new MsdkException("Failing getting my info from qq");
                            onError(takenEx);
                        }
                    },
                    ex =>
                    {
                        takenEx = ex;
                        onError(ex);
                    }
                );
        }
            
        else if (MsdkManager.Instance.IsLoginWithWX)
        {
            yield return MsdkManager.Instance.CacheMyWXInfoAsObservable()
                .ToYieldInstruction(
                    ack => {
                        if (MsdkManager.Instance.CurrentLoginInfo.Value == null)
                        {
                            takenEx = new MsdkException("Failing getting my info from wx");
                            onError(takenEx);
                        }
                    },
                    ex =>
                    {
                        takenEx = ex;
                        onError(ex);
                    }
                );
        }

        if (takenEx != null)
        {
            Debug.LogException(takenEx);
            MsdkManager.Instance.Logout();
            
            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }

        NetworkManager.Instance.loginId = MsdkManager.Instance.CurrentLoginInfo.Value.open_id;
        yield return NetworkManager.Instance.LoginOrSignupWithMsdk(
                    NetworkManager.Instance.loginId,
                    false,
                    _getNickNameFromModalWindow,
                    MsdkManager.Instance.LoginPlatformNotifyType,
                    _normalizeToken(MsdkManager.Instance.CurrentLoginInfo.Value.token)
                )
            .ToYieldInstruction(
                _onLoggedIn,
                ex =>
                {
                    takenEx = ex;
                    onError(ex);
                }
            );
 
        bool hasBreak = false;
        yield return MainThreadDispatcher.StartCoroutine(_kickingRoutineWithMsdk(takenEx, 
            (Exception ex)=>
            {
                takenEx = ex;    
            },
            ()=>
            {
                hasBreak = true;    
            }));

        if (hasBreak)
        {
            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }
        
        // Server-stage failures are handled as in the silent login, with an extra exception log
        // and code 105003.
        if (takenEx != null)
        {
            Debug.LogException(takenEx);
            MsdkManager.Instance.Logout();
            NetworkManager.Instance.DisconnectMainServer();

            BnbNetworkException bnbEx = takenEx as BnbNetworkException;
            if (bnbEx != null)
            {
                UI.MessageWindow(
                    message: I18N.Get(takenEx.Message)
                );
            }
            else
            {
                _popupCommonNetworkError(takenEx, 105003);
            }
            
            if (characterLoader != null) {
                UI.Remove(characterLoader);
            }
            
            yield break;
        }

        yield return Singleton<ModelManager>.Instance.IsLogin
            .Where(isLoggedIn => isLoggedIn)
            .First()
            .ToYieldInstruction();

        _setLoginButtonVisiblity(false);

        if (characterLoader != null) {
            UI.Remove(characterLoader);
        }

        yield return MainThreadDispatcher.StartCoroutine(_onClose());
    }

    /// <summary>
    /// Maps each Msdk.TokenRet to an AuthToken with the same type and value and keeps list order.
    /// For example, two tokens in the list give a two-element array in the same order. An empty
    /// list gives an empty array, and a null list makes Select throw ArgumentNullException.
    /// </summary>
    private AuthToken[] _normalizeToken(List<Msdk.TokenRet> tokens)
    {
        return tokens.Select(token =>
            {
                var authToken = new AuthToken();
                authToken.token_type = token.type;
                authToken.token_value = token.value;

                return authToken;
            })
        .ToArray();
    }

	/// <summary>
	/// Ack handler passed to every login call in this presenter. With no UITutorial instance it
	/// does nothing, not even the type check. Otherwise it reads user.current_tutorial_id from an
	/// SCLogin or SCSignup ack and throws InvalidProgramException for any other ack type.
	/// </summary>
	private void _onLoggedIn(object ack)
	{
		// 튜토리얼 번호를 로그인서버에서 받아온 값으로 셋팅한다.
		if (UITutorial.Instance != null)
		{
			int tutorialId = 0;
			if (ack is SCLogin)
			{
				SCLogin loginAck = ack as SCLogin;
				tutorialId = loginAck.user.current_tutorial_id;
			}
			else if (ack is SCSignup)
			{
				SCSignup signupAck = ack as SCSignup;
				tutorialId = signupAck.user.current_tutorial_id;
			}
			else
			{
				throw new InvalidProgramException("Unexpected ack : " + ack.GetType());
			}

			UITutorial.Instance.InitTutorialNumber(tutorialId);
		}
	}

    /// <summary>
    /// Wraps Close in a coroutine so each flow can yield on it through
    /// MainThreadDispatcher.StartCoroutine as its last step.
    /// </summary>
    IEnumerator _onClose()
    {
        Close();
        yield break;
    }
}
