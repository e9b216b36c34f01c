/*
 * Shows another player's profile in a modal window. Before deploy, it asks the server for the
 * profile whose id is in its args, stores the reply in _profile, and fills the texts, league
 * names, equipment slot icons, avatar and class medal from it. If the request fails, it shows a
 * message and marks the deploy cancelled. Before open, it spawns the character model and bubble
 * from the same stored profile, so the deploy step must have succeeded first. The character and
 * bubble subscriptions share one disposable group tied to the layout, and disposing that group
 * also returns the bubble to CharacterManager.
 */
using ixtaro;
using MVP;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Galnetix
{
	[RequireComponent(typeof(PlayerClassIconResourceHolder))]
	public class NeighbourProfilePresenter : ArgumentizedAnimatorPresenterBase<NeighbourProfilePresenterArgs>, ILayoutBeforeDeployHandler, ILayoutDeployCancellable {
		[TransformPath("AniRoot/Header/Title")]
		[I18NFixture("USER_PROFILE:PLAYER_INFORMATION")]
		public TMPro.TextMeshProUGUI titleLabel;

		[TransformPath("AniRoot/Body/Profile/Left/Icon/Mask/Image")]
		public Image userProfileImage;
		[TransformPath("AniRoot/Body/Profile/Right/UserName")]
		public Text userNicknameText;
		[TransformPath("AniRoot/Body/Profile/Left/IdField/Label")]
		public TMPro.TextMeshProUGUI firnedUserIdText;
		[TransformPath("AniRoot/Body/Profile/Right/ClassField/ClassIcon")]
		public Image userClassMedalImage;
		[TransformPath("AniRoot/Body/Profile/Right/LevelLabel")]
		public TMPro.TextMeshProUGUI playerLevelText;
		[TransformPath("AniRoot/Body/Profile/Right/VipLevel")]
		public TMPro.TextMeshProUGUI vipLevelText;

		[I18NFixture("USER_PROFILE:STORY_MODE")]
		[TransformPath("AniRoot/Body/StoryMode/Title/Label")]
		public TMPro.TextMeshProUGUI adventureModeLabel;
		[TransformPath("AniRoot/Body/StoryMode/Box/LastStageLabel")]
		[I18NFixture("USER_PROFILE:LATEST_CLEARED")]
		public TMPro.TextMeshProUGUI lastAdventureModeStageLabel;
		[TransformPath("AniRoot/Body/StoryMode/Box/LastStageValue")]
		public TMPro.TextMeshProUGUI lastAdventureModeStageText;
		[TransformPath("AniRoot/Body/StoryMode/Box/ObtainedStarsLabel")]
		[I18NFixture("USER_PROFILE:OBTAINED_STARS")]
		public TMPro.TextMeshProUGUI starCountLabel;
		[TransformPath("AniRoot/Body/StoryMode/Box/ObtainedStarsValue")]
		public TMPro.TextMeshProUGUI starCountText;

		[I18NFixture("USER_PROFILE:MATCH_MODE")]
		[TransformPath("AniRoot/Body/MatchMode/Title/Label")]
		public TMPro.TextMeshProUGUI matchModeLabel;
		[I18NFixture("USER_PROFILE:CURRENT_LEAGUE")]
		[TransformPath("AniRoot/Body/MatchMode/Box/CurrentLeagueLabel")]
		public TMPro.TextMeshProUGUI currentLeagueLabel;
		[TransformPath("AniRoot/Body/MatchMode/Box/CurrentLeagueText")]
		public TMPro.TextMeshProUGUI currentLeagueText;
		[I18NFixture("USER_PROFILE:MAX_LEAGUE")]
		[TransformPath("AniRoot/Body/MatchMode/Box/HighestLeagueLabel")]
		public TMPro.TextMeshProUGUI highestLeagueLabel;
		[TransformPath("AniRoot/Body/MatchMode/Box/HighestLeagueText")]
		public TMPro.TextMeshProUGUI highestLeagueText;

		[TransformPath("AniRoot/Body/Character/CharacterLevelLabel")]
		[I18NFixture("USER_PROFILE:CHARACTER_LEVEL")]
		public TMPro.TextMeshProUGUI characterLevelLabel;
		[TransformPath("AniRoot/Body/Character/CharacterLevelText")]
		public TMPro.TextMeshProUGUI characterLevelText;
		[TransformPath("AniRoot/Body/Character/EnhancedLevelLabel")]
		[I18NFixture("USER_PROFILE:CHARACTER_PUZZLE_ENHANCED_LEVEL")]
		public TMPro.TextMeshProUGUI characterPuzzleEnhancedLevelLabel;
		[TransformPath("AniRoot/Body/Character/EnhancedLevelText")]
		public TMPro.TextMeshProUGUI characterPuzzleEnhancedLevelText;
		[TransformPath("AniRoot/Body/Character/CharacterPosition")]
		public Transform characterPosition;
		[TransformPath("AniRoot/Body/Character/BubblePosition")]
		public Transform bubblePosition;
		[TransformPath("AniRoot/Body/Character/HatSlot/ItemImage")]
		public Image hatImage;
		[TransformPath("AniRoot/Body/Character/WingSlot/ItemImage")]
		public Image wingImage;
		[TransformPath("AniRoot/Body/Character/BombSlot/ItemImage")]
		public Image bubbleImage;
		[TransformPath("AniRoot/Body/Character/ShashashaSlot/ItemImage")]
		public Image shashashaImage;


		[TransformPath("AniRoot/Header/CloseButton")]
		public Button closeButton;
		[AssetPath("Assets/BnbUI/Common/Raw/UICommon/user_prpfile_no.png")]
		public Sprite defaultIconFixture;
		[TransformPath("AniRoot/Body/Profile/Left/IdField")]
		public Button friendIdButton;

		/// <summary>
		/// The path "." resolves to this object itself, and the RequireComponent attribute on the
		/// class ensures it carries a PlayerClassIconResourceHolder.
		/// </summary>
		[TransformPath(".")]
		public PlayerClassIconResourceHolder classMedalSprites;

		/// <summary>
		/// Set to true by OnLayoutBeforeDeploy when the profile request fails.
		/// </summary>
		public bool IsDeployCancelled { get; set; }
		private PbUserProfile _profile;
		/// <summary>
		/// Groups the character spawn subscription, the bubble subscription and the bubble release
		/// for one _onCharacterChanged call. The next call replaces it.
		/// </summary>
		private CompositeDisposable _characterDisposable;
		/// <summary>
		/// The bubble currently parented under bubblePosition. It goes back to CharacterManager
		/// through PushBubble before it is replaced or when the group is disposed.
		/// </summary>
		private MBubble bubbleInstance;

		public override IEnumerator OnLayoutBeforeDeploy() {
			// The base deploy step finishes before the profile request starts.
			yield return MainThreadDispatcher.StartCoroutine (base.OnLayoutBeforeDeploy ());
			Exception takenEx = null;
			// Without args, the request goes out with an empty profile id.
			string profile_id = Args != null ? Args.profile_id : string.Empty;
			// Wraps the callback-style NetAPI call in an observable. First() completes on the
			// first reply, and StartAsCoroutine waits for it and routes the result to one of the
			// two callbacks, so an error is captured in takenEx instead of being thrown inside the
			// coroutine.
			yield return Observable.StartAsCoroutine(Observable.Create<SCUserProfile> (ob => {
				return MonoPresenter.NetAPI.UserProfile (new CSUserProfile {
					profile_id = profile_id
				}, ob.OnNext, ob.OnError, true);
			}).First(), ack => {
				_profile = ack.user_profile;
			}, e => {
				takenEx = e;
			});
			// The exception message is looked up as an I18N key. After the cancel flag is set the
			// coroutine ends, so none of the fields below are filled and _profile stays unset.
			if (takenEx != null) {
				UI.MessageWindow (I18N.Get(takenEx.Message), null, null);
				IsDeployCancelled = true;
				yield break;
			}

			userNicknameText.text = _profile.nickname;
			playerLevelText.text = string.Format(I18N.Get("LV_{0}"), _profile.level);
			vipLevelText.text = string.Format(I18N.Get("VIP_{0}"), 0);
			characterLevelText.text = _profile.char_level.ToString ();
			characterPuzzleEnhancedLevelText.text = _profile.char_enhanced_level.ToString ();

			_onLastStageChanged (_profile.last_stage_id * 10);
			starCountText.text = _profile.star_count.ToString ();

			// Maps the league score to a grade name through the ladder grade master.
			var info = LadderGradeMasterController.LookupByLadderScore (Singleton<ModelManager>.Instance.LadderGradesMaster, _profile.current_league);
			currentLeagueText.text = info.ladder_grade;

			// Taking the larger score keeps the highest league from showing below the current one.
			// For example, highest 1200 and current 1500 looks up 1500.
			info = LadderGradeMasterController.LookupByLadderScore (Singleton<ModelManager>.Instance.LadderGradesMaster, Mathf.Max(_profile.highest_league, _profile.current_league));
			highestLeagueText.text = info.ladder_grade;

			// Each equipment slot is hidden when the profile has no id for it, or when no sprite
			// exists for that item id.
			if (!_profile.bubble_idSpecified) {
				bubbleImage.gameObject.SetActive (false);
			} else {
				bubbleImage.sprite = MItemSpriteManager.Instance.GetSpriteByItemId (_profile.bubble_id);
				bubbleImage.gameObject.SetActive (bubbleImage.sprite != null);
			}
			if (!_profile.hat_idSpecified) {
				hatImage.gameObject.SetActive (false);
			} else {
				hatImage.sprite = MItemSpriteManager.Instance.GetSpriteByItemId (_profile.hat_id);
				hatImage.gameObject.SetActive (hatImage.sprite != null);
			}
			if (!_profile.wing_idSpecified) {
				wingImage.gameObject.SetActive (false);
			} else {
				wingImage.sprite = MItemSpriteManager.Instance.GetSpriteByItemId (_profile.wing_id);
				wingImage.gameObject.SetActive (wingImage.sprite != null);
			}
			if (!_profile.sha_idSpecified) {
				shashashaImage.gameObject.SetActive (false);
			} else {
				shashashaImage.sprite = MItemSpriteManager.Instance.GetSpriteByItemId (_profile.sha_id);
				shashashaImage.gameObject.SetActive (shashashaImage.sprite != null);
			}

			// A failed load gives a null sprite, which falls back to the default icon. The load
			// subscription is disposed together with the layout.
			MonoSingleton<WWWImageManager>.Instance.Get(_profile.profile_url, sprite => {
				userProfileImage.sprite = sprite ?? defaultIconFixture;
			}, null).DisposeLayoutWith(this);

			// The class medal comes from the class_id that the level master gives for the
			// profile's level.
			var levelInfo = PlayerLevelMasterController.Get(MonoPresenter.Models.PlayerLevelsMaster, _profile.level);
			this.AddCloseButton (closeButton, true, true);
			userClassMedalImage.sprite = classMedalSprites.Get (levelInfo.class_id);
		}

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant) {
			// Uses the stored _profile, which OnLayoutBeforeDeploy must have filled. char_index is
			// passed as the character id.
			_onCharacterChanged (_profile.char_index, _profile.bubble_id, _profile.hat_id, _profile.wing_id);
			yield return MainThreadDispatcher.StartCoroutine (base.OnLayoutBeforeOpen (asInstant));
		}

		private void _onLastStageChanged(int stage_id) {
			// Models splits the stage id into a chapter number and a stage number, and the label
			// shows them as "chapter-stage": chapter 3, stage 7 gives "3-7".
			int chapterNum = MonoPresenter.Models.GetChapterNumber (stage_id);
			int stageNum = MonoPresenter.Models.GetStageNumber (stage_id);
			lastAdventureModeStageText.text = string.Format ("{0}-{1}", chapterNum, stageNum);
		}

		private void _onCharacterChanged(int characterId, int bubbleId,
			int hatId, int wingId) {
			// Detaches the previous group from the layout and disposes it, which releases the
			// earlier character and bubble, so repeated calls don't pile up models.
			if (_characterDisposable != null) {
				_characterDisposable.CancelDisposeLayoutWith (this);
				_characterDisposable.Dispose ();
				_characterDisposable = null;
			}
			_characterDisposable = new CompositeDisposable();
			// Ties the new group to the layout, so closing the layout disposes it.
			_characterDisposable.DisposeLayoutWith(this);

			var playerCharacter = CharacterUIStandProcedure.SpawnCharacterOnSpecifiedTransform (
				characterId, characterPosition,
				true, hatId, wingId, null, null, MCharacterAnimation.CharacterColor.plain);
			// Keeping the spawn subscription in the group means disposing the group ends it.
			_characterDisposable.Add (playerCharacter.Subscribe ());

			var bubbleObservable = Singleton<CharacterManager>.Instance.GetBubbleAsync (bubbleId);
			_characterDisposable.Add ( bubbleObservable.Subscribe(bubble => {
					// The previously held bubble goes back to CharacterManager before the new one
					// takes its place.
					if (bubbleInstance != null) {
						Singleton<CharacterManager>.Instance.PushBubble (bubbleInstance);
						bubbleInstance = null;
					}
					// A null result leaves the bubble slot empty.
					if(bubble != null) {
						bubbleInstance = bubble;
						// Passing false keeps the bubble's local position relative to
						// bubblePosition instead of its world position.
						bubbleInstance.transform.SetParent (bubblePosition, false);
					}
				}));
			// The last entry returns the held bubble when the group is disposed, which covers both
			// layout close and a later _onCharacterChanged call.
			_characterDisposable.Add (Disposable.Create(() => {
				if (bubbleInstance != null) {
					Singleton<CharacterManager>.Instance.PushBubble (bubbleInstance);
					bubbleInstance = null;
				}
			}));
		}

}
}
