/*
 * Runs two independent startup steps when the app loads and publishes IsBootDone once both have
 * finished. Bootup initializes I18N, the model and network managers and MsdkManager. BootupUI
 * wires UIManager callbacks into the network manager, sets screen options and waits for the item
 * sprite manager to finish loading. Each step sets its own flag and then calls BootupDone, so
 * whichever finishes last turns IsBootDone true. Callers wait on WaitForBootup until then.
 */
using UnityEngine;
using System;
using UniRx;

namespace Galnetix
{
    public static class Bootstrap {
        /// <summary>
        /// Stays false if Bootup threw, because _isAPIBootDone is then never set.
        /// </summary>
        public static ReactiveProperty<bool> IsBootDone = new ReactiveProperty<bool>(false);
        private static bool _isAPIBootDone = false;
        private static bool _isUIBootDone = false; // Need to wait until ItemSpriteManager load and initialize sprites and sprites resources

        /// <summary>
        /// Holds the exception caught in Bootup, and stays null when Bootup succeeded.
        /// </summary>
        public static Exception ErrorOnBootup {
            get; private set;
        }

        [RuntimeInitializeOnLoadMethod]
        public static void Bootup()
        {
            try {
                I18N.Initialize("I18N_Chinese");
                MVP.Singleton<MVP.ModelManager>.Instance.Initialize();
                MVP.MonoSingleton<MVP.NetworkManager>.Instance.Initialize();

                // Initialize managers which is only network related apis.
                MVP.MonoSingleton<MsdkManager>.Instance.Initialize();

                _isAPIBootDone = true;
            } catch(Exception e) {
                Debug.LogError(e);
                Debug.LogException(e);
                ErrorOnBootup = e;
            }
            BootupDone();
        }

        private static void BootupDone()
        {
            // Recomputed from both flags on every call, so the first step to finish writes false
            // and only the second can write true.
            IsBootDone.Value = _isAPIBootDone && _isUIBootDone;
            if(IsBootDone.Value) {
                Debug.Log("Bnb bootup done : " + IsBootDone);
            }
        }

        /// <summary>
        /// ReactiveProperty replays its current value on subscribe, so the coroutine ends at once
        /// if boot already completed, otherwise on the first true value.
        /// </summary>
        public static Coroutine WaitForBootup() {
            return IsBootDone
                .Where((isReady) => isReady)
                .First()
                .StartAsCoroutine();
        }

        /// <summary>
        /// Bootup for Bnb ui framework.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        public static void BootupUI()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.ObserveConfirm = MVP.MonoSingleton<UIManager>.Instance.ObserveConfirm;
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.ObserveNotificationAccepted = MVP.MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted;
            // The return to the login view runs as a coroutine on UniRx's MainThreadDispatcher.
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.QuitToLoginScreenAction = () => {
                MainThreadDispatcher.StartCoroutine(MVP.Singleton<SceneTransitionManager>.Instance.TransitToMLoginViewCoroutine());
            };
            Debug.Log("BnbUI Awakening");

            // Initialize resolution and frame rate
            Screen.SetResolution(1280, 720, true);
            Application.targetFrameRate = 60;

            //////// Setup Network retry confirmer
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.RetryConfirmer = MVP.MonoSingleton<NetworkRetryConfirmManager>.Instance;

            //////// Re-Initialize UI manager on every scene exit
            var sceneManager = MVP.Singleton<MVP.SceneManager>.Instance;
            // Clears the visible UI each time a scene is exited.
            sceneManager.onExitScene += () => {
                MVP.MonoSingleton<UIManager>.Instance.TruncateCurrentVisibles(null, true);
            };

            //////// For forced quit
            var modelManager = MVP.Singleton<MVP.ModelManager>.Instance;
            modelManager.ObserveUserForceQuitted.Subscribe((ixtaro.SCForceQuit packet) => {
                // The reason's enum name is appended to "FORCE_QUIT:" to form an I18N key, and
                // that text fills the outer message.
                string msg = string.Format(I18N.Get("YOU_HAVE_BANNED_OF_FORCED_QUIT_CAUSE_OF_{0}"), I18N.Get(string.Format("FORCE_QUIT:{0}", packet.reason.ToString())));
                MVP.MonoSingleton<UIManager>.Instance.MessageWindow(
                    msg,
                    () => {
                        MainThreadDispatcher.StartCoroutine(MVP.Singleton<SceneTransitionManager>.Instance.TransitToMLoginViewCoroutine());
                    },
                    null);
            });

            // Polls the sprite manager every frame, and First ends the subscription after the
            // first frame on which loading has finished.
            Observable.EveryUpdate()
                .Where(_ => {
                    return MVP.MonoSingleton<MItemSpriteManager>.Instance.m_isFinishLoad;
                })
                .First()
                .Subscribe(_ => {
                    _isUIBootDone = true;
                    BootupDone();
                });
        }
    }
}
