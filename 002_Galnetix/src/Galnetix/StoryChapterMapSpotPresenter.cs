/*
 * Shows one stage pin on the chapter map, driven by its StageID. Each new ID updates the
 * "chapter-stage" label and replaces the subscription to that stage's proceed record. Each record
 * emission then switches the lock and unlock groups, the pin color, the star sprite and the Lock
 * animator flag. The parent map presenter writes StageID and calls SetSelection.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;
using MVP;

using ixtaro;
using GalvaTor;


namespace Galnetix
{
    /// <summary>
    /// actor presenter, handle to chapter map's each stage pin.
    /// </summary>
    public class StoryChapterMapSpotPresenter : MonoPresenter
    {
        [TransformPath("Image_stagePoint")]
        public Image stagePoint;
        [TransformPath("Image_star")]
        public Image starImage;

        [AssetPath("Assets/_QuariNex/Image/UI/wMap_Chapter/StageStar.png",
            "Assets/_QuariNex/Image/UI/wMap_Chapter/StageStar_2.png",
            "Assets/_QuariNex/Image/UI/wMap_Chapter/StageStar_3.png")]
        public Sprite[] starSprites;


        [TransformPath(".")]
        public Animator toggleAnimator;

        [TransformPath("Image_unlock")]
        public GameObject unlockedGroup;
        [TransformPath("Image_unlock/Image_unlockAni/UnselectedGroup")]
        public GameObject[] unselectedObjects;

        [TransformPath("Image_lock")]
        public GameObject lockedGroup;

        [TransformPath("Button"), PlayAudioOnClick("ef_001")]
        public Button button;

        [TransformPath("Image_unlock/Image_unlockAni/UnselectedGroup/Balloon/Text")]
        public TextMeshProUGUI stageNumberLabel;
        private System.IDisposable stageIdDisposable;


        private readonly Color stagePointUnlockedColor = Color.white;
        /// <summary>
        /// Gray of 133/255, about 0.52 per channel, used for locked pins.
        /// </summary>
        private readonly Color stagePointLockedColor = new Color(133f / 255f, 133f / 255f, 133f / 255f);


        /// <summary>
        /// Writes after OnLayoutBeforeOpen trigger _onStageIdChanged; writes made earlier are
        /// replayed when the subscription starts.
        /// </summary>
        public IntReactiveProperty StageID = new IntReactiveProperty(0);

        public override string PauserHandle
        {
            get { return "ROOT"; }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Releases the sprite references on destroy.
            for (int i = 0, count = starSprites.Length; i < count; ++i)
                starSprites[i] = null;
            starSprites = null;
        }

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // Pins start locked; only a record that IsJustAvailable clears the flag.
            toggleAnimator.SetBool("Lock", true);
            StageID.Subscribe(_onStageIdChanged).DisposeLayoutWith(this);
            yield break;
        }

        void _onStageIdChanged(int stageId)
        {
            // The record is watched by the unleveled ID, so the pin reflects the stage whatever
            // level StageID names.
            var unleveled_stage_id = Singleton<ModelManager>.Instance.GetUnleveledStageID(stageId);
            var chapter_number = Singleton<ModelManager>.Instance.GetChapterNumber(stageId);
            var stage_number = Singleton<ModelManager>.Instance.GetStageNumber(stageId);
            // Chapter 2, stage 5 gives "2-5".
            this.stageNumberLabel.text = string.Format("{0}-{1}", chapter_number, stage_number);

            // update stage level record
            if (stageIdDisposable != null)
            {
                // The old subscription is detached from the layout and disposed, so only the
                // current stage's record drives the pin.
                stageIdDisposable.CancelDisposeLayoutWith(this);
                stageIdDisposable.Dispose();
            }
            stageIdDisposable = Singleton<ModelManager>.Instance.StageProceedRecords.ObserveTouchWithCurrent(unleveled_stage_id).Subscribe((stageInfo) =>
            {
                // A null record counts as locked: the lock group is shown, the pin turns gray and
                // stars are hidden.
                var isJustLocked = stageInfo.Value == null;
                unlockedGroup.SetActive(!isJustLocked);
                lockedGroup.SetActive(isJustLocked);
                stagePoint.color = (!isJustLocked) ? stagePointUnlockedColor : stagePointLockedColor;
                if (stageInfo.Value != null)
                {
                    // The record's stage_level is used directly as the star count.
                    this._setStars(stageInfo.Value.stage_level.Value);
                    if (ReactivePbStage_EntryController.IsJustAvailable(stageInfo.Value))
                    {
                        toggleAnimator.SetBool("Lock", false);
                    }
                }
                else
                {
                    this._setStars(0);
                }

            });
            stageIdDisposable.DisposeLayoutWith(this);
        }


        public void SetSelection(bool asSelected)
        {
            // A selected pin hides its unselected objects, which include the balloon with the
            // stage number.
            foreach (var gameobj in unselectedObjects)
                gameobj.SetActive(!asSelected);
        }

        void _setStars(int starCount)
        {
            // Zero hides the star image; n picks starSprites[n - 1], so 2 shows StageStar_2 at
            // native size.
            if (starCount == 0)
            {
                starImage.gameObject.SetActive(false);
                starImage.enabled = false;
                starImage.sprite = null;
            }
            else
            {
                starImage.sprite = starSprites[starCount - 1];
                starImage.SetNativeSize();
                starImage.enabled = true;
                starImage.gameObject.SetActive(true);
            }
        }
    }
}
