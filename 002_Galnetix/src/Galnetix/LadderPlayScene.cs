/*
 * This ladder play scene leaves in one of two ways. When the PVP game state reaches GAME_DONE or
 * OUT_OF_GAME, it moves to the ladder result scene. After the first loss of the TCP connection,
 * gated through PausableBuffered on the transition manager's idle flag, it shows an error message
 * and moves to the login view. The isDisconnected flag links the two handlers.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using MVP;
using ixtaro;

namespace Galnetix
{
    public class LadderPlayScene : SceneBase
    {
        /// <summary>
        /// This is set by the disconnect handler. Once true, the game-end handler no longer starts
        /// the result transition.
        /// </summary>
        bool isDisconnected = false;

        public override System.Collections.IEnumerator OnSceneInitialize()
        {
            // The watcher is subscribed before base initialization runs, so a disconnect during
            // base setup is also caught.
            MonoSingleton<NetworkManager>.Instance
                                        .ObserveTcpConnection()
                                        .Where(isConnect => !isConnect)
                                        .PausableBuffered(Singleton<SceneTransitionManager>.Instance.IsTransitionallyIdle)
                                        .First()
                                        .Subscribe(_ =>
                                        {
                                            isDisconnected = true;

                                            MonoSingleton<UIManager>.Instance.MessageWindow(I18N.Get("NETWORK_ERROR_HAS_OCCOURED"),
                                                () => MainThreadDispatcher.StartCoroutine(Singleton<SceneTransitionManager>.Instance.TransitToMLoginViewCoroutine()));
                                        })
                                        .AddTo(this);

            yield return MainThreadDispatcher.StartCoroutine(base.OnSceneInitialize());
        }

        /// <summary>
        /// This is public and not an override, so it must be called from elsewhere once the scene
        /// is initialized.
        /// </summary>
        public void OnSceneInitialized()
        {
            // listen to play end condition
            Singleton<ModelManager>.Instance.PVPGameState
                .Where(state => state == PVPGameState.GAME_DONE || state == PVPGameState.OUT_OF_GAME)
                .First()
                .Subscribe(_ => {
                    // This only checks whether a disconnect has already happened. The result
                    // transition is skipped when the disconnect handler has run first.
                    if (!this.isDisconnected) // go to result scene when detect play end condition
                        MainThreadDispatcher.StartCoroutine(Singleton<SceneTransitionManager>.Instance.TransitToLadderResultCoroutine(this));
                })
                .AddTo(this);

        }
    }
}
