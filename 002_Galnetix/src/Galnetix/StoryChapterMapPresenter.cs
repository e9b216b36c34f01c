/*
 * Builds a story chapter map screen for one mapset and drives its stage pins. OnLayoutBeforeDeploy
 * loads 19 spot presenters, parents them under the stage anchors and appends the prefab's boss
 * spot, which fills stagePointSpotPresenter. OnLayoutBeforeOpen, SetLastStage, FocusStage and
 * _subscribeButtons all read that array, so they depend on deploy having run first. On open the
 * screen sets up the header and title, plays cloud animations based on the record count, places
 * the stage pointer on the furthest recorded stage and optionally scrolls to a focus stage.
 * Tapping a pin runs OnClickSpecifiedSpot, which opens a starter modal and locks scrolling until
 * the modal closes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using UniRx;

using MVP;

using ixtaro;
using GalvaTor;



namespace Galnetix
{
    /// <summary>
    /// Provides Chapter map's ui present, included : chapter title, chain buttons, etc.
    /// Controller of multiple spot presenter.
    /// </summary>
    [PresenterPrefab("FloopyChapterMapPresenter", "CookieChapterMapPresenter", "PatritChapterMapPresenter")]
    public class StoryChapterMapPresenter : ArgumentizedAnimatorPresenterBase<LobbyScene, StoryChapterMapPresenterArgs>, ILayoutBeforeDeployHandler
    {
        /// <summary>
        /// Twenty anchors, where index i holds stage number i + 1; the first 19 receive loaded
        /// spots and the 20th already contains bossSpot.
        /// </summary>
        [TransformPath("ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint1",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint2",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint3",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint4",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint5",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint6",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint7",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint8",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint9",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint10",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint11",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint12",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint13",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint14",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint15",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint16",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint17",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint18",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint19",
            "ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint20")]
        public Transform[] stagePointsTransform;

        /// <summary>
        /// Six cloud sets, started in order as the stage record count grows, one set per three
        /// records.
        /// </summary>
        [TransformPath("ScrollView/Panel/root/MapRoot/CloudGroup/cloudset1",
            "ScrollView/Panel/root/MapRoot/CloudGroup/cloudset2",
            "ScrollView/Panel/root/MapRoot/CloudGroup/cloudset3",
            "ScrollView/Panel/root/MapRoot/CloudGroup/cloudset4",
            "ScrollView/Panel/root/MapRoot/CloudGroup/cloudset5",
            "ScrollView/Panel/root/MapRoot/CloudGroup/cloudset6")]
        public Transform[] cloudGroups;

        /// <summary>
        /// Its world position is the horizontal target that FocusStage brings the chosen stage to.
        /// </summary>
        [TransformPath("CenterPoint")]
        public GameObject centerPointToFocusWaypoint;


        [TransformPath("ScrollView")]
        public ScrollRect scrollRect;
        [TransformPath("ScrollView/Panel")]
        public GameObject scrollContent;

        /// <summary>
        /// After deploy this holds 20 entries, the 19 loaded spots followed by bossSpot at index
        /// 19, so a button index maps to stage number index + 1; it stays null until then, which
        /// FocusStage checks for.
        /// </summary>
        private StoryChapterMapSpotPresenter[] stagePointSpotPresenter;

        [TransformPath("ScrollView/Panel/root/MapRoot/root_ground/RoadGroup/StagePoint20/BossSpotPresenter")]
        public StoryChapterMapSpotPresenter bossSpot;

        [TransformPath("WorldmapButton/MText_Title")]
		[I18NFixture("STORY:CHAPTER_SELECT")]
        public TextMeshProUGUI chapterSelectButtonLabel;

        [TransformPath("StagePoint_On")]
        public Animator stagePointer;
        [TransformPath("StagePoint_On/Effect")]
        public GameObject stagePointerEffect;
        [TransformPath("WorldmapButton")]
        public Button chapterSelectButton;

        // @note: which mapset we are entering
        public Map_Mapset mapset;

        /// <summary>
        /// Zero-based index of the stage the pointer sits on; -1 until OnLayoutBeforeOpen sets it.
        /// </summary>
        public int _lastStageIndex = -1;

        public override string PauserHandle
        {
            get { return "ROOT"; }
        }


        /// <summary>
        /// A mapset whose name is Cookie gives "CookieChapterMapPresenter", which matches a name
        /// listed in the PresenterPrefab attribute.
        /// </summary>
        public static string GetPrefabByMapset(Map_Mapset mapset)
        {
            return mapset.ToString() + "ChapterMapPresenter";
        }



        public override IEnumerator OnLayoutBeforeDeploy()
        {
            // Sized 19 because stage 20 is the bossSpot inside the prefab and is not loaded here.
            var spots = new StoryChapterMapSpotPresenter[19];
            var spotLoaders = new System.IObservable<StoryChapterMapSpotPresenter>[19];
            for (var i = 0; i < 19; i++)
            {
                // All load observables are created up front and awaited together by WhenAll.
                spotLoaders[i] = UI.GetAsync<StoryChapterMapSpotPresenter>(UIManager.UILayer.GROUND, this);
            }
            // WhenAll keeps the order of spotLoaders, so loadedSpots[i] lands under
            // stagePointsTransform[i] and gets stage number i + 1.
            yield return Observable.WhenAll(spotLoaders).StartAsCoroutine((loadedSpots) =>
                {
                    for (var i = 0; i < 19; i++)
                    {
                        var spot = loadedSpots[i];
                        // Level argument 0 is passed, so the pin starts on that level's ID for
                        // stage i + 1.
                        spot.StageID.Value = Models.GetStageID(Map_Mode.Story, mapset, i + 1, 0);
                        spot.transform.SetParent(stagePointsTransform[i], false);
                        // First sibling draws first in uGUI, so the pin stays behind other
                        // children of the anchor, such as the stage pointer once SetLastStage
                        // parents it there.
                        spot.transform.SetAsFirstSibling();
                        spots[i] = spot;
                    }
                });

            // The base deploy runs only after every spot is parented.
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());

            // The boss pin is hard-wired to stage number 20.
            bossSpot.StageID.Value = Models.GetStageID(Map_Mode.Story, mapset, 20, 0);

            stagePointSpotPresenter = spots.Concat(new StoryChapterMapSpotPresenter[] { bossSpot }).ToArray();

            //로드 다되면 버튼 업데이트
            this.AddUIJumpButtonWithStarLoader<StoryChapterMapPresenter, StoryWorldMapPresenter>(chapterSelectButton, Parent);


        }

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // Header shows back, title and three currency parts for this screen.
            Parent.headerPresenter.UpdateLayout(
                HeaderPresenter.HeaderPartsType.BACK_BUTTON,
                HeaderPresenter.HeaderPartsType.TITLE,
                HeaderPresenter.HeaderPartsType.CLOVER,
                HeaderPresenter.HeaderPartsType.LUCCI,
                HeaderPresenter.HeaderPartsType.CASH
            );
            // Back button runs _closeAction; the listener is disposed together with this layout.
            Parent.headerPresenter.AddBackButtonCoroutineEventListener(Parent, _closeAction()).DisposeLayoutWith(this);
            Parent.headerPresenter.SetTitleWidth(500);
            SoundManager.Instance.PlayBGM("bg_main_002");

            chapterSelectButton.OnClickAsObservable().Subscribe(_ =>
            {
                SoundManager.Instance.PlaySound("ef_001");
            }).DisposeLayoutWith(this);

            // @note: gather chapter info for proper title
            var chapterMasterInfo = ChapterMasterController.Get(Models.ChaptersMaster, mapset);
            // Falls back to the mapset's enum name when the chapter master has no entry.
            if (chapterMasterInfo != null)
            {
                Parent.headerPresenter.titleLabel.text = chapterMasterInfo.title;
            }
            else
            {
                Parent.headerPresenter.titleLabel.text = mapset.ToString();
            }
            // Footer and background are turned off while the map is open.
            Parent.footerPresenter.gameObject.SetActive(false);
            Parent.SetBackground(false);

            // pre-calculation for focusing
            var allStageRecord = Singleton<ModelManager>.Instance.StageProceedRecords;
            // Lazy query of stage numbers that have a record in this mapset; it is re-evaluated by
            // each Any and Max call. Records for stages 1, 2 and 3 yield 1, 2 and 3.
            var recordStageIds = from pair in allStageRecord
                let stage_id = pair.Key
                where Singleton<ModelManager>.Instance.GetMapset(stage_id) == mapset
                select Singleton<ModelManager>.Instance.GetStageNumber(stage_id);

            // Cloud animation is wired only when this mapset has at least one record.
            if (recordStageIds.Any())
            {
                // Count covers all stage records, not just this mapset's; StartWith applies the
                // current count immediately, before any change arrives.
                Singleton<ModelManager>.Instance.StageProceedRecords.ObserveCountChanged().StartWith(Singleton<ModelManager>.Instance.StageProceedRecords.Count).Subscribe(count =>
                {
                    // Integer division: 7 records give 2 sets, and 18 or more give all 6.
                    int cloudAnimationCount = Mathf.Clamp(count / 3, 0, 6);

                    // PlayMode is only ever set to 1 here and is never set back, so clouds stay
                    // played when the count drops.
                    for (int i = 0; i < cloudAnimationCount; i++)
                    {
                        Animator[] valid_cloud_animators = cloudGroups[i].GetComponentsInChildren<Animator>();
                        foreach (var animator in valid_cloud_animators)
                            animator.SetInteger("PlayMode", 1);
                    }
                }).DisposeLayoutWith(this);
            }

            // @note: default Last stage is at [0] StagePoint
            _lastStageIndex = recordStageIds.Max() - 1;
            // The pointer is hidden while SetLastStage moves it. Highest recorded stage number 5
            // gives index 4, which is where the pointer is placed.
            stagePointer.gameObject.SetActive(false);
            SetLastStage(_lastStageIndex);
            // Args is optional; its stage ID is converted to a zero-based index for FocusStage.
            if (Args != null)
            {
                FocusStage(Singleton<ModelManager>.Instance.GetStageNumber(Args.FocusStageId) - 1);
            }

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

            // Runs over all 20 anchors. spot_index is a per-iteration copy, so each subscription
            // keeps its own index.
            for (int i = 0; i < stagePointsTransform.Length; i++)
            {
                var spot_index = i;
                int stageID = Singleton<ModelManager>.Instance.GetStageID(Map_Mode.Story, mapset, i + 1, 0);
                // ObserveTouchWithCurrent emits the current record and then later touches; each
                // emission writes this stage's ID into the matching pin.
                Singleton<ModelManager>.Instance.StageProceedRecords.ObserveTouchWithCurrent(stageID)
                    .Subscribe(stageRecord => _onSpotUpdate(spot_index, stageID, stageRecord.Value))
                    .DisposeLayoutWith(this);
            }

            // Buttons are bound only after the base open has completed.
            _subscribeButtons();

            // Pointer is shown again once placement and subscriptions are done.
            stagePointer.gameObject.SetActive(true);
        }

        /// <summary>
        /// Plays the pointer animation, then enables the effect one frame plus 1/6 s (about 0.167
        /// s) later and switches on its NcAutoDeactive component.
        /// </summary>
        public void PlayFirstOpenEffect()
        {
            stagePointer.gameObject.SetActive(true);
            stagePointer.Play("StagePoint_On");
            Observable.NextFrame().Delay(System.TimeSpan.FromSeconds(1.0f / 6f)).Subscribe(_ =>
            {
                stagePointerEffect.SetActive(true);
                stagePointerEffect.GetComponent<NcAutoDeactive>().enabled = true;
            });

        }

        void _subscribeButtons()
        {
            int i = 0;
            foreach (var stagePoint in stagePointSpotPresenter)
            {
                // index is copied per iteration, so each button passes its own position, 0 to 19,
                // to OnClickSpecifiedSpot.
                int index = i++;
                this.AddOnClickCoroutine(stagePoint.button, () => OnClickSpecifiedSpot(index));
            }
        }

        /// <summary>
        /// On a normal close, removes the 19 loaded spots one at a time and waits for each;
        /// bossSpot is part of the prefab and is left alone. When asDestroyImmediate is set,
        /// removal is skipped. Errors are logged.
        /// </summary>
        public override IEnumerator OnLayoutBeforeClose(bool asInstant, bool asDestroyImmediate = false)
        {
            if (!asDestroyImmediate)
            {
                for (int i = 0; i < 19; i++)
                {
                    yield return UI.RemoveAsync(stagePointSpotPresenter[i], true, true)
                        .StartAsCoroutine((spot) =>
                        {
                            stagePointSpotPresenter[i] = null;
                        }, (ex) =>
                        {
                            Debug.LogError(ex);
                            Debug.LogException(ex);
                        });
                }
            }

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));
        }

        /// <summary>
        /// Returns to LobbyPresenter through the star-loader transition on the ground layer.
        /// </summary>
        private IEnumerator _closeAction()
        {
            yield return MainThreadDispatcher.StartCoroutine(
                Singleton<SceneTransitionManager>.Instance.TransitUIWithStarLoader<StoryChapterMapPresenter, LobbyPresenter>(this, UIManager.UILayer.GROUND, Parent));
        }


        /// <summary>
        /// Looks up the EASY-level ID for stage index + 1. If that stage is not available, onLoad
        /// receives null and nothing opens. Tapping the pointer's own stage replays its animation
        /// for 0.7 s first. Scrolling and the chapter select button stay disabled from the modal
        /// request until the modal closes.
        /// </summary>
        public IEnumerator OnClickSpecifiedSpot(int index, bool asPlayAnimation = true, System.Action<StoryChapterStarterPresenter> onLoad = null)
        {

            int stageId = Singleton<ModelManager>.Instance.GetStageID(Map_Mode.Story, mapset, index + 1, (int)ixtaro.StageLevel.EASY);
            // @note: if not available, return
            if (!Singleton<ModelManager>.Instance.IsStageAvailable(stageId))
            {
                onLoad?.Invoke(null);
                yield break;
            }
            SoundManager.Instance.PlaySound("ef_001");

            // @note: Touch the same image aka the first image
            if (_lastStageIndex == index)
            {
                if (asPlayAnimation)
                {
                    stagePointer.Play("StagePoint_On");
                    yield return new WaitForSeconds(0.7f);
                }
            }
            StoryChapterStarterPresenter detailModal = null;

            scrollRect.enabled = false;
            chapterSelectButton.gameObject.SetActive(false);
            // Do assigns detailModal before WaitForOpen completes, so the later ObserveClose call
            // has a value to use.
            yield return UIManager.Instance.GetAsync<StoryChapterStarterPresenter>(
                UIManager.UILayer.GROUND, this, args: new StoryChapterStarterPresenterArgs(stageId)
            ).Do((layout) =>
            {
                detailModal = layout;
                onLoad?.Invoke(layout);
            }).WaitForOpen().StartAsCoroutine();

            yield return detailModal.ObserveClose().StartAsCoroutine();
            scrollRect.enabled = true;
            chapterSelectButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// The record itself is unused; only the stage ID is written back to the pin.
        /// </summary>
        void _onSpotUpdate(int index, int stage_id ,ReactivePbStage_Entry info)
        {
            stagePointSpotPresenter[index].StageID.Value = stage_id;
        }

        /// <summary>
        /// Sets the last open stage.
        /// </summary>
        /// <param name="index">Index.</param>
        public void SetLastStage(int index)
        {
            // @note: since it's prefab, can do this
            stagePointer.transform.localPosition = Vector3.zero;
            // localPosition is zeroed and SetParent is called with worldPositionStays false, so
            // the pointer lands exactly on the anchor's origin.
            stagePointer.transform.SetParent(stagePointsTransform[index], false);
            _lastStageIndex = index;

            // Only the spot at index is marked selected and every other spot is deselected; an
            // index outside 0–19 selects none.
            for (int i = 0, count = stagePointSpotPresenter.Length; i < count; ++i)
            {
                stagePointSpotPresenter[i].SetSelection(i == index);
            }
        }

        /// <summary>
        /// Moves the scroll content only along x, by the distance from the spot to the center
        /// point, and clamps x to [-2920, -1640]. For example, with the center at x 0 and the spot
        /// at x 300, content at -2000 moves to -2300. A duration of zero or less snaps into place;
        /// otherwise a QuadIn tween moves it.
        /// </summary>
        public void FocusStage(int index, float duration = 0f)
        {
            if (stagePointSpotPresenter == null || stagePointSpotPresenter.Length == 0)
                return;

            index = Mathf.Clamp(index, 0, stagePointSpotPresenter.Length);

            var warpDistance = centerPointToFocusWaypoint.transform.position - stagePointSpotPresenter[index].transform.position;
            var xOffset = Vector3.Scale(Vector3.right, warpDistance);

            var destination = scrollContent.transform.position + xOffset;
            destination.x = Mathf.Clamp(destination.x, -2920f, -1640f);

            if (duration <= 0)
                scrollContent.transform.position = destination;
            else
            {
                var tween = scrollContent.transform.positionTo(duration, destination);
                tween.easeType = GoEaseType.QuadIn;
            }
        }
    } // end class
} // end namespace
