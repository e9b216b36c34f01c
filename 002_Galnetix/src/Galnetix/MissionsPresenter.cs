/*
 * Drives the lobby's mission window. Before deploy, it runs the base step and gets a character
 * loader. It then requests the progressive and daily mission lists in parallel and removes the
 * loader once both requests finish or one fails. A failure also posts a notification and ends the
 * coroutine early. On open, after the base step, it registers the close button, hides both list
 * presenters and the loading mark, and switches on the daily tab.
 */
using UnityEngine;
using System.Collections;
using MVP;
using Galnetix;

using message = ixtaro;
using UniRx;
using TMPro;
using Unity.Linq;
using UnityEngine.UI;

namespace Galnetix
{
	/// <summary>Mission list user interface controller.</summary>
	[RequirePresenter(typeof(ProgressiveMissionEntityPresenter))]
	[RequirePresenter(typeof(DailyMissionEntityPresenter))]
	public class MissionsPresenter : AnimatorPresenterBase<LobbyScene>, ILayoutBeforeDeployHandler
	{
		[TransformPath("AniRoot/Mission/Shared/btnClose")]
		[PlayAudioOnClick("ef_002")]
		public Button closeButton;

		[PlayAudioOnClick("ef_001")]
		[TransformPath("AniRoot/Mission/MissionView_ToggleGroup/DailyMission_Toggle")]
		public UIToggle 			dailyMissionToggle;

		[PlayAudioOnClick("ef_001")]
		[TransformPath("AniRoot/Mission/MissionView_ToggleGroup/ProgressiveMission_Toggle")]
		public UIToggle 			progressiveMissionToggle;

		[TransformPath("AniRoot/Mission/MissionView_ToggleGroup")]
		public UIToggleGroup		tabToggleGroup;

		[TransformPath("AniRoot/Mission/MissionView_ToggleGroup")]
		public DailyMissionListPresenter dailyMissionListPresenter;

		[TransformPath("AniRoot/Mission/MissionView_ToggleGroup")]
		public ProgressiveMissionListPresenter progressiveMissionListPresenter;
		
		[TransformPath("AniRoot/Mission/Loading")]
		public GameObject			loadingMark;

		[I18NFixture("MISSION:DAILY_MISSION")]
		[TransformPath(
			"AniRoot/Mission/MissionView_ToggleGroup/DailyMission_Toggle/Off/Mission01",
			"AniRoot/Mission/MissionView_ToggleGroup/DailyMission_Toggle/On/Mission02"
		)]
		public TextMeshProUGUI[]	dailyMissionLabels;

		[TransformPath(
			"AniRoot/Mission/MissionView_ToggleGroup/ProgressiveMission_Toggle/Off/Mission01",
			"AniRoot/Mission/MissionView_ToggleGroup/ProgressiveMission_Toggle/On/Mission02"
		)]
		[I18NFixture("MISSION:PROGRESSIVE_MISSION")]
		public TextMeshProUGUI[]	progressiveMissionLabels;

		/// <summary>
		/// Returns the same "MODAL" pauser handle that the progressive mission entity presenter
		/// returns.
		/// </summary>
		public override string PauserHandle { get { return "MODAL"; } }

		public override IEnumerator OnLayoutBeforeDeploy()
		{
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());

			CharacterLoaderPresenter _characterLoader = null;
			bool _hasError = false;

			// The loader comes back through the callback. It may stay null, and both removal
			// branches below check for that.
			yield return MainThreadDispatcher.StartCoroutine(UI.GetCharacterLoader(delegate(CharacterLoaderPresenter loader)
			{
				_characterLoader = loader;
			}));

			// WhenAll completes only after both requests succeed. The error callback sets
			// _hasError, so the code after this yield can tell a failure from a success.
			yield return Observable.WhenAll(
				NetAPI.CreateObservable<message::CSMissionList, message::SCMissionList>(
					new message::CSMissionList(),
					NetAPI.MissionList
				).AsUnitObservable(),
				NetAPI.CreateObservable<message::CSDailyMissionList, message::SCDailyMissionList>(
					new message::CSDailyMissionList(),
					NetAPI.DailyMissionList
				).AsUnitObservable()
			).StartAsCoroutine(delegate(System.Exception ex) {
				Debug.LogError(ex);
				Debug.LogException(ex);

				// Shows the exception message, passed through I18N, as a notification. The
				// subscription is not awaited, so the coroutine goes straight on to remove the
				// loader.
				MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(
					I18N.Get(ex.Message)
				).Subscribe();
				_hasError = true;
			});

			// On a network error the loader is removed and the coroutine stops here.
			if(_hasError)
			{
				// On failure, the loader is removed with its outro and destroyed immediately,
				// exactly as on success, but the coroutine then stops.
				if(_characterLoader != null)
				{
					yield return UI.RemoveAsync(_characterLoader, runOutro: true, asDestroyImmediate: true).StartAsCoroutine();
				}
				_characterLoader = null;
				yield break;
			}
			
			if(_characterLoader != null)
			{
				yield return UI.RemoveAsync(_characterLoader, runOutro: true, asDestroyImmediate: true).StartAsCoroutine();
			}
			_characterLoader = null;
		}

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

			this.AddCloseButton(closeButton);

			dailyMissionListPresenter.gameObject.SetActive(false);
			progressiveMissionListPresenter.gameObject.SetActive(false);
			loadingMark.SetActive(false);
			
			// The daily toggle is switched on last, after both lists are hidden, so the daily tab
			// is the selected tab when the window opens.
			dailyMissionToggle.isOn = true;
		}
	}
}
