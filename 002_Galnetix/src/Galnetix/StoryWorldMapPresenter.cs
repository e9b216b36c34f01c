/*
 * Runs the story world map as a looping carousel of chapter islands placed between fixed container
 * slots. A drag or an arrow button shifts the normalizer by one step. Update then places every
 * island from the drag panel's anchored x and recomputes CurrentFocusIndex. Changes to that index
 * refocus the islands and refresh the chapter title and star label. Clicking the normalizer holds
 * control and opens the focused chapter's first stage if it is available, otherwise it shows a
 * message. Either way, control is released when that coroutine ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MVP;
using UniRx;
using UniRx.Triggers;
using GalvaTor;
using TMPro;

namespace Galnetix
{
	public class StoryWorldMapPresenter : UIPresenter<LobbyScene>
	{
		#region constants
		public const int NORMAL = 100000;
		#endregion

		#region fields
		[TransformPath("SwipeScroll")] public ScrollRect scrollRect;
		[TransformPath("SwipeScroll/Content")] public RectTransform dragPanel;
		[TransformPath("Position1", "Position2", "Position3", "Position4", "Position5")] public GameObject[] containers;
		[TransformPath("Chapter1", "Chapter2", "Chapter3", "Chapter4", "Chapter5")] public StoryWorldMapIslandPresenter[] chapters;
		[PlayAudioOnClick("ef_001")][TransformPath("ShiftButtons/RightButton")] public Button toRightButton;
		[PlayAudioOnClick("ef_001")][TransformPath("ShiftButtons/LeftButton")] public Button toLeftButton;
		[TransformPath("SwipeScroll")] public UINormalizeAnchoredPosition normalizer;
		[TransformPath("Stars/MText_Title")] public TextMeshProUGUI chapterTitleLabel;
		[TransformPath("Stars/Text")] public Text starLabelText;

		[Tooltip("fitting area ratio of zero(0) index")] public float zeroIndicesIslandFitsThreshold = 0.07f;

		public IntReactiveProperty CurrentFocusIndex = new IntReactiveProperty();
		#endregion

		public StoryWorldMapPresenter()
		{
		}

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			// scene controls
			this.Parent.headerPresenter.UpdateLayout(HeaderPresenter.HeaderPartsType.BACK_BUTTON, HeaderPresenter.HeaderPartsType.TITLE);
			this.Parent.SetBackground(true);
			this.Parent.headerPresenter.SetTitleWidth(1200);
			this.Parent.headerPresenter.titleLabel.text = I18N.Get("STORY:WORLD_MAP");
			// The back button runs _onClickClose, which transitions to the default story stage
			// before releasing control.
			this.Parent.headerPresenter.AddBackButtonCoroutineEventListener(this.Parent, this._onClickClose()).DisposeLayoutWith(this);

			// drag panel controls
			this.scrollRect.enabled = false;

			// The ScrollRect's own scrolling is switched off just above, so movement comes only
			// from these drag handlers and the shift buttons.
			var eventTrigger = this.dragPanel.AddOrGetComponent<ObservableEventTrigger>();
			// Both drag closures capture this local: begin-drag writes the start point and
			// end-drag reads it.
			Vector2 startPos = Vector2.zero;

			eventTrigger.OnBeginDragAsObservable().Subscribe(ev => {
				startPos = ev.position;
			}).DisposeLayoutWith(this);
			eventTrigger.OnEndDragAsObservable().Subscribe(ev => {
				// Only horizontal direction counts. An end x left of the start shifts by -1, and
				// anything else, including a drag that ends where it began, shifts by +1.
				this.normalizer.Shift(startPos.x > ev.position.x ? -1 : 1);
			}).DisposeLayoutWith(this);

			this.normalizer
				.OnClickAsObservableEvery()
				.Subscribe((_) => {
				// Control is held here and released by _onClickChapter on both its branches.
				this.HoldControl();
				SoundManager.Instance.PlaySound("ef_001");
				MainThreadDispatcher.StartCoroutine(this._onClickChapter(this.CurrentFocusIndex.Value));
			}).DisposeLayoutWith(this);

			// update panel element activation state by current active index
			this.CurrentFocusIndex.Subscribe(this._updateElementActivation).DisposeLayoutWith(this);

			// shift controls
			this.AddOnClickEvent(this.toLeftButton, () =>
				{
					// The left button shifts by +1, the same as a rightward drag.
					this.normalizer.Shift(1);
					this.UnholdControl();
				});
			this.AddOnClickEvent(this.toRightButton, () => {
				// The right button shifts by -1, the same as a leftward drag.
				this.normalizer.Shift(-1);
				this.UnholdControl();
			});

			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
		}

		#region properties
		public int ElementCount { get { return this.containers.Length; } }
		/// <summary>
		/// BlockWidth is one carousel step, floored to whole units, and PanelWidth is the full
		/// looped width.
		/// </summary>
		public int BlockWidth { get { return Mathf.FloorToInt(this.normalizer.normal.x); } }
		public int PanelWidth { get { return this.BlockWidth * this.ElementCount; } }
		/// <summary>
		/// C# % keeps the sign of the dividend, so a negative remainder is moved up into [0,
		/// PanelWidth). With BlockWidth 400 and 5 containers (PanelWidth 2000), an anchored x of
		/// -2450 gives -450 and then 1550.
		/// </summary>
		public int CurrentNormalizedPosition { get { int x = Mathf.FloorToInt(this.dragPanel.anchoredPosition.x) % this.PanelWidth; if (x < 0) { x += this.PanelWidth; } return x; } }
		int _calcCurrentFocus
		{
			get
			{
				// Subtracting half a block makes focus change halfway between slots, and integer
				// division truncates toward zero. With BlockWidth 400 and 5 elements, position
				// 1550 gives -1750/400 = -4, then %5 = -4, then +5 = 1. Position 199 gives 0, and
				// position 200 gives -1, which wraps to 4.
				var index = (-this.CurrentNormalizedPosition - this.BlockWidth / 2) / this.BlockWidth % this.ElementCount;
				if (index < 0) { index += this.ElementCount; }

				return index;
			}
		}
		#endregion

		#region functions
		/// <summary>
		/// Every island is placed before the focus is recomputed. Assigning an unchanged index does
		/// not notify subscribers.
		/// </summary>
		public void Update()
		{
			for (var i = 0; i < this.ElementCount; i++)
			{
				this._updateElementTransform(i);
			}

			this.CurrentFocusIndex.Value = this._calcCurrentFocus;
		}
		#endregion

		#region private
		IEnumerator _onClickClose() {
			yield return MainThreadDispatcher.StartCoroutine(SceneTransitionManager.Instance.TransitToDefaultStoryStage<StoryWorldMapPresenter>(this, this.Parent));
			this.UnholdControl();
		}

		IEnumerator _onClickChapter(int chapterIndex)
		{
			// The carousel index is cast straight to Map_Mapset, so container order must follow
			// the enum values.
			var mapset = (Map_Mapset)chapterIndex;
			var stageId = ModelManager.Instance.GetStageID(Map_Mode.Story, mapset, 1, 0, RandomMapType.UNDEFINED);

			// check stage and chapter active state
			// unlock by stage measure
			bool isAvailable = ModelManager.Instance.IsStageAvailable(stageId) && mapset <= ModelManager.Instance.GetMapset(2020200);
			if (isAvailable)
			{
				yield return MainThreadDispatcher.StartCoroutine(SceneTransitionManager.Instance.TransitToSpecifiedStoryStage<StoryWorldMapPresenter>(this, stageId, this.Parent));
			}
			else
			{
				// The message receives the zero-based chapterIndex.
				MonoSingleton<UIManager>.Instance.MessageWindow(string.Format(I18N.Get("STORY:NOT_OPEN_CAHPTER"), chapterIndex));
				SoundManager.Instance.PlaySound("ef_002");
			}

			// Runs after either branch and releases the hold taken in the click handler.
			this.UnholdControl();
		}

		void _updateElementActivation(int activeIndex)
		{
			// The loop bound comes from the chapter master count, not chapters.Length, so chapters
			// needs at least that many entries.
			var chapterCount = ModelManager.Instance.ChaptersMaster.Count;
			for (int i = 0; i < chapterCount; i++)
			{
				this.chapters[i].HasFocus.Value = (i == activeIndex);
			}

			var chapter = ChapterMasterController.Get(ModelManager.Instance.ChaptersMaster, (Map_Mapset)activeIndex);
			var chapterName = chapter != null ? chapter.title : string.Empty;
			// The title shows a one-based number: activeIndex 0 displays as chapter 1.
			this.chapterTitleLabel.text = string.Format(I18N.Get("STORY_MODE_WORLDMAP:CHAPTER_{0}._{1}"), activeIndex + 1, chapterName);

			var mapset = (Map_Mapset)activeIndex;
			int starCount = 0;
			// A mapset with no star entry displays "0 / 60".
			if (ModelManager.Instance.AdventureModeStarCounts.TryGetValue(mapset, out starCount)) {
				this.starLabelText.text = string.Format("{0} / 60", starCount);
			} else {
				this.starLabelText.text = "0 / 60";
			}
		}

		void _updateElementTransform(int index)
		{
			// Each island sits index blocks ahead of the scroll position in the loop. With
			// BlockWidth 400, 5 elements and position 1550, island 2 gets 2350 % 2000 = 350.
			var x = ((this.CurrentNormalizedPosition) + this.BlockWidth * index) % this.PanelWidth;
			if (x < 0) { x += this.PanelWidth; }

			// Continuing that example, x 350 lies in slot 0, moving toward slot 1, with an offset
			// of 350 and a lerp of 0.875.
			var currIndex = x / this.BlockWidth % this.ElementCount;
			var nextIndex = (currIndex + 1) % this.ElementCount;

			var minPosX = this.BlockWidth * currIndex;
			var curPosXOffset = x - minPosX;

			var lerpTime = Mathf.Clamp01((float)curPosXOffset / this.BlockWidth);
			// Near slot 0 on either side the island snaps onto container 0 instead of
			// interpolating. For example, x 1990 gives slot 4 with a lerp of 0.975, which is at
			// least 0.93, so it snaps to container 0.
			if (currIndex == 0 && lerpTime <= this.zeroIndicesIslandFitsThreshold)
			{
				this.chapters[index].transform.position = this.containers[currIndex].transform.position;
				this.chapters[index].transform.localScale = this.containers[currIndex].transform.localScale;
			}
			else if (nextIndex == 0 && lerpTime >= 1.0f - this.zeroIndicesIslandFitsThreshold)
			{
				this.chapters[index].transform.position = this.containers[nextIndex].transform.position;
				this.chapters[index].transform.localScale = this.containers[nextIndex].transform.localScale;
			}
			else
			{
				this.chapters[index].transform.position = Vector3.Lerp(this.containers[currIndex].transform.position, this.containers[nextIndex].transform.position, lerpTime);
				this.chapters[index].transform.localScale = Vector3.Lerp(this.containers[currIndex].transform.localScale, this.containers[nextIndex].transform.localScale, lerpTime);
			}


			// Places the island directly after its current slot's container in the sibling order.
			this.chapters[index].transform.SetSiblingIndex(this.containers[currIndex].transform.GetSiblingIndex() + 1);
		}
		#endregion
	}
}
