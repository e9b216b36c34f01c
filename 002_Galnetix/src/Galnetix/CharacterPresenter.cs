/*
 * Drives the character information screen: a row of eight selectable character slots, plus a
 * detail panel with level, experience, attack, HP, critical, three stat bars and a nine-piece
 * puzzle that tracks enhancement. On open, Init picks the character to show (from the floating
 * stand presenter or the active character), fills the slots and starts SetStatus, which writes
 * every detail label and slider. Clicking a slot previews an available character or opens a puzzle
 * info popup for a locked one. The select button sends a change request for the slot held in
 * selectSlot, and the enhance button sends a level-up request when enough puzzle pieces are held.
 * Successful requests re-run Init, and the fields showCharacterId and selectSlot carry the current
 * choice between these handlers.
 */
namespace Galnetix
{
    using System.Collections;
    using System.Collections.Generic;
    using MVP;
    using ixtaro;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    using System;

    /// <summary>
    /// キャラクター情報画面のViewです。
    /// </summary>
    [RequireComponent(typeof(CharacterPuzzleResourceHolder))]
    public class CharacterPresenter : AnimatorPresenterBase
    {
        #region programmable constant

        /// <summary>
        /// Base value for the stat graphs. SetStatus divides it by 3 with integer division (24 / 3
        /// = 8), so each stat point fills one eighth of a bar.
        /// </summary>
        public const int GRAPH_NORMAL = 24;

        public const int GRAPH_CAPACITY = 8;

        #endregion

        #region Serialize members

        /// <summary>
        /// Each field's TransformPath gives the hierarchy path, from this presenter, of the object
        /// the field refers to. The array forms list one path per element, in element order.
        /// </summary>
        [TransformPath("CharacterInfoBox/TitleLabel")]
        public TextMeshProUGUI titleLabel;

        [TransformPath("CharacterInfoBox/Puzzle/PuzzleBack/ReinforceTitleLabel")]
        public TextMeshProUGUI reinforceTitleLabel;

        [TransformPath("CharacterInfoBox/Puzzle/ReinforceLevelLabel")]
        public TextMeshProUGUI reinforceLvLabel;

        [TransformPath("CharacterInfoBox/Puzzle/ReinforcePuzzleButton/Nomal/Label")]
        public TextMeshProUGUI reinforcePuzzleBtnLabel;

        [TransformPath("CharacterInfoBox/Status/Bubble/Back/Label")]
        public TextMeshProUGUI bubbleLabel;

        [TransformPath("CharacterInfoBox/Status/Speed/Back/Label")]
        public TextMeshProUGUI speedLabel;

        [TransformPath("CharacterInfoBox/Status/Power/Back/Label")]
        public TextMeshProUGUI powerLabel;

        [TransformPath("CharacterInfoBox/Status/Attack/Back/Label")]
        public TextMeshProUGUI attackLabel;

        [TransformPath("CharacterInfoBox/Status/Hp/Back/Label")]
        public TextMeshProUGUI hpLabel;

        [TransformPath("CharacterInfoBox/Status/Critical/Back/Label")]
        public TextMeshProUGUI criticalLabel;

        [TransformPath("CharacterSelect/Body/TitleLabel")]
        public TextMeshProUGUI characterSelectLabel;

        [TransformPath("CharacterSelect/Body/SelectButton/Nomal/Label")]
        public TextMeshProUGUI selectLabel;

        [TransformPath("CharacterInfoBox/CharacterNameLabel")]
        public TextMeshProUGUI characterNameLabel;

        [TransformPath("CharacterInfoBox/LevelValueLabel")]
        public TextMeshProUGUI characterLvLabel;

        [TransformPath("CharacterInfoBox/CharacterDesLabel")]
        public TextMeshProUGUI characterDesLabel;

        [TransformPath("CharacterInfoBox/ExpValueLabel")]
        public TextMeshProUGUI expLabel;

        // 強化レベル
        [TransformPath("CharacterInfoBox/Puzzle/ReinforceLvValueLabel")]
        public TextMeshProUGUI reinforceLvValueLabel;

        // 現在のパズルカウント表示
        [TransformPath("CharacterInfoBox/Puzzle/PuzzleAmountLabel")]
        public TextMeshProUGUI puzzleAmountLabel;

        /// <summary>
        /// Its maxValue is set to the pieces needed for the next enhancement level, and its value
        /// to the pieces held.
        /// </summary>
        [TransformPath("CharacterInfoBox/Puzzle/PuzzleGauge")]
        public Slider puzzleSlider;

        /// <summary>
        /// Receives the experience ratio for the current level; the same ratio is shown as a
        /// percentage in expLabel.
        /// </summary>
        [TransformPath("CharacterInfoBox/ExpGauge")]
        public Slider expSlider;

        /// <summary>
        /// Each stat has three overlaid sliders: Max holds the level's maximum, Current the level's
        /// minimum, and Add the minimum plus skill bonus, capped at Max.
        /// </summary>
        [TransformPath("CharacterInfoBox/Status/Bubble/Slider/MaxSlider")]
        public Slider bubbleMaxSlider;

        [TransformPath("CharacterInfoBox/Status/Bubble/Slider/AddSlider")]
        public Slider bubbleAddSlider;

        [TransformPath("CharacterInfoBox/Status/Bubble/Slider/CurrentSlider")]
        public Slider bubbleCurrentSlider;

        [TransformPath("CharacterInfoBox/Status/Speed/Slider/MaxSlider")]
        public Slider speedMaxSlider;

        [TransformPath("CharacterInfoBox/Status/Speed/Slider/AddSlider")]
        public Slider speedAddSlider;

        [TransformPath("CharacterInfoBox/Status/Speed/Slider/CurrentSlider")]
        public Slider speedCurrentSlider;

        /// <summary>
        /// The power sliders show the growth record's min_water and max_water fields, and
        /// powerLabel uses the RANGE text.
        /// </summary>
        [TransformPath("CharacterInfoBox/Status/Power/Slider/MaxSlider")]
        public Slider powerMaxSlider;

        [TransformPath("CharacterInfoBox/Status/Power/Slider/AddSlider")]
        public Slider powerAddSlider;

        [TransformPath("CharacterInfoBox/Status/Power/Slider/CurrentSlider")]
        public Slider powerCurrentSlider;

        [TransformPath("CharacterInfoBox/Status/Attack/ValueLabel")]
        public TextMeshProUGUI attackValueLabel;

        [TransformPath("CharacterInfoBox/Status/Hp/ValueLabel")]
        public TextMeshProUGUI hpValueLabel;

        [TransformPath("CharacterInfoBox/Status/Critical/ValueLabel")]
        public TextMeshProUGUI criticalValueLabel;

        /// <summary>
        /// Receives the same puzzle sprite as every mask image, as the base picture behind the
        /// pieces.
        /// </summary>
        [TransformPath("CharacterInfoBox/Puzzle/PuzzleImage/GrayImage")]
        public Image puzzleGrayImage;

        /// <summary>
        /// Nine mask images, in the same order as puzzleItem. PuzzleChangeCoroutine gives every one
        /// of them the character's puzzle sprite.
        /// </summary>
        [TransformPath(new string[]
            {
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_01/Image",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_02/Image",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_03/Image",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_04/Image",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_05/Image",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_06/Image",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_07/Image",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_08/Image",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_09/Image",
            })]
        public Image[] puzzleMaskImage;

        /// <summary>
        /// Nine piece objects. SetPuzzle shows the first (enhanced level % 9) of them and hides the
        /// rest.
        /// </summary>
        [TransformPath(new string[]
            {
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_01",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_02",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_03",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_04",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_05",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_06",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_07",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_08",
                "CharacterInfoBox/Puzzle/PuzzleImage/Image_09"
            })]
        public GameObject[] puzzleItem;

        [TransformPath("CharacterSelect/Body/SelectButton")]
        public Button characterSelectBtn;

        [TransformPath("CharacterInfoBox/Puzzle/ReinforcePuzzleButton")]
        public Button puzzleReinforceBtn;

        /// <summary>
        /// One entity per slot; the array index is the slot index passed to
        /// GetCharacterIdFromSlotIndex.
        /// </summary>
        [TransformPath(new string[]
            {
                "CharacterSelect/Body/ScrollView/Grid/CharacterEntity_01",
                "CharacterSelect/Body/ScrollView/Grid/CharacterEntity_02",
                "CharacterSelect/Body/ScrollView/Grid/CharacterEntity_03",
                "CharacterSelect/Body/ScrollView/Grid/CharacterEntity_04",
                "CharacterSelect/Body/ScrollView/Grid/CharacterEntity_05",
                "CharacterSelect/Body/ScrollView/Grid/CharacterEntity_06",
                "CharacterSelect/Body/ScrollView/Grid/CharacterEntity_07",
                "CharacterSelect/Body/ScrollView/Grid/CharacterEntity_08",
            })]
        public CharacterSelectEntity[] characterSelectEntity;

        /// <summary>
        /// The "." path points at this object itself. RequireComponent on the class makes sure the
        /// holder is present there.
        /// </summary>
        [TransformPath(".")]
        public CharacterPuzzleResourceHolder characterPuzzleSprites;

        /// <summary>
        /// Passed to slot entities whose character is not available, instead of the null given to
        /// available ones.
        /// </summary>
        public Material characterDesaturate;

        #endregion

        #region private members

        /// <summary>
        /// Level to experience record, read by level to get accureexp_max. It is cached from
        /// ModelManager on the first Init.
        /// </summary>
        Dictionary<int, CharacterLevelExpMaster> expMaster;

        /// <summary>
        /// Character id to name and description, cached on the first Init like expMaster.
        /// </summary>
        Dictionary<int, CharacterDescriptionMaster> desMaster;

        /// <summary>
        /// 選択されているスロットのインデックス.
        /// </summary>
        private int selectSlot = -1;

        /// <summary>
        /// 現在のキャラID.
        /// </summary>
        private int showCharacterId;

        private Dictionary<int, int> characterInfoList = new Dictionary<int, int>();
        #endregion

		/// <summary>
		/// Raises the layout before open event.
		/// </summary>
        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // Registers the two buttons as coroutine handlers before Init, so they are wired up by
            // the time the screen shows.
            this.AddOnClickCoroutine(characterSelectBtn, OnCharacterSelectBtn);
            this.AddOnClickCoroutine(puzzleReinforceBtn, OnCharacterReinforceBtn);

            // Init runs before the base open, so slots and status are filled before the base
            // class's open step runs.
            Init();

            SetLocalization();

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }

		/// <summary>
		/// Raises the layout before close event.
		/// </summary>
        public override IEnumerator OnLayoutBeforeClose(bool asInstant, bool asDestroyImmediate)
        {
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));
        }

        /// <summary>
		/// 初期化
		/// </summary>
        private void Init()
        {
            // The stand presenter is looked for on the GROUND layer first, then on MODAL_WINDOW.
            // If neither has one, showCharacterId keeps its previous value.
            var characterStandPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND) ?? MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);
            if (characterStandPresenter != null)
            {
                // A value of 0 or less counts as "nothing shown yet", so the active character is
                // used instead.
                if (characterStandPresenter.showCharacterId.Value > 0)
                {
                    showCharacterId = characterStandPresenter.showCharacterId.Value;
                }
                else
                {
                    showCharacterId = Singleton<ModelManager>.Instance.ActiveCharacterId.Value;
                }
            }

            // The masters are read once and reused on later opens and on re-runs after a character
            // change or enhancement.
            if (expMaster == null)
            {
                expMaster = Singleton<ModelManager>.Instance.CharacterLevelExpMaster;
            }

            if (desMaster == null)
            {
                desMaster = Singleton<ModelManager>.Instance.CharacterDescriptionsMaster;
            }


            // Without its second argument, this only records the slot in selectSlot. The yellow
            // frame is not moved here.
            SelectEntityCheck(Singleton<ModelManager>.Instance.GetSlotIndexFromCharacterId(showCharacterId));
            // Rebuilds all slot entities and starts SetStatus for showCharacterId.
            SetScrollViewCharacter(showCharacterId);
        }

        /// <summary>
		/// イベントリスナー登録
		/// </summary>
        private void SetEventListner()
        {
            // キャラ選択
            characterSelectBtn.onClick.AddListener(() =>
                {
                    // These listeners call the coroutine methods directly, so the returned
                    // iterators are not run as coroutines here.
                    OnCharacterSelectBtn();
                });

            // キャラ強化
            puzzleReinforceBtn.onClick.AddListener(() =>
                {
                    OnCharacterReinforceBtn();
                });
        }

        /// <summary>
		/// 多言語化
		/// </summary>
        private void SetLocalization()
        {
            // 上部タイトル
            this.titleLabel.text = I18N.Get("CHARACTER");

            // パズル強化関係文字列
            this.reinforceTitleLabel.text = I18N.Get("CHARACTER:PUZZLE_ENHANCE");
            // The enhance title and the enhance button share the same text key.
            this.reinforceLvLabel.text = I18N.Get("CHARACTER:ENHANCE_LEVEL");
            this.reinforcePuzzleBtnLabel.text = I18N.Get("CHARACTER:PUZZLE_ENHANCE");

            // キャラステータス類
            this.bubbleLabel.text = I18N.Get("BUBBLES");
            this.speedLabel.text = I18N.Get("SPEED");						// SPEED
            this.powerLabel.text = I18N.Get("RANGE");						// RANGE
            this.attackLabel.text = I18N.Get("ATTACK");					// ATTACK
            this.hpLabel.text = I18N.Get("LIFE");							// LIFE
            this.criticalLabel.text = I18N.Get("CRITICAL");				// CRITICAL

            // Texts for the selection panel.
            this.characterSelectLabel.text = I18N.Get("CHARACTER:TITLE_CHARACTER_SELECT");
            this.selectLabel.text = I18N.Get("CHARACTER:SELECT");
        }

        /// <summary> 
        /// キャラクターのスロットを押したときに実行されるメソッド 
        /// </summary>
        /// <param name="_id">操作されたキャラクターID</param>
        private void OnClickCharacterSelectEntity(int _id)
        {
            // Clicking the character already shown does nothing, so SetStatus is not rerun for the
            // same id.
            if (this.showCharacterId == _id)
            {
                return;
            }

            var characterStatusRecord = Singleton<ModelManager>.Instance.CharacterStatusRecords;
            var currentSlot = characterStatusRecord.Current().char_slot.Value;
            // The slot index is recorded in selectSlot before the availability check, so the
            // select button then targets the clicked slot.
            var slotIndex = Singleton<ModelManager>.Instance.GetSlotIndexFromCharacterId(_id);

            SelectEntityCheck(slotIndex);

            // 使用可能かどうかの判定
            var isAvailable = characterStatusRecord.IsCharacterAvailable(_id);


            // An available character is only previewed: the stand presenter and the status panel
            // change, but no change request is sent. That happens only through the select button.
            if (isAvailable == true)
            {
                // 利用可能
                var characterStandPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND) ?? MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);

                if (characterStandPresenter != null)
                {
                    // Updates the stand presenter's reactive id. Init reads this same value the
                    // next time it runs.
                    characterStandPresenter.showCharacterId.Value = _id;

                    // SetStatus also sets showCharacterId, so later enhance presses act on this
                    // character. Both happen only when a stand presenter exists.
                    MainThreadDispatcher.StartCoroutine(SetStatus(_id));
                }
            }
            else
            {
                // 利用不可
                MainThreadDispatcher.StartCoroutine(_onPuzzlePopupOpen(_id, slotIndex));
            }
        }

        /// <summary>
        /// Opens the puzzle info popup for a locked character. It uses growth level 0, whose
        /// need_puzzle is the number of pieces needed to unlock it.
        /// </summary>
        private IEnumerator _onPuzzlePopupOpen(int _id, int _slot)
        {
            var levelInfo = Singleton<ModelManager>.Instance.CharactersPuzzleGrowthsMaster.Get(_id, 0);
            int puzzleCount = this._getPuzzleCount(_id);
            int needPuzzle = levelInfo.need_puzzle;
            // The modal layer stays locked until the popup has been obtained and initialised.
            MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.MODAL_WINDOW);
            yield return MonoSingleton<UIManager>.Instance.GetAsync<PuzzleInfoPresenter>(UIManager.UILayer.MODAL_WINDOW)
                .Do(presenter =>
                    {
                        // The first argument is false here, for a locked character; the enhance
                        // path passes true.
                        presenter.Init(false, _slot, levelInfo.name, puzzleCount, needPuzzle);
                    })
                    .StartAsCoroutine();
            MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);

            // Resets selectSlot to the slot of the character still on display, so the select
            // button does not act on the locked slot that opened the popup.
            selectSlot = Singleton<ModelManager>.Instance.GetSlotIndexFromCharacterId(showCharacterId);
            yield break;
        }

        /// <summary>
        /// キャラクター選択時の黄色い枠を表示します.
        /// </summary>
        /// <param name="_select">表示する枠のスロットインデックス.</param>
        private void SelectEntityCheck(int _select, bool _check = false)
        {
            // selectSlot is updated even when the frame is not redrawn. With _check true, _select
            // must be a valid index into characterSelectEntity.
            selectSlot = _select;
            if (_check == false)
            {
                return;
            }

            // Clears every frame before setting the chosen one, so at most one entity stays
            // selected.
            var length = characterSelectEntity.Length;
            for (int i = 0; i < length; i++)
            {
                if (characterSelectEntity[i].Select == true)
                {
                    characterSelectEntity[i].Select = false;
                }
            }

            characterSelectEntity[selectSlot].Select = true;
        }

        /// <summary>
        /// Pushes the id to the stand presenter, looked up the same way as in Init. Nothing happens
        /// if neither layer has one.
        /// </summary>
        private void _onCharacterChange(int _id)
        {
            //キャラクターを変更する処理(イベント発生)を記述.
            var characterStandPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND) ?? MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);
            if (characterStandPresenter != null)
            {
                characterStandPresenter.showCharacterId.Value = _id;
            }
        }


        #region ボタンイベント

        /// <summary>
        /// キャラ選択ボタンを押したときに実行されるメソッド
        /// </summary>
        private IEnumerator OnCharacterSelectBtn()
        {
            // The sound plays even when no slot is selected.
            SoundManager.Instance.PlaySound("ef_001");

            // -1 means no slot has been chosen yet, so there is nothing to send.
            if (selectSlot >= 0)
            {
                int _id = Singleton<ModelManager>.Instance.GetCharacterIdFromSlotIndex(selectSlot);
                // The modal layer is locked for the whole change request and unlocked once the
                // request coroutine finishes.
                MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.MODAL_WINDOW);
                yield return MainThreadDispatcher.StartCoroutine(this._onClickCharacterSelectButton(this.selectSlot, _id));
                MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
            }
        }

        /// <summary>
		///  キャラ選択押下時の共通処理
		/// </summary>
        /// <param name="slot_index">Slot_index.</param>
        /// <param name="character_id">Character_id.</param>
        private IEnumerator _onClickCharacterSelectButton(int slot_index, int character_id)
        {
            // current_slot is compared with the requested slot so that re-selecting the character
            // already in use sends nothing.
            var characterStatusRecord = Singleton<ModelManager>.Instance.CharacterStatusRecords;
            var current_slot = characterStatusRecord.Current().char_slot.Value;
            var isAvailable = characterStatusRecord.IsCharacterAvailable(character_id);

            // Three outcomes: available and different, so a change request is sent; unavailable,
            // so the puzzle popup opens; available and already current, so nothing happens.
            if (isAvailable == true && current_slot != slot_index)
            {
                // 利用可能な場合
                yield return Observable.Create<SCCharChange>((ob) =>
                    {
                        // The request carries only the slot index; the server works out the
                        // character from it.
                        var req = new CSCharChange();
                        req.char_slot = slot_index;
                        // The response and any error are forwarded into the observable. First()
                        // then completes it on the first response.
                        return MonoSingleton<NetworkManager>.Instance.ChangeCharacter(req, ob.OnNext, ob.OnError);
                    })
                .First()
                .StartAsCoroutine(__ =>
                    {
                        // Init re-reads the stand presenter or active character and rebuilds the
                        // slots with the new current character highlighted.
                        this.Init();

                        // Passing true here also moves the yellow frame to the slot just chosen.
                        this.SelectEntityCheck(slot_index, true);
                    },
                    (ex) =>
                        {
                            // On failure the error is logged and its message is used as a text key
                            // for a notification that needs to be accepted.
                            Debug.LogError(ex);
                            Debug.LogException(ex);
                            MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())).Subscribe();
                        });
            }
            else if (isAvailable == false)
            {
                // 利用不能な場合
                MainThreadDispatcher.StartCoroutine(_onPuzzlePopupOpen(character_id, slot_index));
            }
        }

        /// <summary>
		/// キャラ強化押下時の処理
		/// </summary>
        private IEnumerator OnCharacterReinforceBtn()
        {
            // The button stays disabled until the result window or the puzzle popup has opened, or
            // until the request fails or no next level exists. Each of those paths turns it back on.
            this.puzzleReinforceBtn.enabled = false;
            // The modal layer lock covers the enhance request coroutine; the button itself stays
            // disabled until one of the paths below turns it back on.
            SoundManager.Instance.PlaySound("ef_001");
            MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.MODAL_WINDOW);
            yield return MainThreadDispatcher.StartCoroutine(this._onClickCharacterReinforceButton());
            MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
        }

        /// <summary>
        /// Works on showCharacterId, the character currently shown, which may differ from the
        /// character in use.
        /// </summary>
        private IEnumerator _onClickCharacterReinforceButton()
        {
            var characterStatusRecord = Singleton<ModelManager>.Instance.CharacterStatusRecords.GetByCharacterId(this.showCharacterId);

            var _id = this.showCharacterId;
            var _slot = Singleton<ModelManager>.Instance.GetSlotIndexFromCharacterId(_id);
            var beforeLv = characterStatusRecord.char_enhanced_level.Value;
            // The requirement is always read for the next level. Example: enhanced level 2 looks
            // up level 3.
            var nextLv = beforeLv + 1;
            var levelInfo = Singleton<ModelManager>.Instance.CharactersPuzzleGrowthsMaster.Get(_id, nextLv);
            var puzzleCount = this._getPuzzleCount(_id);
            // Stays 0 when no growth record exists for the next level. The levelInfo check below
            // then sends nothing.
            var needPuzzle = 0;
            if (levelInfo != null)
            {
                needPuzzle = levelInfo.need_puzzle;
            }

            // Example: holding 7 pieces when level 3 needs 10 skips the request and opens the info
            // popup showing 7 of 10.
            if (puzzleCount >= needPuzzle && levelInfo != null)
            {
                yield return Observable.Create<SCCharLevelup>((ob) =>
                    {
                        var req = new CSCharLevelup();
                        // The level-up request carries only the character id; the new level comes
                        // back in the response.
                        req.char_id = _id;
                        return MonoSingleton<NetworkManager>.Instance.LevelUpCharacter(req, ob.OnNext, ob.OnError);
                    })
                .First()
                .Subscribe((ack) =>
                    {
                        // The new level comes from the server response, not from beforeLv + 1.
                        var afterLv = ack.character.char_enhanced_level;


                        // パズル強化演出
                        MonoSingleton<UIManager>.Instance.GetAsync<CharacterReinforceResultPresenter>(UIManager.UILayer.MODAL_WINDOW)
                            .Do((CharacterReinforceResultPresenter presenter) =>
                                {
                                    // The result presenter receives the levels before and after
                                    // the enhancement.
                                    presenter.Init(_id, beforeLv, afterLv);
                                })
                                .WaitForOpen()
                                .Subscribe(_ =>
                                    {
                                        // The button turns back on once the result window has
                                        // opened.
                                        this.puzzleReinforceBtn.enabled = true;
                                    })

                        ;
                        // Init rebuilds the slots and starts SetStatus with the updated record,
                        // which refreshes the puzzle pieces and counts.
                        this.Init();
                    }, 
                    (ex) =>
                    {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())).Subscribe();
                        // On failure the button turns back on at once, after the notification has
                        // been requested.
                        this.puzzleReinforceBtn.enabled = true;
                    });
            }
            else if (levelInfo != null)
            {
                // Not enough pieces: the info popup opens with true as its first argument, the
                // next level's name, and the held and needed counts.
                MonoSingleton<UIManager>.Instance.GetAsync<PuzzleInfoPresenter>(UIManager.UILayer.MODAL_WINDOW)
                    .Do((PuzzleInfoPresenter presenter) =>
                        {
                            presenter.Init(true, _slot, levelInfo.name, puzzleCount, needPuzzle);
                        })
                        .WaitForOpen()
                        .Subscribe(_ =>
                            {
                                this.puzzleReinforceBtn.enabled = true;
                            })

                ;
            }
            else
            {
                // No growth record exists for the next level, so nothing is requested and the
                // button turns back on.
                this.puzzleReinforceBtn.enabled = true;
            }

        }

        #endregion


        #region 表示更新

        /// <summary>
        /// キャラクターのステータスを表示する
        /// </summary>
        /// <param name="_id">Identifier.</param>
        private void SetScrollViewCharacter(int _id)
        {
            // Fills each slot entity, then shows the details for _id.
            var characterStatusRecord = Singleton<ModelManager>.Instance.CharacterStatusRecords;
            var characterStatus = characterStatusRecord.GetByCharacterId(_id);
            var current_character = characterStatusRecord.Current().char_id.Value;

            var length = this.characterSelectEntity.Length;
            for (int i = 0; i < length; i++)
            {
                int _charaId = Singleton<ModelManager>.Instance.GetCharacterIdFromSlotIndex(i);
                // Slot data is read by slot index with GetBySlotId. The detail panel instead uses
                // GetByCharacterId.
                if (characterStatusRecord.IsCharacterAvailable(_charaId))
                {
                    // キャラクター使用可能
                    bool _select = false;
                    // Highlights the character currently in use, not the one being shown.
                    if (current_character == _charaId)
                    {
                        _select = true;
                    }
                    var record = characterStatusRecord.GetBySlotId(i);
                    var _level = record.char_level.Value;
                    var _exp = record.char_exp.Value;
                    // The experience cap is looked up by level; a level missing from the master
                    // throws here.
                    var _maxExp = expMaster[_level].accureexp_max;
                    // A null material leaves the entity in full colour.
                    characterSelectEntity[i].Init(null, _select, _charaId, _level, _exp, _maxExp);
                }
                else
                {
                    // キャラクターが使用不可能
                    characterSelectEntity[i].Init(characterDesaturate, false, _charaId, 0, 0, 0);
                }

                // Assigned with =, not added, so repeated refreshes keep one handler per entity.
                characterSelectEntity[i].onClickCharacterSelectEntity = new CharacterSelectEntity.OnClickCharacterSelectEntity(OnClickCharacterSelectEntity);
            }

            // StartCoroutine runs SetStatus at once up to its yield break, so the whole panel is
            // filled before this call returns.
            MainThreadDispatcher.StartCoroutine(SetStatus(characterStatus.char_id.Value));
        }

        private IEnumerator SetStatus(int _id)
        {

            // Stored first, so the enhance button and later slot clicks compare against this id.
            this.showCharacterId = _id;

            var characterStatusRecord = Singleton<ModelManager>.Instance.CharacterStatusRecords.GetByCharacterId(_id);
            var characterSlot = characterStatusRecord.char_slot.Value;
            var characterId = characterStatusRecord.char_id.Value;
            var characterLv = characterStatusRecord.char_level.Value;
            var characterEnhancedLv = characterStatusRecord.char_enhanced_level.Value;
            var characterEnhancedNextLv = characterEnhancedLv + 1;
            var _nowExp = characterStatusRecord.char_exp.Value;
            // Experience cap for the current level, the same lookup used for the slot entities.
            var _maxExp = expMaster[characterLv].accureexp_max;

            characterLvLabel.text = characterLv.ToString();
            reinforceLvValueLabel.text = characterEnhancedLv.ToString();
            characterNameLabel.text = desMaster[characterId].name;
            characterDesLabel.text = desMaster[characterId].description;


            // Each total is the base value for the level and enhanced level, plus equipped parts,
            // plus skill bonus.
            int _atk = characterStatusRecord.GetAttack(characterLv, characterEnhancedLv);
            int _atk_item = characterStatusRecord.GetPartsAttack();
            int _atk_skill = characterStatusRecord.GetSkillValue(SkillType.ATTACK);
            int _atk_total = _atk + _atk_item + _atk_skill;
            attackValueLabel.text = _atk_total.ToString();

            int _hp = characterStatusRecord.GetHp(characterLv, characterEnhancedLv);
            int _hp_item = characterStatusRecord.GetPartsHp();
            int _hp_skill = characterStatusRecord.GetSkillValue(SkillType.HP);
            int _hp_total = _hp + _hp_item + _hp_skill;
            hpValueLabel.text = _hp_total.ToString();

            // GetCritical gives a fraction that is turned into whole percent. Example: 0.053
            // becomes 5, and a skill value of 2 shows "7%".
            int _cri = Mathf.RoundToInt(characterStatusRecord.GetCritical(characterLv, characterEnhancedLv) * 100);
            int _cri_skill = characterStatusRecord.GetSkillValue(SkillType.CRITICAL_PROBABILITY);
            int _cri_total = _cri + _cri_skill;
            criticalValueLabel.text = _cri_total.ToString() + "%";

            // Example: 30 of 120 experience gives a ratio of 0.25, shown as "25%" and set as the
            // slider value.
            float expRatio = (float)_nowExp / (float)_maxExp;
            var expPercent = Mathf.RoundToInt(expRatio * 100);
            expLabel.text = string.Format("{0}%", expPercent);
            expSlider.value = expRatio;

            var puzzleGrowthMaster = Singleton<ModelManager>.Instance.CharactersPuzzleGrowthsMaster;
            // The current enhanced level's record feeds the stat bars below; the next level's
            // record supplies the piece count needed.
            var levelInfo = puzzleGrowthMaster.Get(characterId, characterEnhancedLv);

            var nextLvInfo = puzzleGrowthMaster.Get(characterId, characterEnhancedNextLv);

            int puzzleCount = this._getPuzzleCount(characterId);

            // Stays 0 when there is no next level, so the label shows "xx / 00" and the gauge max
            // is 0.
            int needPuzzle = 0;
            if (nextLvInfo != null)
            {
                needPuzzle = nextLvInfo.need_puzzle;
            }

            // D2 pads to two digits. Example: 3 held of 10 needed reads "03 / 10".
            puzzleAmountLabel.text = I18N.Get(string.Format("{0} / {1}", puzzleCount.ToString("D2"), needPuzzle.ToString("D2")));
            puzzleSlider.maxValue = needPuzzle;
            puzzleSlider.value = puzzleCount;

            MainThreadDispatcher.StartCoroutine(PuzzleChangeCoroutine(characterId));

            // The puzzle has nine pieces, so the shown count wraps every nine levels. Example:
            // level 10 shows one piece, level 9 shows none.
            int count = characterEnhancedLv % 9;
            this.SetPuzzle(count);

            // 1 / 8 = 0.125 per stat point. Example: min_bubble 4 gives a current bar value of
            // 0.5.
            var totalGraphScaleRatio = 1.0f / (GRAPH_NORMAL / 3);
            bubbleCurrentSlider.value = levelInfo.min_bubble * totalGraphScaleRatio;
            bubbleMaxSlider.value = levelInfo.max_bubble * totalGraphScaleRatio;

            speedCurrentSlider.value = levelInfo.min_speed * totalGraphScaleRatio;
            speedMaxSlider.value = levelInfo.max_speed * totalGraphScaleRatio;

            powerCurrentSlider.value = levelInfo.min_water * totalGraphScaleRatio;
            powerMaxSlider.value = levelInfo.max_water * totalGraphScaleRatio;


            int bubbleAdd = characterStatusRecord.GetSkillValue(SkillType.BUBBLE);
            int speedAdd = characterStatusRecord.GetSkillValue(SkillType.SPEED);
            int waterAdd = characterStatusRecord.GetSkillValue(SkillType.POWER);

            // Skill bonuses stack on the level minimum. Example: min 4 plus 3 gives 7 × 0.125 =
            // 0.875.
            bubbleAddSlider.value = (levelInfo.min_bubble + bubbleAdd) * totalGraphScaleRatio;

            // The bonus bar is capped at the level's maximum bar, so skills never draw past it.
            if (bubbleAddSlider.value >= bubbleMaxSlider.value)
            {
                bubbleAddSlider.value = bubbleMaxSlider.value;
            }

            speedAddSlider.value = (levelInfo.min_speed + speedAdd) * totalGraphScaleRatio;

            if (speedAddSlider.value >= speedMaxSlider.value)
            {
                speedAddSlider.value = speedMaxSlider.value;
            }

            powerAddSlider.value = (levelInfo.min_water + waterAdd) * totalGraphScaleRatio;

            if (powerAddSlider.value >= powerMaxSlider.value)
            {
                powerAddSlider.value = powerMaxSlider.value;
            }
            yield break;
        }
        #endregion

        /// <summary>
        /// パズル強化後の情報を更新する
        /// </summary>
        public void InformationRefresh()
        {
            // Runs the same slot rebuild as SetScrollViewCharacter, then refreshes only the puzzle
            // count and gauge.
            var characterStatusRecord = Singleton<ModelManager>.Instance.CharacterStatusRecords;
            var record = characterStatusRecord.Current();
            var length = this.characterSelectEntity.Length;
            for (int i = 0; i < length; i++)
            {
                int _id = Singleton<ModelManager>.Instance.GetCharacterIdFromSlotIndex(i);

                if (characterStatusRecord.IsCharacterAvailable(_id))
                {
                    // キャラクター使用可能
                    bool _select = false;
                    // Highlights the character in use, as in SetScrollViewCharacter.
                    if (record.char_id.Value == _id)
                    {
                        _select = true;
                    }

                    var _record = characterStatusRecord.GetBySlotId(i);
                    var _level = _record.char_level.Value;
                    var _exp = _record.char_exp.Value;
                    var _maxExp = expMaster[_level].accureexp_max;
                    characterSelectEntity[i].Init(null, _select, _id, _level, _exp, _maxExp);
                }
                else
                {
                    // キャラクターが使用不可能
                    characterSelectEntity[i].Init(characterDesaturate, false, _id, 0, 0, 0);
                }

                characterSelectEntity[i].onClickCharacterSelectEntity = new CharacterSelectEntity.OnClickCharacterSelectEntity(OnClickCharacterSelectEntity);
            }

            // The puzzle figures here are for the character in use (Current()), not for
            // showCharacterId.
            int characterId = record.char_id.Value;
            var characterLv = record.char_level.Value;
            var characterEnhancedLv = record.char_enhanced_level.Value;
            var characterEnhancedNextLv = characterEnhancedLv + 1;

            var puzzleGrowthMaster = Singleton<ModelManager>.Instance.CharactersPuzzleGrowthsMaster;
            var levelInfo = puzzleGrowthMaster.Get(characterId, characterEnhancedLv);

            var nextLvInfo = puzzleGrowthMaster.Get(characterId, characterEnhancedNextLv);

            int puzzleCount = this._getPuzzleCount(characterId);
            int needPuzzle = 0;
            if (nextLvInfo != null)
            {
                needPuzzle = nextLvInfo.need_puzzle;
            }

            // Same format as in SetStatus, so both paths show the counts the same way.
            puzzleAmountLabel.text = I18N.Get(string.Format("{0} / {1}", puzzleCount.ToString("D2"), needPuzzle.ToString("D2")));
            puzzleSlider.maxValue = needPuzzle;
            puzzleSlider.value = puzzleCount;
        }

        /// <summary>
		/// キャラクター変更
		/// </summary>
        /// <param name="_id">Identifier.</param>
        public void CharacterRefresh(int _id)
        {
            // Rebuilds the slots, shows _id in the panel, pushes _id to the stand presenter and
            // records its slot in selectSlot.
            var characterStatusRecord = Singleton<ModelManager>.Instance.CharacterStatusRecords;
            var record = characterStatusRecord.Current();
            var length = this.characterSelectEntity.Length;
            for (int i = 0; i < length; i++)
            {
                int charaId = Singleton<ModelManager>.Instance.GetCharacterIdFromSlotIndex(i);

                if (characterStatusRecord.IsCharacterAvailable(charaId))
                {
                    // キャラクター使用可能
                    bool _select = false;
                    if (record.char_id.Value == charaId)
                    {
                        _select = true;
                    }

                    var _record = characterStatusRecord.GetBySlotId(i);
                    var _level = _record.char_level.Value;
                    var _exp = _record.char_exp.Value;
                    var _maxExp = expMaster[_level].accureexp_max;
                    characterSelectEntity[i].Init(null, _select, charaId, _level, _exp, _maxExp);
                }
                else
                {
                    // キャラクターが使用不可能
                    characterSelectEntity[i].Init(characterDesaturate, false, charaId, 0, 0, 0);
                }

                characterSelectEntity[i].onClickCharacterSelectEntity = new CharacterSelectEntity.OnClickCharacterSelectEntity(OnClickCharacterSelectEntity);
            }

            // Fills the panel synchronously (see SetScrollViewCharacter) before the stand
            // presenter is told about the change.
            MainThreadDispatcher.StartCoroutine(SetStatus(_id));

            //キャラクターを変更する処理(イベント発生)を記述.
            _onCharacterChange(_id);

            // Records the slot only; the frame is not redrawn because _check is left false.
            SelectEntityCheck(Singleton<ModelManager>.Instance.GetSlotIndexFromCharacterId(_id));
        }

        /// <summary>
        /// パズルの画像を変更する
        /// </summary>
        /// <param name="_id">ID.</param>
        private IEnumerator PuzzleChangeCoroutine(int _id)
        {
            // One sprite per character, used for the base image and every piece mask alike.
            Sprite sprite = this.characterPuzzleSprites.Get(_id);
            puzzleGrayImage.sprite = sprite;

            var length = puzzleMaskImage.Length;
            for (int i = 0; i < length; i++)
            {
                puzzleMaskImage[i].sprite = sprite;
            }
            yield break;
        }

        /// <summary>
		/// パズルのピース表示非表示
		/// </summary>
        /// <param name="count">Count.</param>
        private void SetPuzzle(int count)
        {
            // Every piece is hidden first, so a lower count than before also clears the extra
            // pieces.
            int _length = puzzleItem.Length;

            for (int i = 0; i < _length; i++)
            {
                puzzleItem[i].SetActive(false);
            }

            for (int i = 0; i < count; i++)
            {
                // Caps the count at the number of pieces. SetStatus already passes a value below
                // nine.
                if (i >= _length)
                {
                    break;
                }

                puzzleItem[i].SetActive(true);
            }
        }

        /// <summary>
		/// 持っているパズルの数を返す
		/// </summary>
        /// <returns>The puzzle count.</returns>
        private int _getPuzzleCount(int charaId)
        {
            // Any held count of zero or less is reported as 0, so the labels and comparisons never
            // see a negative value.
            var _puzzleCount = Singleton<ModelManager>.Instance.UserStatusRecord.GetPuzzleCount(charaId);
            if (_puzzleCount <= 0)
            {
                return 0;
            }
            return _puzzleCount;
        }
    }
}
