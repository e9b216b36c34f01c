/*
 * Coordinates moves between screens and scenes as coroutines: story stage maps, story and ladder
 * results, the lobby, the login view, and the friend and mission windows. Most paths share one
 * shape. They put up a banner, star or character loader and keep it alive across the scene load
 * with DontRemoveOnLoad. Then they load the lobby or fetch data, and finally remove the loader.
 * The Transit* UI helpers close or remove the outgoing presenter before asking UIManager for the
 * incoming one. Shared state is the cached UI and model singletons plus IsTransitionallyIdle,
 * which in this class is set only by the ladder result coroutine.
 */
using System;
using UnityEngine;
using System.Collections;
using UniLinq;
using MVP;
using ixtaro;
using protocolib;
using UniRx;
using System.Collections.Generic;
using GalvaTor;
using Fun;

namespace Galnetix {
	/// <summary>
	/// Reached through the Singleton base. The constructor captures UIManager.Instance and
	/// ModelManager.Instance, so both must be available when this object is first constructed.
	/// </summary>
	public class SceneTransitionManager : Singleton<SceneTransitionManager> {
		ModelManager Models;
		UIManager UI;

		/// <summary>
		/// Starts true. TransitToLadderResultCoroutine sets it false while the ladder result intro
		/// is being built. It sets it back to true on that coroutine's early exit and on its normal
		/// end.
		/// </summary>
		public BoolReactiveProperty IsTransitionallyIdle = new BoolReactiveProperty(true);

		public SceneTransitionManager() {
			UI = UIManager.Instance;
			Models = ModelManager.Instance;
		}

		/// <summary>
		/// Re-enters the story map at the stage last focused in the model, by delegating to
		/// TransitToSpecifiedStoryStage and waiting until it finishes.
		/// </summary>
		public IEnumerator TransitToDefaultStoryStage<TPresenter>(TPresenter currentPresenter, MonoPresenter parent)
		where TPresenter : UIPresenter {
			yield return MainThreadDispatcher.StartCoroutine(TransitToSpecifiedStoryStage(currentPresenter, ModelManager.Instance.LastFocusedStageId, parent));
		}


		public IEnumerator TransitToSpecifiedStoryStage<TPresenter>(TPresenter currentPresenter, int stageId, MonoPresenter parent)
		where TPresenter : UIPresenter {

			// The mapset is looked up first. LastFocusedStageId is stored even when the mapset
			// turns out to be locked below.
			var mapset = Models.GetMapset(stageId);
			ModelManager.Instance.LastFocusedStageId = stageId;

			// A mapset counts as open when any stage with a proceed record belongs to it. For
			// example, if records exist only for stages of mapset A, a stage in mapset B shows the
			// UNAVAILABLE notice instead. Where is lazy, so Any stops at the first match.
			var availableStagesOnMapset = ModelManager.Instance.StageProceedRecords.Keys.Where(stage_id =>ModelManager.Instance.GetMapset(stage_id) == mapset);
			if(availableStagesOnMapset.Any()) {
				var prefabPath = StoryChapterMapPresenter.GetPrefabByMapset(mapset);
				var args = new StoryChapterMapPresenterArgs(stageId);

				// The star loader covers the swap. The current presenter is closed, and the
				// chapter map prefab for this mapset opens anchored to parent. The loader is
				// removed before the main BGM starts.
				yield return MainThreadDispatcher.StartCoroutine(SceneTransitionManager.Instance.TransitUIWithStarLoader<TPresenter, StoryChapterMapPresenter>(currentPresenter, UIManager.UILayer.GROUND, parent, prefabPath, args));
				SoundManager.Instance.PlayBGM("bg_main_002");
			} else {
				// "開放待ち(Yet to be opened.)"
				yield return UIManager.Instance.ObserveNotificationAccepted(I18N.Get("UNAVAILABLE")).StartAsCoroutine();
			}
		}

		// 選択されているステージを最新の Availables で再取得し、再度ミニマップトランジション。
		public void TransitGameNextRetry ()
		{
			// The next stage id is resolved and stored as LastFocusedStageId. Then the minimap
			// coroutine starts with both the starter popup and the first-open effect enabled. The
			// method returns right after starting the coroutine, so callers do not wait for the
			// scene load.
			var current_stage_id = Models.PlayingGameID.Value;
			var next_stage_id = 0;

			// A stage whose unleveled id is 2020200 skips the open-stage lookup and goes to that
			// stage's EASY level.
			if(Models.GetUnleveledStageID(current_stage_id) == 2020200) {
				// Baguy のみ特別処理。level に意味がないものは、nextRetry の場合 1 固定としている
				next_stage_id = Models.GetLeveledStageId(2020200, (int)ixtaro.StageLevel.EASY);
			} else {
				// Every other stage takes whatever id GetOpenStageIdFromStageId returns for the
				// stage just played.
				next_stage_id = Models.GetOpenStageIdFromStageId(current_stage_id);
			}

			var mapset = Models.GetMapset(next_stage_id);
			var stage_number = Models.GetStageNumber(next_stage_id);

			Models.LastFocusedStageId = next_stage_id;
			MainThreadDispatcher.StartCoroutine(TransitToChapterMinimapCoroutine(mapset, stage_number, true,true));

			if (mapset == GalvaTor.Map_Mapset.Baguy) {
				mapset = Models.GetMapset(current_stage_id);
				stage_number = Models.GetStageNumber(current_stage_id);
			}
		}

		// 選択されているステージを最新の Availables で再取得し、再度ミニマップトランジション。
		public void TransitGameRetry ()
		{
			// Replays the stage just played. Focus stays on it, and the minimap opens with the
			// starter popup but without the first-open effect.
			var current_stage_id = Models.PlayingGameID.Value;
			var current_mapset = ModelManager.Instance.GetMapset(current_stage_id);
			var current_stage_number = ModelManager.Instance.GetStageNumber(current_stage_id);

			Models.LastFocusedStageId = current_stage_id;

			MainThreadDispatcher.StartCoroutine(TransitToChapterMinimapCoroutine(current_mapset, current_stage_number, true, false));

		}

		// 選択されているステージを最新の Availables で再取得し、再度ミニマップトランジション。
		public void TransitGameGiveUp ()
		{
			// Works like TransitGameRetry, except the starter popup is off. The map loads focused
			// on the current stage number and no stage spot is clicked automatically.
			var current_stage_id = Models.PlayingGameID.Value;
			var current_mapset = ModelManager.Instance.GetMapset(current_stage_id);
			var current_stage_number = ModelManager.Instance.GetStageNumber(current_stage_id);

			Models.LastFocusedStageId = current_stage_id;

			MainThreadDispatcher.StartCoroutine(TransitToChapterMinimapCoroutine(current_mapset, current_stage_number, false, false));

		}

		/// <summary>
		/// Fetches the StoryResultPresenter first, then stops the BGM and opens the clear or fail
		/// intro prefab over it. Both GetAsync calls are yielded, so results and resultIntro are
		/// assigned before OpenPopup and SetAsLastSibling use them.
		/// </summary>
		public IEnumerator TransitToStoryResultCoroutine(bool asCleared) {
			ResultIntroPresenter resultIntro = null;
			StoryResultPresenter results = null;
			var task_storyresult_ui = UI.GetAsync<StoryResultPresenter>(UIManager.UILayer.GROUND);
			yield return task_storyresult_ui.StartAsCoroutine(p => {
				results = p;
			}); 
			
			SoundManager.Instance.StopBGM();
			string prefabpath;
			// asCleared false picks the fail sound and StoryFailPresenter; true picks the clear
			// sound and StoryClearPresenter.
			if(!asCleared) {
				SoundManager.Instance.PlaySound("ef_015");
				prefabpath = "StoryFailPresenter";
			} else {
				SoundManager.Instance.PlaySound("ef_014");
				prefabpath = "StoryClearPresenter";
			}

			yield return UI.GetAsync<ResultIntroPresenter>(UIManager.UILayer.GROUND, null, prefabpath).WaitForOpen().StartAsCoroutine(presenter => {
				resultIntro = presenter;
			});
			// ポップアップオープン
				results.OpenPopup();

			// レイヤを優先度を無視して最上段にセット
			resultIntro.transform.SetAsLastSibling();

			// result-next への遷移を getAsync の TUIAfter での遷移に指定したが，"親の消滅時に再帰的に削除する" という方針はこの場合では強制すぎるので削除
			MainThreadDispatcher.StartCoroutine(resultIntro.OnLayoutBeforeClose(false, false));
		}

		/// <summary>
		/// Empties the pooled MPlayer and MBubble components, then loads MGameScene as a
		/// LadderPlayScene. A banner loader is kept alive across the load, and it is not removed in
		/// this method.
		/// </summary>
		public IEnumerator TransitToLadderPlayScene() {

			HashedComponentPool.Instance.Truncate(typeof(MPlayer));
			HashedComponentPool.Instance.Truncate(typeof(MBubble));

			BannerLoaderPresenter bannerLoader = null;
			yield return BannerLoaderPresenter.LoadAnyBannerLoader().StartAsCoroutine(loader => bannerLoader = loader);

			UI.DontRemoveOnLoad(bannerLoader);
			var sceneArgs = new SceneArgs("MGameScene", false);
			yield return SceneManager.Instance.LoadLevelAsync<LadderPlayScene>(sceneArgs, null, true).StartAsCoroutine();
		}

		/// <summary>
		/// Handles the three next steps after a ladder result. RESTART rejoins matchmaking without
		/// loading a scene. WAITROOM stays in the match and loads the ladder lobby. QUIT leaves the
		/// match and loads the ladder lobby. In every case a banner loader goes up first, and when
		/// _timeState is OUT_TIME the server handshakes are skipped.
		/// </summary>
		public IEnumerator TransitToLadderWaitingRoomFromLadderResultCoroutine(RESULT_NEXT_TYPE nextType, PVP_RESULT_WAIT_TIME _timeState) {
			LobbyScene lobbyScene = null;

			BannerLoaderPresenter bannerLoader = null;

			yield return BannerLoaderPresenter.LoadAnyBannerLoader().StartAsCoroutine(loader => bannerLoader = loader);

			UI.DontRemoveOnLoad(bannerLoader);

			// LadderResultPresenter の消し忘れをリカバー
			var r = UIManager.Instance.GetFloatingPresenter<ResultIntroPresenter>(UIManager.UILayer.GROUND);
			// r is null when no intro is floating on GROUND, and then nothing is removed.
			if(r != null) {
				yield return UI.RemoveAsync(r, true, true).StartAsCoroutine();
			}

			switch (nextType) {
			case RESULT_NEXT_TYPE.RESTART:

				// 再クエリ前のお知らせループバックを recv してから遷移
				if ( _timeState != PVP_RESULT_WAIT_TIME.OUT_TIME) {
					// Waits for both the sc_match_update packet and the quit acknowledgement
					// before going on. A failure is only logged, and the transition continues
					// anyway.
					yield return new[] {
						NetworkManager.Instance.ObservePacket(NetworkManager.Instance.MainServerConnection, Fun.MessageType.sc_match_update, TransportProtocol.kTcp)
						.First()
						.Select(ack => ack)
						,
						NetworkManager.Instance.PVPQuitMatchAsync()
						.Select(ack => (object)ack)

					}.WhenAll().StartAsCoroutine(_ => { }, ex => {

						Debug.LogError(ex);
						Debug.LogException(ex);
					});
				}

				// ローディング画面に変更
				ReactivePVPGameStateController.Set(ModelManager.Instance.PVPGameState, PVPGameState.SETTING_ROOM);


				// 再生成
				{
					// Rejoins with the mode, stage and type read from the ladder match setting.
					// Only mode and stage_id are flagged as specified. The call is not yielded on,
					// and the banner loader stays up on this path.
					NetworkManager.Instance.PVPJoinMatch(new CSJoinMatch {
						mode = Util.m_Instance.Get_PresenterLadderMatchSetting_MatchMode(),
						stage_id = Util.m_Instance.Get_PresenterLadderMatchSetting_StageID(),
						type = Util.m_Instance.Get_PresenterLadderMatchSetting_MatchType(),
						modeSpecified = true,
						stage_idSpecified = true
					},null,null,true);
				}

				break;
			case RESULT_NEXT_TYPE.WAITROOM:


				// Within time, the stay request and match update are awaited before the lobby
				// loads, and the PVP state is left alone. When OUT_TIME, the lobby loads directly
				// and the state is set to SETTING_ROOM afterwards.
				if ( _timeState != PVP_RESULT_WAIT_TIME.OUT_TIME ) {
					// Stays in the match instead of quitting, and waits for the same
					// sc_match_update packet before loading the lobby.
					yield return new[] {
						NetworkManager.Instance.ObservePacket(NetworkManager.Instance.MainServerConnection, Fun.MessageType.sc_match_update, TransportProtocol.kTcp)
						.First()
						.Select(ack => ack)
						,
						NetworkManager.Instance.PVPStayInMatchAsync()
						.Select(ack => (object)ack)

					}.WhenAll().StartAsCoroutine(_ => { }, ex => {
						Debug.LogError(ex);
						Debug.LogException(ex);
					});

					yield return SceneManager.Instance.LoadLevelAsync<LobbyScene>(
						new LobbySceneArgs("LobbyScene", LobbyScene.SceneStateType.LADDER_LOBBY, null, null, null, false)
						,bannerLoader).StartAsCoroutine(scene => lobbyScene = scene);

					yield return UI.RemoveAsync(bannerLoader, true, true).StartAsCoroutine();
				}else {

					yield return SceneManager.Instance.LoadLevelAsync<LobbyScene>(
						new LobbySceneArgs("LobbyScene", LobbyScene.SceneStateType.LADDER_LOBBY, null, null, null, false)
						,bannerLoader).StartAsCoroutine(scene => lobbyScene = scene);

					yield return UI.RemoveAsync(bannerLoader, true, true).StartAsCoroutine();

					// ローディング画面に変更
					ReactivePVPGameStateController.Set(ModelManager.Instance.PVPGameState, PVPGameState.SETTING_ROOM);
				}


				break;
			case RESULT_NEXT_TYPE.QUIT:

				// 再クエリ前のお知らせループバックを recv してから遷移
				if ( _timeState != PVP_RESULT_WAIT_TIME.OUT_TIME ) {
					yield return new[] {
						NetworkManager.Instance.ObservePacket(NetworkManager.Instance.MainServerConnection, Fun.MessageType.sc_match_update, TransportProtocol.kTcp)
						.First()
						.Select(ack => ack)
						,
						NetworkManager.Instance.PVPQuitMatchAsync()
						.Select(ack => (object)ack)

					}.WhenAll().StartAsCoroutine(_ => { }, ex => {
						Debug.LogError(ex);
						Debug.LogException(ex);
					});
				}

				// QUIT always loads the ladder lobby, removes the banner loader and sets
				// SETTING_ROOM, whether or not the quit handshake ran.
				yield return SceneManager.Instance.LoadLevelAsync<LobbyScene>(
					new LobbySceneArgs("LobbyScene", LobbyScene.SceneStateType.LADDER_LOBBY, null, null, null, false)
					,bannerLoader).StartAsCoroutine(scene => lobbyScene = scene);
				yield return UI.RemoveAsync(bannerLoader, true, true).StartAsCoroutine();

				// ローディング画面に変更
				ReactivePVPGameStateController.Set(ModelManager.Instance.PVPGameState, PVPGameState.SETTING_ROOM);

				break;
			}

			// Runs after every branch, and also when nextType matches none of the three cases.
			SoundManager.Instance.PlayBGM("bg_main_002");
		}

		/// <summary>
		/// Shows this player's ladder result intro. It reads the last game result and chooses
		/// either a win, lose or draw intro or a ranking intro. Then it opens the
		/// LadderResultPresenter popup and raises the intro to the top.
		/// </summary>
		public IEnumerator TransitToLadderResultCoroutine(LadderPlayScene presenter) {
			const float resultIntroUIDelay = 2.5f;

            IsTransitionallyIdle.Value = false;
			// Without a last result or its results list there is nothing to show, so the idle flag
			// is restored before the early exit.
			if(ModelManager.Instance.PVPLastGameResultInfo.Value == null || ModelManager.Instance.PVPLastGameResultInfo.Value.results == null) {
                IsTransitionallyIdle.Value = true;
                yield break;
			}

			var results = ModelManager.Instance.PVPLastGameResultInfo.Value.results.ToList();
			// The matching slot index from the model indexes the results list directly, so it must
			// be within the list's range.
			var my_result = results[ModelManager.Instance.PVPMyMatchingSlotIndex.Value];

			ResultIntroPresenter resultIntro = null;
			LadderResultPresenter ladderResultPresenter = null;
			// 同時勝利の場合のランキングの場合は、勝ち演出にしておく

			var winnerCount = results.Where(result => (result.gradeSpecified.Value && result.grade.Value == 0)).Count();
			yield return UI.GetAsync<LadderResultPresenter>(UIManager.UILayer.GROUND).StartAsCoroutine(p => { ladderResultPresenter = p; });
			// The ranking screen is used only when this player has a grade, the match type is not
			// MT_TEAM_SOLO, and not all players share first place.
			if(!my_result.gradeSpecified.Value || ReactiveSCMatchUpdateController.GetMatchType(ModelManager.Instance.PVPRoomMatchInfo.Value)  == MatchType.MT_TEAM_SOLO || winnerCount == results.Count()) {
				// Each branch sets the game manager's outcome at once and waits resultIntroUIDelay
				// (2.5 s). Then it plays a sound and opens the matching intro prefab.
				switch (my_result.result.Value) {
                case MatchResult.MatchResultType.MRT_DRAW:
                MGameManager.Instance.SetDraw();
                    //演出後に表示したい
                    yield return new WaitForSeconds(resultIntroUIDelay);
                    SoundManager.Instance.PlaySound("ef_011");

                    yield return UI.GetAsync<ResultIntroPresenter>(UIManager.UILayer.GROUND, null, "LadderDrawingPresenter").WaitForOpen().StartAsCoroutine(p => {
						resultIntro = p;
					});

					break;
                case MatchResult.MatchResultType.MRT_LOSE:
                MGameManager.Instance.SetLose();
                    yield return new WaitForSeconds(resultIntroUIDelay);
                    SoundManager.Instance.PlaySound("ef_010");
                    
                    yield return UI.GetAsync<ResultIntroPresenter>(UIManager.UILayer.GROUND, null, "LadderLosingPresenter").WaitForOpen().StartAsCoroutine(p => {
						resultIntro = p;
					});

					break;
                case MatchResult.MatchResultType.MRT_WIN:
                MGameManager.Instance.SetWin();

                    yield return new WaitForSeconds(resultIntroUIDelay);
                    SoundManager.Instance.PlaySound("ef_009");
                    
                    yield return UI.GetAsync<ResultIntroPresenter>(UIManager.UILayer.GROUND, null, "LadderWinningPresenter").WaitForOpen().StartAsCoroutine(p => {
						resultIntro = p;
					});

					break;
				// Any other result type ends the coroutine with an exception before the popup
				// opens.
				default:
					throw new System.InvalidOperationException("Unknown results");
                }
            }else {
                // The sound and prefab names are built from the grade. Grade 0 plays "ef_039" and
                // opens LadderRanking1Presenter; grade 2 plays "ef_041" and opens
                // LadderRanking3Presenter. Unlike the branches above, there is no delay here.
                SoundManager.Instance.PlaySound("ef_0" + (39 + my_result.grade.Value));
                MGameManager.Instance.SetRank(results);

                yield return UI.GetAsync<ResultIntroPresenter>(UIManager.UILayer.GROUND, null, "LadderRanking" + (my_result.grade.Value + 1) + "Presenter").WaitForOpen().StartAsCoroutine(p => {
					resultIntro = p;
				});
			}

			// ポップアップオープン
			if(ladderResultPresenter != null) {
				ladderResultPresenter.OpenPopup();
			}

			// レイヤを優先度を無視して最上段にセット
			resultIntro.transform.SetAsLastSibling();

			// result-next への遷移を getAsync の TUIAfter での遷移に指定したが，"親の消滅時に再帰的に削除する" という方針はこの場合では強制すぎるので削除
			MainThreadDispatcher.StartCoroutine(resultIntro.OnLayoutBeforeClose(false, false));

            // Reached once the intro's close layout has been started, not once it has finished.
            IsTransitionallyIdle.Value = true;
        }


        /// <summary>
        /// Returns to the lobby in its default state behind a banner loader. The loader is passed
        /// to LoadLevelAsync and removed after the scene has loaded.
        /// </summary>
        public IEnumerator TransitToMainMenuCoroutine() {
			BannerLoaderPresenter bannerLoader = null;
			yield return BannerLoaderPresenter.LoadAnyBannerLoader().StartAsCoroutine(loader => bannerLoader = loader);

			UI.DontRemoveOnLoad(bannerLoader);
			yield return SceneManager.Instance.LoadLevelAsync<LobbyScene>(new LobbySceneArgs("LobbyScene", LobbyScene.SceneStateType.DEFAULT, null, null, null, false), bannerLoader).StartAsCoroutine();

			yield return UI.RemoveAsync(bannerLoader, true, true).StartAsCoroutine();
		}

		/// <summary>
		/// Logs out and disconnects from the main server, then shows the login presenter on the
		/// modal layer before reloading the lobby. The presenter holds control and survives the
		/// load, while other visible UI is truncated. After the load it goes back to normal removal
		/// and releases control.
		/// </summary>
		public IEnumerator TransitToMLoginViewCoroutine() {
			TencentLoginPresenter loginPresenter = null;

			MsdkManager.Instance.Logout();
			NetworkManager.Instance.DisconnectMainServer();
			
			// HoldControl runs inside the callback, so control is held as soon as the presenter
			// exists.
			yield return this.UI.GetAsync<TencentLoginPresenter>(UIManager.UILayer.MODAL_WINDOW).StartAsCoroutine(p => {
				loginPresenter = p;
				loginPresenter.HoldControl();
			});
			
			UI.DontRemoveOnLoad(loginPresenter);
			// The array lists the object that TruncateCurrentVisibles leaves in place.
			UI.TruncateCurrentVisibles(new GameObject[] { loginPresenter.gameObject });
			

			yield return SceneManager.Instance.LoadLevelAsync<LobbyScene>(new LobbySceneArgs("LobbyScene", LobbyScene.SceneStateType.DEFAULT, null, null, null, false)).StartAsCoroutine();

			UI.RemoveOnLoad(loginPresenter);
			loginPresenter.UnholdControl();
		}


		/// <summary>
		/// Loads the lobby with StoryWorldMapPresenter behind both a star loader and a banner
		/// loader. Both survive the load and are removed afterward, the banner loader first.
		/// </summary>
		public IEnumerator TransitToMainMenuWorldMapCoroutine() {
			StarLoaderPresenter starLoader = null;
			BannerLoaderPresenter bannerLoader = null;
			yield return MainThreadDispatcher.StartCoroutine(UI.GetStarLoader(loader => starLoader = loader));
			yield return BannerLoaderPresenter.LoadAnyBannerLoader().StartAsCoroutine(loader => bannerLoader = loader);

			UI.DontRemoveOnLoad(starLoader);
			UI.DontRemoveOnLoad(bannerLoader);
			yield return SceneManager.Instance.LoadLevelAsync<LobbyScene>(new LobbySceneArgs("LobbyScene", LobbyScene.SceneStateType.DEFAULT, typeof(StoryWorldMapPresenter), null, null, false), bannerLoader).StartAsCoroutine();


			yield return UI.RemoveAsync(bannerLoader, true, true).StartAsCoroutine();
			yield return UI.RemoveAsync(starLoader, true, true).StartAsCoroutine();
		}

		// - ミニマップとステージ群をステージ Id に応じて描画。isDirect ではなく isRequired的な理由で asStartWithStarterModalPopup が指定
		public IEnumerator TransitToChapterMinimapCoroutine(Map_Mapset mapset, int stageNumberFocus, bool asStartWithStarterModalPopup, bool isRequireFirstOpenEffect) {
			// Loads the lobby with the chapter map for mapset, focused on stageNumberFocus, which
			// counts from 1. When asStartWithStarterModalPopup is set, the map is held and focused
			// with zero duration. It can play the first-open effect between two 1 s waits, and
			// then simulates a click on that stage's spot. For example, stage number 3 focuses and
			// clicks index 2.
			BannerLoaderPresenter bannerLoader = null;
			yield return BannerLoaderPresenter.LoadAnyBannerLoader().StartAsCoroutine(loader => bannerLoader = loader);

			UI.DontRemoveOnLoad(bannerLoader);

			// LadderResultPresenter の消し忘れをリカバー
			var r = UIManager.Instance.GetFloatingPresenter<ResultIntroPresenter>(UIManager.UILayer.GROUND);
			if(r != null) {
				yield return UI.RemoveAsync(r, true, true).StartAsCoroutine();
			}

			var prefabName = StoryChapterMapPresenter.GetPrefabByMapset(mapset);
			
			// The stage id is built as a story stage with level 0 and RandomMapType.UNDEFINED,
			// from the same stage number used for focusing.
			var stageId = ModelManager.Instance.GetStageID(Map_Mode.Story, mapset, stageNumberFocus, 0, RandomMapType.UNDEFINED);
			var args = new StoryChapterMapPresenterArgs(stageId);

			yield return SceneManager.Instance.LoadLevelAsync<LobbyScene>(new LobbySceneArgs("LobbyScene", LobbyScene.SceneStateType.DEFAULT, typeof(StoryChapterMapPresenter), args, prefabName, true),bannerLoader).StartAsCoroutine();
			yield return UI.RemoveAsync(bannerLoader, true, true).StartAsCoroutine();

			if(asStartWithStarterModalPopup) {

				// The map is found as the floating presenter on GROUND after the load, which
				// relies on LobbySceneArgs having opened it there.
				var mapPresenter = UIManager.Instance.GetFloatingPresenter<StoryChapterMapPresenter>(UIManager.UILayer.GROUND);
				mapPresenter.HoldControl();
				mapPresenter.FocusStage(stageNumberFocus - 1, 0.0f);
				if(isRequireFirstOpenEffect) {
					yield return new WaitForSeconds(1.0f);
					mapPresenter.PlayFirstOpenEffect();
					yield return new WaitForSeconds(1.0f);
				}
				// AutoPressed(OpenStarter underneath) and InvokeOnClickCoroutine were racing
				mapPresenter.InvokeOnClickCoroutine(() => mapPresenter.OnClickSpecifiedSpot(stageNumberFocus - 1));
			}
		}

		/// <summary>
		/// Shows a character loader on the modal layer, then runs four requests in parallel, each
		/// taking only its first reply. When all of them arrive, FriendsPresenter opens, the loader
		/// is removed and onLoad receives the presenter. The wrapper completes on both success and
		/// error of that final chain, so the yielded coroutine ends either way.
		/// </summary>
		public IEnumerator OpenFriendWindowCoroutine(Action<FriendsPresenter> onLoad = null, Action<Exception> onError = null) {
			yield return Observable.Create<Unit>(observer => {
				// Null callbacks get defaults: onLoad does nothing and onError logs.
				onLoad = onLoad ?? (obj => {});
				onError = onError ?? (ex => { Debug.LogError(ex); Debug.LogException(ex); });
				this.UI.GetAsync<CharacterLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW).Subscribe(loader => {
					// Each open pre-increments the model's recommendation page before sending it.
					// The cast to int is unchecked, so an out-of-range value wraps instead of
					// throwing.
					Observable.WhenAll(Observable.Create<SCFriendList>(ob => {
						// フレンドデータ
						return NetworkManager.Instance.FriendList(new CSFriendList { need_friends = true, need_platform_friends = true, need_friendsSpecified = true, need_platform_friendsSpecified = true }, ob.OnNext, onError);
					}).First().AsUnitObservable(), Observable.Create<FriendRecommendListAck>(ob => {
						// おすすめデータ。リロードでページングもリセットしている
						return NetworkManager.Instance.FriendRecommendList(new FriendRecommendListReq(unchecked((int) ++ModelManager.Instance.FriendRecommendsPage)), ob.OnNext, ob.OnError);
					}).First().AsUnitObservable(), Observable.Create<FriendRequestReceivedListAck>(ob => {
						// フレンドリクエストデータ
						return NetworkManager.Instance.FriendRequestReceivedList(new FriendRequestReceivedListReq(), ob.OnNext, ob.OnError);
					}).First().AsUnitObservable(), Observable.Create<FriendRequestSentListAck>(ob => {
						// フレンド申請データ
						return NetworkManager.Instance.FriendRequestSentList(new FriendRequestSentListReq(), ob.OnNext, ob.OnError);
					}).First().AsUnitObservable()).SelectMany(_ => this.UI.GetAsync<FriendsPresenter>(UIManager.UILayer.MODAL_WINDOW)).SelectMany(_ => this.UI.RemoveAsync(loader, true, true), (ob, ev) => ob).First().Subscribe(p => {
						onLoad(p);
						observer.OnNext(Unit.Default);
						observer.OnCompleted();
					}, ex => {
						onError(ex);
						observer.OnCompleted();
					});
				});
				// The returned disposable does nothing, so disposing the subscription does not
				// cancel the loader or the requests.
				return Disposable.Create(() => { });
			}).StartAsCoroutine();
		}

		/// <summary>
		/// Shows a character loader, requests the daily mission list, removes the loader when the
		/// reply arrives and then opens MissionsPresenter. The empty close subscription is tied to
		/// the presenter's layout. The wrapper completes after onLoad, or after onError if the
		/// window fails to open.
		/// </summary>
		public IEnumerator OpenMissionWindowCoroutine(Action<MissionsPresenter> onLoad = null, Action<Exception> onError = null) {
			yield return Observable.Create<Unit>(observer => {
				onLoad = onLoad ?? (obj => {});
				onError = onError ?? (ex => { Debug.LogError(ex); Debug.LogException(ex); });
				this.UI.GetAsync<CharacterLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW).Subscribe(loader => {
					
					NetworkManager.Instance.DailyMissionList(new CSDailyMissionList(), (ack) => {
						this.UI.Remove(loader);
						
						this.UI.GetAsync<MissionsPresenter>(UIManager.UILayer.MODAL_WINDOW).Subscribe(missionPresenter => {
							missionPresenter.ObserveClose().Subscribe(_ => { }).DisposeLayoutWith(missionPresenter);
							onLoad(missionPresenter);
							observer.OnNext(Unit.Default);
							observer.OnCompleted();
						}, ex => {
							onError(ex);
							observer.OnCompleted();
						});
					});
				});
				return Disposable.Create(() => { });
			}).StartAsCoroutine();
		}

		

		/// <summary>
		/// 引数でクローズできるポップアップマスクを開放する時に使う。
		/// </summary>
		public IEnumerator TransitUI<TUIAfter>(ILayoutClosableHandler closable, UIManager.UILayer layer, MonoPresenter anchorPresenter, string prefabPath = null, PresenterArgs args = null, bool runIntro = true)
		where TUIAfter : UIPresenter {
			// Close is called first and is not awaited; the new presenter is requested right
			// after, anchored to anchorPresenter.
			closable.Close();
			yield return this.UI.GetAsync<TUIAfter>(layer, anchorPresenter, prefabPath, args, runIntro).StartAsCoroutine();
		}

		/// <summary>
		/// Waits for uiBefore to finish closing, with its outro when runOutro is true, before
		/// requesting TUIAfter. uiBefore itself is passed as the anchor.
		/// </summary>
		public IEnumerator TransitUI<TUIBefore, TUIAfter>(TUIBefore uiBefore, UIManager.UILayer layer, string prefabPath=null, PresenterArgs args=null, bool runIntro=true, bool runOutro=true, Action<TUIAfter> onLoad = null)
		where TUIBefore : UIPresenter
		where TUIAfter : UIPresenter
		{
			onLoad = onLoad ?? (obj => {});
			yield return UI.RemoveAsync(uiBefore, runOutro, true).WaitForClose().StartAsCoroutine();
			yield return this.UI.GetAsync<TUIAfter>(layer, uiBefore, prefabPath, args, runIntro).StartAsCoroutine(onLoad);
		}

		/// <summary>
		/// Same as the overload above, but anchors the new presenter to anchorPresenter instead of
		/// uiBefore.
		/// </summary>
		public IEnumerator TransitUI<TUIBefore, TUIAfter>(TUIBefore uiBefore, UIManager.UILayer layer, MonoPresenter anchorPresenter, string prefabPath=null, PresenterArgs args=null, bool runIntro=true, bool runOutro=true, Action<TUIAfter> onLoad = null)
		where TUIBefore : UIPresenter
		where TUIAfter : UIPresenter
		{
			onLoad = onLoad ?? (obj => {});
			yield return UI.RemoveAsync(uiBefore, runOutro, true).WaitForClose().StartAsCoroutine();
			yield return this.UI.GetAsync<TUIAfter>(layer, anchorPresenter, prefabPath, args, runIntro).StartAsCoroutine(onLoad);
		}

		/// <summary>
		/// Runs a network strategy behind a character loader before swapping presenters. The
		/// strategy is created with its parameterless constructor, and TryFetch receives
		/// strategyArgs. The loader is removed whether the fetch succeeds or fails. On failure the
		/// exception is logged and kept in takenEx, uiBefore stays open and no new presenter is
		/// requested.
		/// </summary>
		public IEnumerator TransitUI<TUIBefore, TUIAfter, TNetworkStrategyBeforeOpen>(TUIBefore uiBefore, UIManager.UILayer layer, MonoPresenter anchorPresenter, string prefabPath=null, PresenterArgs args=null, bool runIntro=true, bool runOutro=true, Action<TUIAfter> onLoad = null, object[] strategyArgs=null)
		where TUIBefore : UIPresenter
		where TUIAfter : UIPresenter
		where TNetworkStrategyBeforeOpen : class, INetworkStrategy, new()
		{
			onLoad = onLoad ?? (obj => {});
			CharacterLoaderPresenter _characterLoader = null;
			Exception takenEx = null;
			var strategy = new TNetworkStrategyBeforeOpen() as INetworkStrategy;

			yield return MainThreadDispatcher.StartCoroutine(UI.GetCharacterLoader(loader => _characterLoader = loader));
			yield return strategy.TryFetch(strategyArgs).StartAsCoroutine(_ => {
				UI.Remove(_characterLoader, true);
			}, ex => {
				Debug.LogException(ex);
				Debug.LogError(ex);
				UI.Remove(_characterLoader, true);
				takenEx = ex;
			});
			if(takenEx == null) {
				yield return UI.RemoveAsync(uiBefore, runOutro, true).WaitForClose().StartAsCoroutine();
				yield return this.UI.GetAsync<TUIAfter>(layer, anchorPresenter, prefabPath, args, runIntro).StartAsCoroutine(onLoad);
			}
		}

		/// <summary>
		/// Shows the star loader first, then closes the closable without waiting and opens TUIAfter
		/// anchored to anchorPresenter. The loader is removed only after the new presenter has been
		/// obtained.
		/// </summary>
		public IEnumerator TransitUIWithStarLoader<TUIAfter>(ILayoutClosableHandler closable, UIManager.UILayer layer, MonoPresenter anchorPresenter, string prefabPath=null, PresenterArgs args=null, bool runIntro=true, Action<TUIAfter> onLoad = null)
		where TUIAfter : UIPresenter {
			StarLoaderPresenter starLoader = null;
			yield return MainThreadDispatcher.StartCoroutine(UI.GetStarLoader(loader => starLoader = loader));
			closable.Close();
			onLoad = onLoad ?? (obj => {});
			yield return this.UI.GetAsync<TUIAfter>(layer, anchorPresenter, prefabPath, args, runIntro).StartAsCoroutine(onLoad);
			yield return UI.RemoveAsync(starLoader, true, true).StartAsCoroutine();
		}

		/// <summary>
		/// The outgoing presenter finishes closing under the star loader before TUIAfter is
		/// requested with uiBefore as its anchor.
		/// </summary>
		public IEnumerator TransitUIWithStarLoader<TUIBefore, TUIAfter>(TUIBefore uiBefore, UIManager.UILayer layer, string prefabPath=null, PresenterArgs args=null, bool runIntro=true, bool runOutro=true, Action<TUIAfter> onLoad = null)
		where TUIBefore : UIPresenter
		where TUIAfter : UIPresenter {
			StarLoaderPresenter starLoader = null;
			yield return MainThreadDispatcher.StartCoroutine(UI.GetStarLoader(loader => starLoader = loader));
			yield return UI.RemoveAsync(uiBefore, runOutro, true).WaitForClose().StartAsCoroutine();
			onLoad = onLoad ?? (obj => {});
			yield return this.UI.GetAsync<TUIAfter>(layer, uiBefore, prefabPath, args, runIntro).StartAsCoroutine(onLoad);
			yield return UI.RemoveAsync(starLoader, true, true).StartAsCoroutine();
		}

		/// <summary>
		/// Same order as the overload above, but TUIAfter is anchored to anchorPresenter instead of
		/// uiBefore.
		/// </summary>
		public IEnumerator TransitUIWithStarLoader<TUIBefore, TUIAfter>(TUIBefore uiBefore, UIManager.UILayer layer, MonoPresenter anchorPresenter, string prefabPath=null, PresenterArgs args=null, bool runIntro=true, bool runOutro=true, Action<TUIAfter> onLoad = null)
		where TUIBefore : UIPresenter
		where TUIAfter : UIPresenter {
			StarLoaderPresenter starLoader = null;
			yield return MainThreadDispatcher.StartCoroutine(UI.GetStarLoader(loader => starLoader = loader));
			yield return UI.RemoveAsync(uiBefore, runOutro, true).WaitForClose().StartAsCoroutine();
			onLoad = onLoad ?? (obj => {});

			yield return this.UI.GetAsync<TUIAfter>(layer, anchorPresenter, prefabPath, args, runIntro).StartAsCoroutine(onLoad);
			yield return UI.RemoveAsync(starLoader, true, true).StartAsCoroutine();
		}
	}

}
