/*
 * Runs the screen that starts a story stage: it shows the stage's rewards, title and unlocked
 * difficulties, the current character's stats, and starts the game on request.
 * OnLayoutBeforeDeploy wires everything up: the StageId reactive property drives
 * _onStageIdChanged, the difficulty toggles rewrite StageId into its leveled variant, and the
 * current-character stream drives _onCharacterChanged. The start button runs _onStartClicked,
 * which asks the server to start the game, plays the clover animation, closes this presenter and
 * loads the play scene. The clover animation object (useClover) is shared between deploy, stage
 * changes and start, so CreateUseClover must run before the first stage update.
 */
#pragma warning disable 109
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Collections;
using System;
using MVP;
using ixtaro;
using UniLinq;
using System.Collections.Generic;

/// <summary>
/// Carries the stage id the presenter opens with; OnLayoutBeforeDeploy copies it into StageId.
/// </summary>
public class StoryChapterStarterPresenterArgs : PresenterArgs
{
    public StoryChapterStarterPresenterArgs(int stage_id)
    {
        this.StageId = stage_id;
    }

    public int StageId { get; private set; }
}

namespace Galnetix
{
    /// <summary>
    /// Child of StoryChapterMapPresenter; Parent.Parent is used to reach the header's back button.
    /// </summary>
    public class StoryChapterStarterPresenter : ArgumentizedAnimatorPresenterBase<StoryChapterMapPresenter, StoryChapterStarterPresenterArgs>, ILayoutBeforeDeployHandler
    {
        [TransformPath("Left_Root/Panel_Left/StageInformation/QuestButton")]
        [PlayAudioOnClick("ef_001")]
        public Button questButton;

        [PlayAudioOnClick("ef_001")]
        [TransformPath("Right_Root/BottomGroup/OttoClearButton")]
        public Button autoClearButton;

        [PlayAudioOnClick("ef_001")]
        [TransformPath("Right_Root/BottomGroup/GameStart")]
        public Button startButton;

        [TransformPath("Left_Root/Panel_Left/StageLv/HellToggle")]
        [PlayAudioOnClick("ef_001")]
        public UIToggle hellToggle;

        [PlayAudioOnClick("ef_001")]
        [TransformPath("Left_Root/Panel_Left/StageLv/NormalToggle")]
        public UIToggle normalToggle;

        [PlayAudioOnClick("ef_001")]
        [TransformPath("Left_Root/Panel_Left/StageLv/EasyToggle")]
        public UIToggle easyToggle;

        /// <summary>
        /// Bound to the same path as normalPanel, so both fields refer to the StageLv object.
        /// </summary>
        [TransformPath("Left_Root/Panel_Left/StageLv")]
        public UIToggleGroup difficultyToggleGroup;

        /// <summary>
        /// Three paths give three slots; _onStageIdChanged indexes 0 to 2 and relies on exactly
        /// this count.
        /// </summary>
        [TransformPath("Left_Root/Panel_Left/StageInformation/item1", "Left_Root/Panel_Left/StageInformation/item2", "Left_Root/Panel_Left/StageInformation/item3")]
        public Image[] rewardItemImage;

        [TransformPath("Left_Root/Panel_Left/Lucci/LucciText")]
        public Text rewardLucciText;

        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/LevelBox/Image_Number_Lv")]
        public TMPro.TextMeshProUGUI levelText;

        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/LevelBox/Gauge")]
        public Slider expSlider;

        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/PuzzleBox/Image_Number_Puzzle")]
        public TMPro.TextMeshProUGUI puzzleCountText;

        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/PuzzleBox/Gauge")]
        public Slider puzzleSlider;

        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/Bomb/Value")]
        public Text bombCountText;

        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/Attack/Value")]
        public Text attackNumberText;

        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/Range/Value")]
        public Text rangeNumberText;

        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/Life/Value")]
        public Text lifeNumberText;

        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/Speed/Value")]
        public Text speedNumberText;

        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/CharacterContainer")]
        public GameObject characterContainer;

        [TransformPath("Left_Root/Panel_Left/PopupBar/QuestStoryChapterText")]
        public TMPro.TextMeshProUGUI stageTitle;

        [TransformPath("Left_Root/Panel_Left/Hidden")]
        public GameObject hiddenPanel;

        [TransformPath("Left_Root/Panel_Left/StageLv")]
        public GameObject normalPanel;

        /// <summary>
        /// Same path as autoClearButton, held as a GameObject rather than a Button.
        /// </summary>
        [TransformPath("Right_Root/BottomGroup/OttoClearButton")]
        public GameObject autoclearObj;

        [TransformPath("Left_Root/Panel_Left/Hidden/Gauge")]
        public Slider timeLeftSlider;

        [TransformPath("Left_Root/Panel_Left/Hidden/HiddencCount")]
        public Text timeLeftText;

        [TransformPath("Right_Root/Panel_Right/AdventureItemShop")]
        public AdventureStartPopupItemPresenter adventrureShopPresenter;

        //Layout.
        [I18NFixture("LEVEL")]
        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/LevelBox/MText_Title")]
        public TMPro.TextMeshProUGUI levelLabel;

        [I18NFixture("PUZZLE")]
        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/PuzzleBox/MText_Title 1")]
        public TMPro.TextMeshProUGUI puzzleLabel;

        [I18NFixture("BUBBLES")]
        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/Bomb/Text")]
        public TMPro.TextMeshProUGUI bubbleLabel;

        [I18NFixture("ATTACK")]
        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/Attack/Text")]
        public TMPro.TextMeshProUGUI attackLabel;

        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/Range/Text")]
        [I18NFixture("RANGE")]
        public TMPro.TextMeshProUGUI rangeLabel;

        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/Life/Text")]
        [I18NFixture("LIFE")]
        public TMPro.TextMeshProUGUI lifeLabel;

        [I18NFixture("SPEED")]
        [TransformPath("Left_Root/Panel_Left/CharacterInfoView/Speed/Text")]
        public TMPro.TextMeshProUGUI speedLabel;

        [TransformPath("Left_Root/Panel_Left/AcquisitionLucci")]
        [I18NFixture("STORY:ACQUESTION_LUCCI")]
        public TMPro.TextMeshProUGUI acquestionLucciLabel;

        [I18NFixture("STORY:AVAILABLE_MATERIAL")]
        [TransformPath("Left_Root/Panel_Left/StageInformation/AcquisitionItems")]
        public TMPro.TextMeshProUGUI acquestionMaterialLabel;

        [I18NFixture("STORY:START_GAME")]
        [TransformPath("Right_Root/BottomGroup/GameStart/Nomal/SettingsRoom_Text13")]
        public TMPro.TextMeshProUGUI startGameButtonLabel;

        [I18NFixture("STORY:QUEST_INFO")]
        [TransformPath("Left_Root/Panel_Left/StageInformation/QuestButton/Nomal/Label", "Left_Root/Panel_Left/StageInformation/QuestButton/Disabled/Label")]
        public TMPro.TextMeshProUGUI[] questInfoButtonLabel;

        [I18NFixture("STORY:EASY")]
        [TransformPath("Left_Root/Panel_Left/StageLv/EasyToggle/Disabled/Label", "Left_Root/Panel_Left/StageLv/EasyToggle/Nomal/Label")]
        public TMPro.TextMeshProUGUI[] difficultyEasyToggleLabel;

        [TransformPath("Left_Root/Panel_Left/StageLv/NormalToggle/Disabled/Label", "Left_Root/Panel_Left/StageLv/NormalToggle/Nomal/Label")]
        [I18NFixture("STORY:NORMAL")]
        public TMPro.TextMeshProUGUI[] difficultyNormalToggleLabel;

        [I18NFixture("STORY:HARD")]
        [TransformPath("Left_Root/Panel_Left/StageLv/HellToggle/Disabled/Label", "Left_Root/Panel_Left/StageLv/HellToggle/Nomal/Label")]
        public TMPro.TextMeshProUGUI[] difficultyHardToggleLabel;

        [TransformPath("Right_Root/BottomGroup/OttoClearButton/Nomal/Label", "Right_Root/BottomGroup/OttoClearButton/Disabled/Label")]
        [I18NFixture("STORY:AUTO_CLEAR")]
        public TMPro.TextMeshProUGUI[] autoclearButtonLabel;

        /// <summary>
        /// Set to the localized "X{0}" pattern with a count of 0 during deploy.
        /// </summary>
        [TransformPath("Right_Root/BottomGroup/OttoClearButton/Nomal/Text", "Right_Root/BottomGroup/OttoClearButton/Disabled/Text")]
        public Text[] autoclearAmountLabels;
        //End Layout.

        [TransformPath("Right_Root/BottomGroup/GameStart/Nomal/Trans_UseClover")]
        public Transform trans_UseClover;

        [TransformPath("Image_NoClickBack")]
        public GameObject obj_NotClickBack;

        private MPlayer characterInstance;

        /// <summary>
        /// Created lazily by CreateUseClover, updated on every stage change, then closed and
        /// cleared once the start sequence finishes.
        /// </summary>
        private UseCloverAnimaion useClover;

        /// <summary>
        /// The initial value is replaced with Args.StageId in OnLayoutBeforeDeploy before anything
        /// subscribes.
        /// </summary>
        public IntReactiveProperty StageId = new IntReactiveProperty(2000010);

        public int ShowingCharacterId
        {
            get;
            private set;
        }

        /// <summary>
        /// Maps the focused toggle to a level. Any focus other than normal or hell, including easy,
        /// gives EASY.
        /// </summary>
        public int GetSelectedLevel()
        {
            if (difficultyToggleGroup.Focus == normalToggle)
            {
                return (int)ixtaro.StageLevel.NORMAL;
            }
            else if (difficultyToggleGroup.Focus == hellToggle)
            {
                return (int)ixtaro.StageLevel.HELL;
            }
            return (int)ixtaro.StageLevel.EASY;
        }

        /// <summary>
        /// Holds the subscription that spawns the current character model, so a later character
        /// change can detach it before spawning a new one.
        /// </summary>
        private IDisposable _characterDisposable;

        public override IEnumerator OnLayoutBeforeDeploy()
        {
            yield return UniRx.MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());

            // Must come before the StageId subscription, because _onStageIdChanged calls
            // useClover.SetUseClover on its first run.
            CreateUseClover();
            obj_NotClickBack.SetActive(false);

            // Reward slots stay hidden until a known stage fills them in.
            foreach (var rewardItem in rewardItemImage)
            {
                rewardItem.gameObject.SetActive(false);
            }

            // Assigned before subscribing: a UniRx ReactiveProperty pushes its current value to
            // new subscribers, so _onStageIdChanged runs once here with the argument's id.
            this.StageId.Value = this.Args.StageId;
            this.StageId.Subscribe(_onStageIdChanged).DisposeLayoutWith(this);

            this.adventrureShopPresenter.EnforceFinishState();

            ModelManager.Instance.ObserveCurrentCharacterInfo().Subscribe(_onCharacterChanged).DisposeLayoutWith(this);
            this.AddOnClickCoroutine(this.startButton, _onStartClicked);

            // Each toggle change converts the current id to its variant for the chosen difficulty.
            // Writing StageId runs _onStageIdChanged again, which refreshes rewards, title and
            // toggle interactivity. A toggle outside these three leaves the id unchanged.
            difficultyToggleGroup.ObserveToggleChanged().Subscribe(toggle =>
            {
                if (toggle == this.easyToggle)
                {
                    this.StageId.Value = ModelManager.Instance.GetLeveledStageId(this.StageId.Value, (int)ixtaro.StageLevel.EASY);
                }
                else if (toggle == this.normalToggle)
                {
                    this.StageId.Value = ModelManager.Instance.GetLeveledStageId(this.StageId.Value, (int)ixtaro.StageLevel.NORMAL);
                }
                else if (toggle == this.hellToggle)
                {
                    this.StageId.Value = ModelManager.Instance.GetLeveledStageId(this.StageId.Value, (int)ixtaro.StageLevel.HELL);
                }
            }).DisposeLayoutWith(this);

            // The back button runs _onClose, so a back press only closes this presenter once it is
            // visible.
            this.Parent.Parent.headerPresenter.AddBackButtonCoroutineEventListener(this, _onClose()).DisposeLayoutWith(this);

            foreach (var label in autoclearAmountLabels)
            {
                label.text = string.Format(I18N.Get("X{0}"), 0);
            }

            // Easy is always selectable and starts on; normal and hell interactivity is set per
            // stage in _onStageIdChanged.
            easyToggle.isInteractive = true;
            easyToggle.isOn = true;

            // The lambda reads StageId when the popup asks for it, so the quest info matches the
            // difficulty selected at that moment.
            var args = new StoryQuestInfoPresenterArgs(() => this.StageId.Value);
            this.AddModalPopupButton<StoryQuestInfoPresenter>(questButton, args: args);
        }

        public IEnumerator _onClose()
        {
            // Waits for the first true visibility value, then closes.
            yield return this.ObserveVisibility().Where(isVisible => isVisible).First().StartAsCoroutine();
            this.Close();
        }

        public override IEnumerator OnLayoutBeforeClose(bool asInstant, bool asDestroyImmediate)
        {
            yield return UniRx.MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));
        }

        /// <summary>
        /// Refreshes three independent sections. For a stage id missing from StagesMaster, the
        /// reward section is skipped, leaving the previous rewards, lucci text and clover cost on
        /// screen.
        /// </summary>
        private void _onStageIdChanged(int stage_id)
        {
            //reward.
            StageMaster stage_master;

            if (ModelManager.Instance.StagesMaster.TryGetValue(stage_id, out stage_master))
            {
                useClover.SetUseClover(stage_master.needclover);
                // Limited to three to match the three image slots.
                var rewardIds = StageMasterController.RewardIds(stage_master).Take(3);
                int i = 0;
                if (rewardIds.Any())
                {
                    foreach (var rewardId in rewardIds)
                    {
                        // Each reward gets its own slot index, so a failure in one slot does not
                        // shift the others.
                        int index = i++;
                        rewardItemImage[index].gameObject.SetActive(true);
                        try
                        {
                            rewardItemImage[index].sprite = MItemSpriteManager.Instance.GetSpriteByItemId(rewardId);
                            // A slot with no sprite for its item is hidden rather than left empty.
                            rewardItemImage[index].gameObject.SetActive(rewardItemImage[index].sprite != null);
                        }
                        catch (Exception e)
                        {
                            // A failed sprite lookup hides and logs only this slot; the loop
                            // carries on with the remaining rewards.
                            rewardItemImage[index].gameObject.SetActive(false);
                            Debug.LogException(e);
                        }
                    }
                }
                // Hides the slots past the last reward. For example, one reward leaves i at 1 and
                // hides slots 1 and 2; no rewards hides all three.
                for (; i < 3; i++)
                {
                    rewardItemImage[i].gameObject.SetActive(false);
                }
                rewardLucciText.text = stage_master.reward_lucci.ToString();
            }

            // title.
            {
                // The title reads "[chapter-stage] title", for example "[2-5] " followed by the
                // description title. Without a description, the raw stage id stands in for the
                // title.
                StageDescriptionMaster desc = StageDescriptionMasterController.Get(ModelManager.Instance.StageDescriptionsMaster, stage_id);
                var chapterNumber = ModelManager.Instance.GetChapterNumber(stage_id);
                var stageNumber = ModelManager.Instance.GetStageNumber(stage_id);
                if (desc != null)
                {
                    stageTitle.text = string.Format("[{0}-{1}] {2}",
                    chapterNumber,
                    stageNumber,
                    desc.title);
                }
                else
                {
                    stageTitle.text = string.Format("[{0}-{1}] {2}",
                    chapterNumber,
                    stageNumber,
                    stage_id.ToString());
                }
            }

            // difficulty
            {
                // 選択肢ボタンの制御
                ixtaro.ReactivePbStage_Entry stage_entry;
                // Progress is looked up by the unleveled id, so every difficulty variant of a
                // stage shares one record. Normal unlocks at record level EASY or above and hell
                // at NORMAL or above; with EASY recorded, normal is enabled and hell is not. With
                // no record, both stay disabled.
                if (ModelManager.Instance.StageProceedRecords.TryGetValue(ModelManager.Instance.GetUnleveledStageID(stage_id), out stage_entry))
                {
                    normalToggle.isInteractive = stage_entry.stage_level.Value >= (int)ixtaro.StageLevel.EASY;
                    hellToggle.isInteractive = stage_entry.stage_level.Value >= (int)ixtaro.StageLevel.NORMAL;
                }
                else
                {
                    normalToggle.isInteractive = false;
                    hellToggle.isInteractive = false;
                }
            }
        }

        /// <summary>
        /// Fills the stat panel and respawns the character model each time the current character
        /// changes.
        /// </summary>
        private void _onCharacterChanged(ixtaro.ReactivePbCharacter character_info)
        {
            int character_id = character_info.char_id.Value;

            int puzzleCount = ReactivePbCharacterController.PuzzleCount(character_info);
            // The puzzle gauge measures progress toward the next enhancement level, so the growth
            // master is looked up at level + 1.
            int next_enhanced_level = character_info.char_enhanced_level.Value + 1;

            var puzzleEnhanceMaster = CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster, character_id, next_enhanced_level);

            levelText.text = character_info.char_level.Value.ToString();
            puzzleCountText.text = character_info.char_enhanced_level.Value.ToString();
            // Stays full when no growth entry exists for the next level.
            puzzleSlider.value = 1f;

            if (puzzleEnhanceMaster != null)
            {
                // Ratio of owned pieces to the pieces needed; 30 of 60 gives 0.5. A need of 0
                // shows a full gauge instead of dividing by zero.
                puzzleSlider.value = puzzleEnhanceMaster.need_puzzle != 0
                    ? (float)puzzleCount / (float)puzzleEnhanceMaster.need_puzzle
                    : 1f;
            }

            var levelExpMaster = CharacterLevelExpMasterController.Get(ModelManager.Instance.CharacterLevelExpMaster, character_info.char_level.Value);
            expSlider.value = (float)character_info.char_exp.Value / (float)levelExpMaster.accureexp_max;

            // Each stat shown is the sum of base value, parts bonus and skill bonus. Range takes
            // its skill bonus from SkillType.POWER.
            attackNumberText.text = string.Format("{0}", ReactivePbCharacterController.GetAttack(character_info) + ReactivePbCharacterController.GetPartsAttack(character_info) + ReactivePbCharacterController.GetSkillValue(character_info, SkillType.ATTACK));
            lifeNumberText.text = string.Format("{0}", ReactivePbCharacterController.GetHp(character_info) + ReactivePbCharacterController.GetPartsHp(character_info) + ReactivePbCharacterController.GetSkillValue(character_info, SkillType.HP));
            bombCountText.text = string.Format("{0}", ReactivePbCharacterController.GetMinBubble(character_info) + ReactivePbCharacterController.GetPartsBubble(character_info) + ReactivePbCharacterController.GetSkillValue(character_info, SkillType.BUBBLE));
            speedNumberText.text = string.Format("{0}", ReactivePbCharacterController.GetMinSpeed(character_info) + ReactivePbCharacterController.GetPartsSpeed(character_info) + ReactivePbCharacterController.GetSkillValue(character_info, SkillType.SPEED));
            rangeNumberText.text = string.Format("{0}", ReactivePbCharacterController.GetMinWaterRange(character_info) + ReactivePbCharacterController.GetPartsWaterRange(character_info) + ReactivePbCharacterController.GetSkillValue(character_info, SkillType.POWER));

            // The previous spawn subscription is detached from the layout before being replaced,
            // so only the newest one is tied to this presenter.
            if (this._characterDisposable != null)
            {
                this._characterDisposable.CancelDisposeLayoutWith(this);
                this._characterDisposable = null;
            }
            // A character id of 0 or below spawns no model.
            if (character_id > 0)
            {
                this._characterDisposable = CharacterUIStandProcedure.SpawnCurrentMyCharacter(this.characterContainer.transform, false)
                    .Subscribe();
                this._characterDisposable.DisposeLayoutWith(this);
            }
        }

        /// <summary>
        /// Runs the start sequence: it blocks input, requests the game start, and on failure
        /// restores the UI and stops. On success it plays the clover animation, closes this
        /// presenter, keeps a banner loader and loads the play scene.
        /// </summary>
        private IEnumerator _onStartClicked()
        {
            HeaderPresenter headerPresenter = (SceneManager.Instance.CurrentScene as LobbyScene).headerPresenter;
            // Clover values are read before the request, so the header can show the current count
            // plus the server's delta.
            int maxClover = MonoPresenter.Models.UserStatusRecord.max_clover.Value;
            int currentClover = MonoPresenter.Models.UserStatusRecord.clover.Value;
            int cloverDelta = 0;

            // Truncate play object
            HashedComponentPool.Instance.Truncate(typeof(MPlayer));
            HashedComponentPool.Instance.Truncate(typeof(MBubble));

            // Re-applies the selected difficulty to StageId, so the requested id matches the
            // focused toggle.
            int stageId = ModelManager.Instance.GetLeveledStageId(this.StageId.Value, this.GetSelectedLevel());

            BannerLoaderPresenter bannerLoader = null;
            CharacterLoaderPresenter characterLoader = null;

            //EVENT START.

            Exception takenEx = null;

            // Blocks clicks and the header buttons while the request runs; every exit path below
            // re-enables them.
            obj_NotClickBack.SetActive(true);
            headerPresenter.InteractableButton(false);
            headerPresenter._pauseCurrencyDirection.Value = false;

            // Shows a modal loader for the length of the request.
            yield return UI.GetAsync<CharacterLoaderPresenter>(UIManager.UILayer.MODAL_WINDOW)
                .StartAsCoroutine((loader) =>
                {
                    characterLoader = loader;
                })
                ;
            yield return
                Observable.Create<ixtaro.SCGameStart>(ob =>
                {
                    // Wraps the callback-based StartGame in an observable. First takes the single
                    // acknowledgement, and errors arrive through OnError.
                    return MonoSingleton<NetworkManager>.Instance.StartGame(new ixtaro.CSGameStart { stage_id = stageId }, ob.OnNext, ob.OnError);
                })
                .First()
                .StartAsCoroutine(ack =>
                {
                    // cloverDelta stays 0 when the server sends no delta, and the header then shows
                    // the unchanged count.
                    if (ack.clover_deltaSpecified)
                    {
                        cloverDelta = ack.clover_deltaSpecified ? ack.clover_delta : 0;
                    }
                }, (ex) =>
                {
                    // The error is stored because the callback cannot stop the coroutine itself;
                    // the check below does that.
                    takenEx = ex;
                    Debug.LogError(ex);
                    Debug.LogException(ex);
                });
            if (takenEx != null)
            {
                //EVENT ERROR.
                if (takenEx.Message == "GAME_START_FAIL_NEEDCLOVER")
                {
                    UI.MessageWindow(I18N.Get(takenEx.Message), null, null);
                }
                obj_NotClickBack.SetActive(false);
                headerPresenter.InteractableButton(true);
                headerPresenter._pauseCurrencyDirection.Value = true;
                yield return UI.RemoveAsync(characterLoader, true, true).StartAsCoroutine();
                characterLoader = null;
                yield break;
            }
            yield return UI.RemoveAsync(characterLoader, true, true).StartAsCoroutine();
            characterLoader = null;

            // Starts the clover animation. The loop below waits until the animation component
            // clears showAni again.
            useClover.showAni = true;
            // For example, 5 clovers with a delta of -1 shows 4.
            headerPresenter.EnterStoryClover(currentClover + cloverDelta, maxClover);

            while (useClover.showAni)
            {
                yield return null;
            }

            obj_NotClickBack.SetActive(false);

            useClover.Close();
            // Cleared after closing, so a later deploy would make a fresh instance through
            // CreateUseClover.
            useClover = null;

            this.Close();

            // A half-second pause after closing before the banner loader loads.
            yield return new WaitForSeconds(0.5f);
            yield return BannerLoaderPresenter.LoadAnyBannerLoader()
                .StartAsCoroutine((loader) =>
                {
                    bannerLoader = loader;
                });

            // Keeps the banner loader alive across the scene load below.
            UI.DontRemoveOnLoad(bannerLoader);
            bannerLoader = null;

            // The header is re-enabled here, before the scene change.
            headerPresenter.InteractableButton(true);
            headerPresenter._pauseCurrencyDirection.Value = true;
            // The play scene holds no scene script of its own (the ladder match loads it too, as its
            // LadderPlayScene), so the story's PlayScene is generated with it.
            SceneManager.Instance.LoadLevel<PlayScene>(new SceneArgs("MGameScene"), null, true);
            //EVENT END.
        }

        /// <summary>
        /// Does nothing if an instance already exists. Otherwise it loads the prefab from Resources
        /// and places it under trans_UseClover.
        /// </summary>
        private void CreateUseClover()
        {
            if (useClover != null)
                return;

            var useCloverObject = Instantiate(Resources.Load("UseCloverAnimaion")) as GameObject;
            useClover = useCloverObject.GetComponent<UseCloverAnimaion>();

            // SetParent keeps world position by default, so local position, scale and rotation are
            // reset afterward to sit exactly at the anchor.
            useClover.m_transform.SetParent(this.trans_UseClover);
            useClover.m_transform.transform.localPosition = Vector3.zero;
            useClover.m_transform.transform.localScale = Vector3.one;
            useClover.m_transform.transform.localEulerAngles = Vector3.zero;
        }
    }
}
