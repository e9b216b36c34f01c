/*
 * Fills the player's profile window from the shared Models. When the layout opens, it subscribes
 * to stars, ladder league, level, experience and stage progress, ties each subscription to the
 * layout through DisposeLayoutWith, and then runs the base open coroutine. Experience is converted
 * into progress within the current level through a PlayerLevelMaster lookup. That lookup also
 * selects the class medal sprite from the required PlayerClassIconResourceHolder. The profile
 * picture starts as a bundled default and is replaced by a downloaded image when account info is
 * present.
 */
namespace Galnetix
{
    using ixtaro;
    using MVP;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using TMPro;
    using UniLinq;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(PlayerClassIconResourceHolder))]
    public class UserProfilePresenter : AnimatorPresenterBase
    {
        [TransformPath("AniRoot/Body/Profile/Left/Icon/Mask/Image")]
        public UnityEngine.UI.Image profileImage;
        [TransformPath("AniRoot/Body/Profile/Left/IdField")]
        public UnityEngine.UI.Button friendIdButton;
        [TransformPath("AniRoot/Body/Profile/Left/IdField/Label")]
        public TextMeshProUGUI idFieldLabel;
        [TransformPath("AniRoot/Body/Profile/Right/UserName")]
        public UnityEngine.UI.Text userNameText;
        [TransformPath("AniRoot/Body/Profile/Right/ClassField/ClassIcon")]
        public UnityEngine.UI.Image playerClassIconImage;
        [TransformPath("AniRoot/Body/Profile/Right/LevelLabel")]
        public TextMeshProUGUI playerLevelText;
        [TransformPath("AniRoot/Body/Profile/Right/VipLevel")]
        public TextMeshProUGUI vipLevelText;
        [I18NFixture("USER_PROFILE"), TransformPath("AniRoot/Header/Title")]
        public TextMeshProUGUI titleLabel;
        [TransformPath("AniRoot/Header/CloseButton"), PlayAudioOnClick("ef_002")]
        public UnityEngine.UI.Button closeButton;
        [TransformPath("AniRoot/Body/Profile/Right/VipSlider")]
        public UnityEngine.UI.Slider vipExpSlider;
        [TransformPath("AniRoot/Body/Profile/Right/VipSlider/Label")]
        public TextMeshProUGUI vipExpText;
        [TransformPath("AniRoot/Body/Profile/Right/LevelSlider")]
        public UnityEngine.UI.Slider playerExpSlider;
        [TransformPath("AniRoot/Body/Profile/Right/LevelSlider/Label")]
        public TextMeshProUGUI playerExpText;
        [I18NFixture("USER_PROFILE:STORY_MODE"), TransformPath("AniRoot/Body/StoryMode/Title/Label")]
        public TextMeshProUGUI storyModeGroupTitle;
        [I18NFixture("USER_PROFILE:LATEST_CLEARED"), TransformPath("AniRoot/Body/StoryMode/Box/LastStageLabel")]
        public TextMeshProUGUI lastStageLabel;
        [TransformPath("AniRoot/Body/StoryMode/Box/LastStageValue")]
        public TextMeshProUGUI lastStageText;
        [I18NFixture("USER_PROFILE:OBTAINED_STARS"), TransformPath("AniRoot/Body/StoryMode/Box/ObtainedStarsLabel")]
        public TextMeshProUGUI storyModeStarsLabel;
        [TransformPath("AniRoot/Body/StoryMode/Box/ObtainedStarsValue")]
        public TextMeshProUGUI storyModeStarsText;
        [I18NFixture("USER_PROFILE:MATCH_MODE"), TransformPath("AniRoot/Body/MatchMode/Title/Label")]
        public TextMeshProUGUI matchModeGroupTitle;
        [I18NFixture("USER_PROFILE:CURRENT_LEAGUE"), TransformPath("AniRoot/Body/MatchMode/Box/CurrentLeagueLabel")]
        public TextMeshProUGUI currentLadderGradeLabel;
        [TransformPath("AniRoot/Body/MatchMode/Box/CurrentLeagueText")]
        public TextMeshProUGUI currentLadderGradeText;
        [TransformPath("AniRoot/Body/MatchMode/Box/LadderRankIcon")]
        public UILadderRankIcon currentLadderGradeIcon;
        [I18NFixture("USER_PROFILE:MAX_LEAGUE"), TransformPath("AniRoot/Body/MatchMode/Box/MaxLeagueGradeLabel")]
        public TextMeshProUGUI maxLeagueGradeLabel;
        [TransformPath("AniRoot/Body/MatchMode/Box/MaxLeagueGradeText")]
        public TextMeshProUGUI maxLeagueGradeText;
        [TransformPath("AniRoot/Body/MatchMode/Box/LadderMaxRankIcon")]
        public UILadderRankIcon maxLeagueGradeIcon;
        /// <summary>
        /// Used both as the initial picture and as the fallback when a download yields no sprite.
        /// </summary>
        [AssetPath("Assets/BnbUI/Common/Raw/UICommon/user_prpfile_no.png")]
        public Sprite defaultIconFixture;
        /// <summary>
        /// Resolved from this same GameObject, which the RequireComponent attribute makes sure
        /// carries the holder.
        /// </summary>
        [TransformPath(".")]
        public PlayerClassIconResourceHolder classMedalSprites;

        /// <summary>
        /// Looks up the ladder grade master for the given id and shows that same grade name and
        /// icon in both the current league and max league fields.
        /// </summary>
        private void _onLadderGradeChanged(int ladder_id)
        {
            LadderGradeMaster master = LadderGradeMasterController.LookupByLadderID(Singleton<ModelManager>.Instance.LadderGradesMaster, ladder_id);
            this.currentLadderGradeIcon.SetLadderGrade(ladder_id);
            this.maxLeagueGradeIcon.SetLadderGrade(ladder_id);
            this.currentLadderGradeText.text = master.ladder_grade;
            this.maxLeagueGradeText.text = master.ladder_grade;
        }

        /// <summary>
        /// Splits a stage id into chapter and stage numbers and shows them as chapter-stage. The
        /// stage-progress subscription passes 0 here when there are no stage records.
        /// </summary>
        private void _onLastStageChanged(int stage_id)
        {
            int chapterNumber = Models.GetChapterNumber(stage_id);
            int stageNumber = Models.GetStageNumber(stage_id);
            this.lastStageText.text = string.Format("{0}-{1}", chapterNumber, stageNumber);
        }

        /// <summary>
        /// A zero requirement is replaced by 1 before both the text and the division, so the
        /// division never has a zero divisor. For example, 200 of 500 shows 200/500 and sets the
        /// slider to 0.4, and Clamp01 caps overflow such as 600/500 at 1.
        /// </summary>
        private void _onPlayerExpChanged(int partial_exp, int required_exp)
        {
            required_exp = (required_exp != 0) ? required_exp : 1;
            this.playerExpText.text = string.Format("{0}/{1}", partial_exp, required_exp);
            this.playerExpSlider.value = Mathf.Clamp01(((float) partial_exp) / ((float) required_exp));
        }

        /// <summary>
        /// Unlike the player bar, this writes the text before the zero guard. The (0, 0) call made
        /// on open therefore shows 0/0 with the slider at 0.
        /// </summary>
        private void _onVipExpChanged(int partial_exp, int required_exp)
        {
            this.vipExpText.text = string.Format("{0}/{1}", partial_exp, required_exp);
            required_exp = (required_exp != 0) ? required_exp : 1;
            this.vipExpSlider.value = Mathf.Clamp01(((float) partial_exp) / ((float) required_exp));
        }

        /// <summary>
        /// Reads the current experience once to pick the class medal; the value is cast to int for
        /// the level lookup.
        /// </summary>
        public IEnumerator OnLayoutBeforeDeploy()
        {
            long exp = Models.UserStatusRecord.exp.Value;
            PlayerLevelMaster master = PlayerLevelMasterController.LookupByExp(Models.PlayerLevelsMaster, (int) exp);
            this.playerClassIconImage.sprite = this.classMedalSprites.Get(master.class_id);
            yield break;
        }

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            this.AddCloseButton(this.closeButton, true, true);
            Models.ObserveTotalAdventureModeStars().Subscribe<int>(delegate (int stars) {
                this.storyModeStarsText.text = stars.ToString();
            }).DisposeLayoutWith(this);
            // Each league change calls _onLadderGradeChanged with the new id.
            Models.CurrentLadderLeague.Subscribe<int>(this._onLadderGradeChanged).DisposeLayoutWith(this);
            Models.UserStatusRecord.vip_level.Subscribe<int>(delegate (int viplevel) {
                this.vipLevelText.text = string.Format(I18N.Get("USER_PROFILE:VIP._{0}"), 0);
            }).DisposeLayoutWith(this);
            Models.UserStatusRecord.level.Subscribe<int>(delegate (int level) {
                this.playerLevelText.text = string.Format(I18N.Get("USER_PROFILE:LV._{0}"), level);
            }).DisposeLayoutWith(this);
            this.userNameText.text = Models.UserStatusRecord.nick_name;
            // partial_exp is the experience gained within the current level. With maxexp 1500,
            // needexp 500 and exp 1200, it is 1200 - 1000 = 200, shown against the 500 needed. The
            // medal sprite is refreshed on every change, so a change of class_id updates the icon.
            Models.UserStatusRecord.exp.Subscribe<long>(delegate (long exp) {
                PlayerLevelMaster master = PlayerLevelMasterController.LookupByExp(Models.PlayerLevelsMaster, (int) exp);
                long partial_exp = exp - (master.maxexp - master.needexp);
                this._onPlayerExpChanged((int) partial_exp, master.needexp);
                this.playerClassIconImage.sprite = this.classMedalSprites.Get(master.class_id);
            }).DisposeLayoutWith(this);
            // The default is set synchronously, so the image is never blank while a download is
            // pending or when no account info exists.
            this.profileImage.sprite = this.defaultIconFixture;
            if (MonoSingleton<MsdkManager>.Instance.CurrentMyInfo.Value != null)
            {
                string msdkPhotoUrl = MonoSingleton<MsdkManager>.Instance.CurrentMyInfo.Value.pictureLarge;
                MonoSingleton<WWWImageManager>.Instance.Get(msdkPhotoUrl, delegate (Sprite sprite) {
                    // A null sprite from the download keeps the default picture in place.
                    this.profileImage.sprite = sprite ?? this.defaultIconFixture;
                }, null);
            }
            this._onVipExpChanged(0, 0);
            // StartWith emits the current count, so the label is filled on open even with zero
            // records; Where ignores later changes that leave the collection empty.
            Models.StageProceedRecords.ObserveCountChanged().Where<int>(delegate (int count) {
                return count > 0;
            }).StartWith<int>(Models.StageProceedRecords.Count).Subscribe<int>(delegate (int _) {
                int lastStageId = 0;
                IEnumerable<KeyValuePair<int, ReactivePbStage_Entry>> stageRecords = Singleton<ModelManager>.Instance.StageProceedRecords.AsSafeEnumerable<KeyValuePair<int, ReactivePbStage_Entry>>();
                if (stageRecords.Any<KeyValuePair<int, ReactivePbStage_Entry>>())
                {
                    // Stage ids are the dictionary keys, and the highest one is shown; for
                    // example, keys 101 and 203 give 203.
                    lastStageId = stageRecords.Max<KeyValuePair<int, ReactivePbStage_Entry>>(delegate (KeyValuePair<int, ReactivePbStage_Entry> pair) {
                        return pair.Key;
                    });
                }
                this._onLastStageChanged(lastStageId);
            }).DisposeLayoutWith(this);
            // The base open sequence runs last, after every subscription above is in place.
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }
    }
}
