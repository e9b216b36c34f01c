/*
 * After login, this waits for the first error on the main server connection, logs it, and asks
 * whether to retry. On yes, _askRetry shows a loading modal, runs Relogin, and removes the modal.
 * It then calls _subscribe again, because each watch takes only one error. If any step fails, the
 * modal is removed and the question is asked again: yes retries and no quits the application.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Galnetix;
using MVP;

[DisallowMultipleComponent]
public class NetworkErrorReactor : MonoBehaviour
{
#region MonoBehaviour
    void Start()
    {
        _subscribe();
    }
#endregion

    void _subscribe()
    {
        // Both First operators make each call handle exactly one error after a true login state.
        // The chain then completes, so the watch must be re-armed explicitly.
        Singleton<ModelManager>.Instance.IsLogin
                                        .Where(isLogin => isLogin)
                                        .First()
                                        .SelectMany(_ => MonoSingleton<NetworkManager>.Instance.MainServerConnection.ObserveErrors())
                                        .First()
                                        .Subscribe(ex =>
                                        {
                                            Debug.LogError(ex);
                                            Debug.LogException(ex);

                                            // Declining this first prompt does nothing more, and
                                            // the error watch stays finished.
                                            MonoSingleton<NetworkManager>.Instance.ObserveConfirm(I18N.Get("NETWORK_ERROR_HAS_OCCOURED_WOULD_YOU_RETRY?"))
                                                                                    .Subscribe((isConfirmed) => { if (isConfirmed) _askRetry(); })
                                                                                    .AddTo(this);
                                        })
                                        .AddTo(this);
    }

    void _askRetry()
    {
        // The loader is captured by Do so the error handler can remove it even though the chain
        // failed. It may still be null if the loader never arrived.
        CharacterLoaderPresenter characterLoader = null;

        MonoSingleton<UIManager>.Instance.GetAsync<CharacterLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW)
                                        .Do((loader) => characterLoader = loader)
                                        .SelectMany((_) => MonoSingleton<NetworkManager>.Instance.Relogin(),
                                                    (loader, reloginAck) => loader)
                                        .SelectMany(loader => MonoSingleton<UIManager>.Instance.RemoveAsync(loader))
                                        .First()
                                        .Subscribe(_ => _subscribe(),
                                                    (error) =>
                                                    {
                                                        MonoSingleton<UIManager>.Instance.Remove(characterLoader);

                                                        MonoSingleton<NetworkManager>.Instance.ObserveConfirm(I18N.Get("NETWORK_ERROR_HAS_OCCOURED_WOULD_YOU_RETRY?")).Subscribe(
                                                            isConfirmed =>
                                                            {
                                                                if (isConfirmed)
                                                                    _askRetry();
                                                                else
                                                                    Application.Quit();
                                                            });
                                                    });
    }
}
