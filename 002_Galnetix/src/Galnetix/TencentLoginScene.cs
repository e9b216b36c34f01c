/*
 * Runs the login screen while the lobby loads in the background. It drops the existing main-server
 * connection and shows the login presenter, which is kept across scene loads. It starts loading
 * LobbyScene and waits for the login presenter to close. If the lobby is not ready by then, a
 * banner loader shows the load progress until it is, and then both presenters are removed.
 */
using MVP;
using System.Collections;
using UniLinq;
using UniRx;
using UnityEngine;

namespace Galnetix
{
    public class TencentLoginScene : SceneBase
    {
        /// <summary>
        /// Scene内の初期化処理。親のシーンと同時にコールされる。
        /// </summary>
        public override IEnumerator OnSceneInitialize()
        {
            yield return MainThreadDispatcher.StartCoroutine(base.OnSceneInitialize());

            // Both presenters are filled in by the load callbacks below; the reactive property
            // lets a lobby that arrives late still trigger the cleanup.
            TencentLoginPresenter loginPresenter = null;
            BannerLoaderPresenter gaugeLoader = null;
            var mainMenuLoadProgress = new ReactiveProgressiveNotifyReceiver();
            var mainMenuScene = new ReactiveProperty<LobbyScene>();

            // まずは通信済みの接続をリセット
            NetworkManager.Instance.DisconnectMainServer();
            // ログイン画面を生成。
            yield return MonoSingleton<UIManager>.Instance
                .GetAsync<TencentLoginPresenter>(UIManager.UILayer.MODAL_WINDOW)
                .StartAsCoroutine(presenter => loginPresenter = presenter);
            // ログインプレゼンター（Modal扱い）を画面遷移してもそのままにしておく。
            MonoSingleton<UIManager>.Instance.DontRemoveOnLoad(loginPresenter);
            // The login presenter was marked to survive scene loads just before this, so it stays
            // on screen while the lobby replaces this scene.
            loginPresenter.ShowImmediate();
            // ロビー（Ground扱い）のシーンを裏で生成開始。
            SceneManager.Instance.LoadLevelAsync<LobbyScene>(
                new LobbySceneArgs("LobbyScene", LobbyScene.SceneStateType.DEFAULT,
                    null, null, null, true), mainMenuLoadProgress)
                .Subscribe(scene =>
                {
                    // The loaded lobby's intro is flagged as held, since the login screen is still
                    // in front of it.
                    mainMenuScene.Value = scene;
                    mainMenuScene.Value.HoldingIntroPerformance.Value = true;
                });
            // ログインが押されたらプレゼンターを閉じる
            yield return loginPresenter.ObserveClose().StartAsCoroutine();
            // ロビー作成が完了していなければ、ロード画面を生成する
            if(mainMenuScene.Value == null)
            {
                // Reached only if the lobby was not loaded when login closed; the loader's gauge
                // follows the load progress factor.
                yield return BannerLoaderPresenter.LoadAnyBannerLoader().StartAsCoroutine(loader => gaugeLoader = loader);
                // ロビーの作成状況
                mainMenuLoadProgress.Factor.Subscribe(factor => gaugeLoader.Report(factor));
                // ロビーの作成が完了したら、ログインプレゼンターとロードの表示を消す
                mainMenuScene.Where(scene => scene != null).First().Subscribe((_) =>
                {
                    MonoSingleton<UIManager>.Instance.Remove(gaugeLoader, true);
                    MonoSingleton<UIManager>.Instance.Remove(loginPresenter, true);
                });
            }
            else if(loginPresenter != null)
            {
                // The lobby was already loaded, so only the login presenter needs removing.
                MonoSingleton<UIManager>.Instance.Remove(loginPresenter, true);
            }
        }
    }
}
