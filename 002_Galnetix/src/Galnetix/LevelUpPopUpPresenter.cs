/*
 * Fills a level-up popup with localized title and explanation text, the new level, the max-clover
 * increase and the class medal icon, and wires its close button. OnLayoutBeforeOpen sets the fixed
 * texts and the close button, waits for the base open routine, then plays a sound.
 * SetPlayerLevelIncreasement fills the level-specific parts from the player level master data. It
 * writes only fields that OnLayoutBeforeOpen leaves alone, so the two calls do not overwrite each
 * other.
 */
using MVP;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Galnetix
{
    public class LevelUpPopUpPresenter : AnimatorPresenterBase
    {
        // ------------------------------------------------------
        // public constants
        // ------------------------------------------------------
        public const int CLOVER_INCREASE_PER_LEVEL_UP = 1000;

        /// <summary>
        /// Path template for Resources.Load, with the class id zero-padded to three digits: class 7
        /// gives "Icon/ClassMedal/007". An id of 1000 or more prints all of its digits.
        /// </summary>
        public const string PLAYER_CLASS_MEDAL_ICON_RESOURCE_PATH = "Icon/ClassMedal/{0:D3}";

        // ------------------------------------------------------
        // view members
        // ------------------------------------------------------
        [TransformPath("AniRoot/Popup_LevelUp/PlayerClassIcon")]
        public Image playerClassIcon;

        [TransformPath("AniRoot/Popup_LevelUp/TopTitle/LevelUpRewardLabelText")]
        public TMPro.TextMeshProUGUI levelUpRewardTitleLabelText;

        [TransformPath("AniRoot/Popup_LevelUp/LevelGroup/LevelValueText")]
        public TMPro.TextMeshProUGUI levelText;

        [TransformPath("AniRoot/Popup_LevelUp/MaxCloverAlterationGroup/maxCloverAfterText")]
        public TMPro.TextMeshProUGUI maxCloverAfterText;
        [TransformPath("AniRoot/Popup_LevelUp/MaxCloverAlterationGroup/maxCloverBeforeText")]
        public TMPro.TextMeshProUGUI maxCloverBeforeText;
        [I18NFixture("USER_LEVEUP:USER_LEVEL_UP_MAXIMUM")] [TransformPath("AniRoot/Popup_LevelUp/MaxCloverAlterationGroup/cloverMaxLabelText")]
        public TMPro.TextMeshProUGUI maxCloverLabelText;

        [TransformPath("AniRoot/Popup_LevelUp/CloverObtainingGroup/ObatainedLabelText")]
        public TMPro.TextMeshProUGUI cloverObtainedLabelText;

        [TransformPath("AniRoot/Popup_LevelUp/LevelUpExplainText")]
        public TMPro.TextMeshProUGUI levelUpExplainText;

        [PlayAudioOnClick("ef_002")] [TransformPath("Button_Close")]
        public Button closeBtn;
        
        // ------------------------------------------------------
        // unity methods
        // ------------------------------------------------------
        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // The localized title is shown with two exclamation marks appended.
            levelUpRewardTitleLabelText.text = $"{I18N.Get("POPUP:LEVEL_UP_REWARD_TITLE_LABEL")}!!";
            levelUpExplainText.text = I18N.Get("USER_LEVEUP:USER_LEVEL_UP_EXPLAIN");

            this.AddCloseButton(closeBtn, true, true);

            // The base open routine runs through the main-thread dispatcher and is awaited, so the
            // sound below cannot start before it finishes.
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
            // 演出終了後に再生する
            SoundManager.Instance.PlaySound("ef_031");
        }

        // ------------------------------------------------------
        // public methods
        // ------------------------------------------------------
        public void SetPlayerLevelIncreasement(int levelBefore, int levelAfter)
        {
            // Both levels are clamped to at least 1 before the lookup, so a levelBefore of 0 or
            // below reads the level-1 row.
            PlayerLevelMaster masterBefore = PlayerLevelMasterController.Get(ModelManager.Instance.PlayerLevelsMaster, Mathf.Max(1, levelBefore));
            PlayerLevelMaster masterAfter = PlayerLevelMasterController.Get(ModelManager.Instance.PlayerLevelsMaster, Mathf.Max(1, levelAfter));

            // Shows the maxclover difference between the two levels with a leading '+'. For
            // example, 50 before and 55 after gives "+5".
            maxCloverBeforeText.text = $"+{masterAfter.maxclover - masterBefore.maxclover}";
            levelText.text = $"{levelAfter}";
            // The medal is picked from the after-level's class_id through the template above.
            playerClassIcon.sprite = Resources.Load<Sprite>(string.Format(PLAYER_CLASS_MEDAL_ICON_RESOURCE_PATH, masterAfter.class_id));
        }
    }
}
