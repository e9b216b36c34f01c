/*
 * Runs the lobby scene. On initialization it creates the sky background, header and footer if they
 * are not set yet. It then loads either the start layout chosen by LobbySceneArgs or, in the
 * ladder state, a ladder panel picked from the PVP game state once the scene transition has ended.
 * At run time it tracks one modal layout at a time in CurrentModalLayout: the switch methods close
 * the current layout, store the new one, and clear the slot on close only if no newer layout has
 * replaced it. The jump-button helpers record the presenter they load as the main flow presenter,
 * which SetMainPresenterVisibile shows or hides.
 */
using System.Collections;
using MVP;
using UniLinq;
using Unity.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Galnetix
{
	/// <summary>
	/// Unity adds these reactor components to the object automatically, so the lobby always has
	/// them next to it.
	/// </summary>
	[RequireComponent(typeof (CharacterObtainingReactor))]
    [RequireComponent(typeof(ApplicationQuitReactor))]
    [RequireComponent(typeof(NetworkErrorReactor))]
	public class LobbyScene : MVP.ArgumentizedSceneBase<LobbySceneArgs>
	{
		/// <summary>
		/// Created once in OnSceneInitialize and reused on later initializations; SetBackground
		/// toggles it.
		/// </summary>
		SkyBackgroundPresenter _skybackPresenter;
		/// <summary>
		/// Holds the presenter loaded by the most recent AddUIJumpButton variant, so
		/// SetMainPresenterVisibile acts on whatever screen the user last jumped to.
		/// </summary>
		MonoBehaviour _mainFlowPresenter;//いわゆるメインプレゼンター
		/// <summary>
		/// The login scene sets this to true when it finishes loading the lobby behind its own
		/// screen.
		/// </summary>
		public ReactiveProperty<bool> HoldingIntroPerformance = new ReactiveProperty<bool>(false);
		public override string PauserHandle { get { return "ROOT"; } }
		public HeaderPresenter headerPresenter;
		public FooterPresenter footerPresenter;
        /// <summary>
        /// Set at the start of _initializeSceneWithDefault or _initializeSceneWithLadder, depending
        /// on LobbySceneArgs.StartStateType.
        /// </summary>
        public ReactiveProperty<SceneStateType> SceneState = new ReactiveProperty<SceneStateType>(SceneStateType.DEFAULT);

        public enum SceneStateType
        {
            DEFAULT = 0,
            LADDER_LOBBY
        }

		public void SetMainPresenterVisibile(bool asEnable)
		{
			// Uses the presenter stored by the last jump, so a jump must have happened before this
			// is called.
			_mainFlowPresenter.gameObject.SetActive(asEnable);
		}

		public void SetBackground(bool asEnable)
		{
			_skybackPresenter.gameObject.SetActive(asEnable);
		}

		/// <summary>
		/// The one modal layout this scene treats as open. The switch methods set it, and their
		/// close watchers reset it to null only while it still points to the layout they opened.
		/// </summary>
		public MonoBehaviour CurrentModalLayout
		{
			get;
			set;
		}

		//モーダルレイヤーの遷移周り
		public void AddSwitchButton<TLayout>(Button button, UIPresenter target, UIManager.UILayer layer = UIManager.UILayer.MODAL_WINDOW, string prefabPath = null, PresenterArgs args = null) where TLayout : MonoBehaviour
		{
			// The click runs SwitchLayout as a coroutine owned by target, so the click handler
			// belongs to that presenter's lifetime.
			target.AddOnClickCoroutine(button, () => SwitchLayout<TLayout>(layer, prefabPath, args));
		}

		/// <summary>
		/// アタッチしているUIPresenterが消える前にする事を書く場所
		/// </summary>
		public IEnumerator SwitchLayout<TLayout>(UIManager.UILayer layer, string prefabPath = null, PresenterArgs args = null, System.Action<TLayout> onLoad = null) where TLayout : MonoBehaviour
		{
			// Closing first keeps only one modal open; the old layout's close watcher will not
			// clear the slot once the new layout has been stored.
			CloseCurrentModalLayout();
			yield
				return
					MonoSingleton<UIManager>.Instance.GetAsync<TLayout>(layer, this, prefabPath, args 
							, true)
							.Do(layout=>
								{
									// onLoad runs on the loaded layout before the method waits for
									// it to open and before the layout is stored in
									// CurrentModalLayout.
									if (onLoad != null) onLoad(layout);
								})
						.WaitForOpen()
						.StartAsCoroutine(layout => CurrentModalLayout = layout);
			//遷移時チェック
			if (CurrentModalLayout != null)
			{
				// This coroutine stays alive until the layout closes. If another switch stored a
				// newer layout in the meantime, the comparison below leaves that newer layout in
				// the slot.
				var openedLayout = CurrentModalLayout;
				//閉じるまで待つ
				yield return openedLayout.WaitForClose().StartAsCoroutine();
				//自分が新しい場合はまだ生きてるので
				CurrentModalLayout = ReferenceEquals(CurrentModalLayout, openedLayout) ? null : CurrentModalLayout;
			}
			//以下はLayoutがMonoBehavioursから外れるので保証されません
		}

		/// <summary>
		/// PresetnerがdisposeされうるメソッドなのでInvokes使う感じで
		/// </summary>
		public IEnumerator SwitchLayoutExceptAwait<TLayout>(UIManager.UILayer layer, string prefabPath = null, PresenterArgs args = null, System.Action<TLayout> onLoad = null) where TLayout : MonoBehaviour
		{
			// Works like SwitchLayout but does not wait for the layout's open step; the layout is
			// stored as soon as GetAsync delivers it.
			CloseCurrentModalLayout();
			yield
				return          MonoSingleton<UIManager>.Instance.GetAsync<TLayout>(layer, this, prefabPath, args, true)
								.Do(layout => { if (onLoad != null) onLoad(layout); })
								.StartAsCoroutine(layout => CurrentModalLayout = layout);

			//遷移時チェック
            var openedLayout = CurrentModalLayout;
            yield return openedLayout.WaitForClose().StartAsCoroutine();
            // Clears the slot only if it still holds the layout opened here. For example, if a
            // shop replaced it while this coroutine waited, the shop stays recorded.
            CurrentModalLayout = ReferenceEquals(CurrentModalLayout, openedLayout) ? null : CurrentModalLayout;
			//以下はLayoutがMonoBehavioursから外れるので保証されません
		}

		/// <summary>
		/// Forwards to the source presenter's own jump button and wraps onLoad so that
		/// _mainFlowPresenter is updated before the caller's callback runs.
		/// </summary>
		public void AddUIJumpButton<TUIPresenterBefore, TUIPresenterNext>(TUIPresenterBefore target, Button button, 
			UIManager.UILayer layer = UIManager.UILayer.GROUND, string prefabPath = null, 
			PresenterArgs args = null, bool runIntro = true, bool runOutro = true, 
			System.Action<TUIPresenterNext> onLoad = null)
			where TUIPresenterNext : UIPresenter
			where TUIPresenterBefore : UIPresenter
			{
				target.AddUIJumpButton(
					button, layer, prefabPath,
					args,runIntro, runOutro,
					(TUIPresenterNext next) => {
						_mainFlowPresenter = next;
						if(onLoad != null) onLoad(next);
				});
			}
		/// <summary>
		/// Same as the overload above, but passes anchorPresenter through to the presenter's jump.
		/// </summary>
		public void AddUIJumpButton<TUIPresenterBefore, TUIPresenterNext>(TUIPresenterBefore target, Button button, 
			MonoPresenter anchorPresenter, 
			UIManager.UILayer layer = UIManager.UILayer.GROUND, string prefabPath = null, 
			PresenterArgs args = null, bool runIntro = true, bool runOutro = true, 
			System.Action<TUIPresenterNext> onLoad = null)
			where TUIPresenterNext : UIPresenter
			where TUIPresenterBefore : UIPresenter
			{
				target.AddUIJumpButton(
					button, anchorPresenter, layer, prefabPath,
					args, runIntro, runOutro,
					(TUIPresenterNext next) => {
						_mainFlowPresenter = next;
						if(onLoad != null) onLoad(next);
				});
			}
		/// <summary>
		/// Uses the presenter's star-loader jump; the recording of _mainFlowPresenter is the same
		/// as in the other jump helpers.
		/// </summary>
		public void AddUIJumpButtonWithStarLoader<TUIPresenterBefore, TUIPresenterNext>(TUIPresenterBefore target, Button button, 
			MonoPresenter anchorPresenter, 
			UIManager.UILayer layer = UIManager.UILayer.GROUND, string prefabPath = null, 
			PresenterArgs args = null, bool runIntro = true, bool runOutro = true, 
			System.Action<TUIPresenterNext> onLoad = null)
			where TUIPresenterNext : UIPresenter
			where TUIPresenterBefore : UIPresenter
			{
				target.AddUIJumpButtonWithStarLoader(
					button, anchorPresenter, layer, prefabPath,
					args, runIntro, runOutro,
					(TUIPresenterNext next) => {
						_mainFlowPresenter = next;
						if(onLoad != null) onLoad(next);
				});
			}

		public void AddShopSwitchButton(Button button, MonoPresenter target, ShopPresenter.ShopViewType startType, System.Action onOpen = null, System.Action onClose = null)
		{
			// The subscription is disposed together with target, so clicks stop switching once
			// that presenter's layout is gone.
			button.OnClickAsObservable()
					.Subscribe(_ => SwitchShop(startType))
					.DisposeLayoutWith(target);
		}

		public void SwitchShop(ShopPresenter.ShopViewType startType)
		{
			// If a shop is already the current modal, it is only told to show startType; otherwise
			// the current modal is closed and a new shop is launched.
			if (CurrentModalLayout is ShopPresenter)
				(CurrentModalLayout as ShopPresenter).Show(startType, null);
			else
			{
				//閉じる
				CloseCurrentModalLayout();

				//開く
				ShopPresenter.LaunchShop(startType, layout =>
				{
					// The shop is recorded as soon as LaunchShop hands it over, and its close
					// trigger resets the slot only while this shop is still the current layout.
					CurrentModalLayout = layout;

					//消えるの通知
					layout.AddOrGetComponent<ObservableLayoutCloseTrigger>()
							.OnCloseAsObservable()
							.Subscribe(_ =>
							{
								//自分が新しい場合はまだ生きてるので

								CurrentModalLayout = ReferenceEquals(CurrentModalLayout, layout)
															? null : CurrentModalLayout;
							})
							.DisposeLayoutWith(layout);
				})
					.ToObservable()
					.Subscribe();
			}
		}
		/// <summary>
		/// Does not reset CurrentModalLayout itself; the close watchers in SwitchLayout,
		/// SwitchLayoutExceptAwait and SwitchShop do that when the layout reports closing.
		/// </summary>
		public void CloseCurrentModalLayout()
		{
			//いまは入ってればとりあえずけしてます
			if (CurrentModalLayout != null)
			{
				// Layouts that handle their own closing get Close(), so they can run their own
				// exit; any other layout's GameObject is destroyed outright.
				if (CurrentModalLayout is ILayoutClosableHandler)
				{
					(CurrentModalLayout as ILayoutClosableHandler).Close();
				}
				else
				{
					Object.Destroy(CurrentModalLayout.gameObject);
				}
			}
		}
		
		//シーン遷移前に、PresenterCommonUIのレイヤー直下の 遷移アニメーション上に残ってしまうPresenterを強制的に消す
		public IEnumerator CleanupUILayout()
		{
			// Takes every direct child of the main UI root except cameras and the sky background,
			// which are kept across the transition.
			var floatingLayouts= MonoSingleton<UIManager>.Instance.MainUIRoot.gameObject.Children()
					.Where(go => go.GetComponent<Camera>() == null && go.GetComponent<SkyBackgroundPresenter>() == null);
			if (floatingLayouts.Any())
			{
				foreach (var layoutGameObject in floatingLayouts)
				{
					var layout = layoutGameObject.GetComponent<MonoPresenter>();
					// Layouts are removed one at a time; each removal finishes before the next
					// starts.
					yield return MonoSingleton<UIManager>.Instance.RemoveAsync(layout, true, true).StartAsCoroutine();
				}
			}
		}

		/// <summary>
		/// Scene内の初期化処理。親のシーンと同時にコールされる。
		/// </summary>
		/// <param name="args">Scene遷移時の引数データ　SceneBaseのgetterメソッドを介して取り出す</param>
		public override IEnumerator OnSceneInitialize(LobbySceneArgs args)
		{
			// Each of the three shared presenters is created only when its field is still null, so
			// a repeat initialization reuses them. The background has no parent presenter, while
			// the header and footer are parented to this scene.
			if (_skybackPresenter == null)
			{
				yield
					return MonoSingleton<UIManager>.Instance
															.GetAsync<SkyBackgroundPresenter>(
																UIManager.UILayer.GROUND, null)
			                                                .StartAsCoroutine(presenter => _skybackPresenter = presenter)
						;
			}

			if (headerPresenter == null)
			{
				//ここで親子関係掴めるので親子関係の設定をあわせる
				yield
					return MonoSingleton<UIManager>.Instance
					                                .GetAsync<HeaderPresenter>(UIManager.UILayer.MODAL_WINDOW, this)
					                                .StartAsCoroutine(presenter => headerPresenter = presenter)
						;
			}

			if (footerPresenter == null)
			{
				//ここで親子関係掴めるので親子関係の設定をあわせる
				yield
					return MonoSingleton<UIManager>.Instance
					                                .GetAsync<FooterPresenter>(UIManager.UILayer.MODAL_WINDOW, this)
					                                .StartAsCoroutine(presenter => footerPresenter = presenter)
						;
			}
			
			// The level-up check runs after the header and footer exist and before the base scene
			// initialization.
			MonoSingleton<UIManager>.Instance.UserLevelUpCheck(this);


            // Base initialization finishes before any start layout is loaded.
            yield return MainThreadDispatcher.StartCoroutine(base.OnSceneInitialize(args));

            // With null args no start layout or ladder panel is loaded and SceneState stays
            // DEFAULT.
            if (args != null)
            {
                // Only LADDER_LOBBY takes the ladder path; DEFAULT and any other value load the
                // default layout.
                if (args.StartStateType == SceneStateType.LADDER_LOBBY)
                {
                    yield return MainThreadDispatcher.StartCoroutine(_initializeSceneWithLadder(args));
                }
                else
                {
                    yield return MainThreadDispatcher.StartCoroutine(_initializeSceneWithDefault(args));
                }
            }
		}

        private IEnumerator _initializeSceneWithDefault(LobbySceneArgs args)
        {
            SceneState.Value = SceneStateType.DEFAULT;

            // A StartLayoutType loads that presenter type with the optional prefab name and args;
            // with no type, the standard LobbyPresenter is loaded on the ground layer.
            if (args.StartLayoutType != null)
            {
                yield
                    return MonoSingleton<UIManager>.Instance
                                                    .GetAsync( // Generic じゃないほうの　GetAsync メソッド
                                                              args.StartLayoutType
                                                              , UIManager.UILayer.GROUND
                                                              , this
                                                              , args.StartLayoutPrefabName
                                                              , args.StartLayoutArgs//引数がない場合はNULL
                                                              )
                                                    .StartAsCoroutine()
                        ;
            }
            else
            {
                yield
                    return MonoSingleton<UIManager>.Instance
                                                    .GetAsync<LobbyPresenter>(
                                                              UIManager.UILayer.GROUND, this//親のレイヤーと　親のプレゼンター
                                                             )
                                                    .StartAsCoroutine()
                        ;
            }
        }

        private IEnumerator _initializeSceneWithLadder(LobbySceneArgs args)
        {
            // The state is set before the panel choice, so observers of SceneState see
            // LADDER_LOBBY at once.
            SceneState.Value = SceneStateType.LADDER_LOBBY;

            // 初期画面
            SceneManager.Instance.IsInTransition
                .DelayFrame(1, FrameCountType.Update)
                .Where(isInTransition => !isInTransition)
                .First()
                .Subscribe((_ =>
                {
                    // ロビーから戻ってきた場合はラダーの状態によって表示するパネルを変えます
                    // 戻ってきた場合はスタートエラーとかでしか発生しないので普通に分岐
                    switch (ModelManager.Instance.PVPGameState.Value)
                    {
                        // The player is already in a room, so the wait-room panel is shown.
                        // Failures are only logged, with LogError and LogException both logging
                        // the same exception.
                        case PVPGameState.IN_THE_ROOM:
                            MonoSingleton<UIManager>.Instance
                                                    .GetAsync<PresenterLadderMatchWaitRoom>(
                                                        UIManager.UILayer.GROUND, this)
                                                    .Subscribe(
                                                        __ => { }, // 成功時
                                                        ex =>
                                                        {
                                                            Debug.LogError(ex);
                                                            Debug.LogException(ex);
                                                        }); // 失敗時
                            break;
                        case PVPGameState.IN_THE_GAME: // 試合直前に切断され、再度ラダー最短でやってきたユーザさんだと考えられる
                            // In a game state, the lobby goes straight to the ladder play scene.
                            MainThreadDispatcher.StartCoroutine(SceneTransitionManager.Instance.TransitToLadderPlayScene());
                            break;
                        default:
                            // Any other state opens the match settings panel.
                            MonoSingleton<UIManager>.Instance
                                                    .GetAsync<PresenterLadderMatchSetting>(
                                                        UIManager.UILayer.GROUND, this)
                                                    .Subscribe(
                                                        __ => { }, // 成功時
                                                        ex =>
                                                        {
                                                            Debug.LogError(ex);
                                                            Debug.LogException(ex);
                                                        }); // 失敗時
                            break;
                    }
                }))
                .AddTo(this);

            // Returns at once; the panel is loaded later by the subscription above, so scene
            // initialization does not wait for it.
            yield break;
        }
	}
}
