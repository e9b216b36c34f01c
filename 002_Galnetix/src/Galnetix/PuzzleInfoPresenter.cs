/*
 * Popup showing a character's puzzle pieces, the number held against the number the next step
 * needs, with a shortcut into the item shop. Init sets the localized labels and picks the gain or
 * reinforce heading from the availability flag. It then sets the sprites by slot index and the
 * count text, and subscribes both buttons. After a shop visit the count is worked out again from
 * the model and the character screen is refreshed. If a character that was not available has since
 * become available, this popup closes and the character view switches to that character.
 */
using UnityEngine;
using TMPro;
using MVP;
using ixtaro;
using UnityEngine.UI;
using Galnetix;
using UniRx;
using System;

namespace Galnetix
{
    public class PuzzleInfoPresenter : AnimatorPresenterBase
    {
        [TransformPath(new string[] { "AniRoot/Body/Top/TitleLabel" })]
        public TextMeshProUGUI titleLabel;
        [TransformPath(new string[] { "AniRoot/Body/Popup_03/Popup_01/Right/GainLabel" })]
        public TextMeshProUGUI gainLabel;
        [TransformPath(new string[] { "AniRoot/Body/Popup_03/Popup_01/Right/ReinforceLabel" })]
        public TextMeshProUGUI reinforceLabel;
        [TransformPath(new string[] { "AniRoot/Body/Popup_03/Popup_01/Right/PuzzleLabel" })]
        public TextMeshProUGUI puzzleLabel;
        [TransformPath(new string[] { "AniRoot/Body/Popup_03/Popup_01/Right/Location/Label" })]
        public TextMeshProUGUI locationLabel;
        [TransformPath(new string[] { "AniRoot/Body/Popup_03/Popup_01/Right/Location/ItemLabel" })]
        public TextMeshProUGUI itemLabel;
        [TransformPath(new string[] { "AniRoot/Body/Popup_03/Popup_01/Right/Location/Button/Nomal/Label" })]
        public TextMeshProUGUI shortcutButtonLabel;
        [TransformPath(new string[] { "AniRoot/Body/Popup_03/ConfirmButton/Nomal/Label" })]
        public TextMeshProUGUI confirmLabel;

        [TransformPath(new string[] { "AniRoot/Body/Popup_03/Popup_01/Left/Back/NameLabel" })]
        public TextMeshProUGUI characterNameLabel;

        [TransformPath(new string[] { "AniRoot/Body/Popup_03/Popup_01/Left/Back/CharacterImage" })]
        public Image characterImage;
        [TransformPath(new string[] { "AniRoot/Body/Popup_03/Popup_01/Right/Information/Back/PieceImage" })]
        public Image puzzlePieceImage;
        [TransformPath(new string[] {"AniRoot/Body/Popup_03/Popup_01/Right/Information/Label" })]
        public TextMeshProUGUI puzzleCountLabel;
        
        [TransformPath(new string[] { "AniRoot/Body/Popup_03/Popup_01/Right/Location/Button" })]
        public Button shortcutButton;
        [TransformPath(new string[] { "AniRoot/Body/Popup_03/ConfirmButton" })]
        public Button confirmButton;
            
        public Sprite[] characterSprite;
        public Sprite[] puzzlePieceSprite;

        /// <summary>
        /// Kept so that initAction, which runs later from the shop flow, uses the values Init
        /// received.
        /// </summary>
        private bool isAvailabel;
        private int characterSlot;
        
        private void SetLocalization()
        {
            titleLabel.text = I18N.Get("PUZZLEINFORMATION:TITLE");
            gainLabel.text = I18N.Get("PUZZLEINFORMATION:GAIN_TITLE");
            reinforceLabel.text = I18N.Get("PUZZLEINFORMATION:REINFORCE_TITLE");
            puzzleLabel.text = I18N.Get("PUZZLEINFORMATION:PUZZLE_COUNT");
            locationLabel.text = I18N.Get("PUZZLEINFORMATION:LOCATION");
            itemLabel.text = I18N.Get("PUZZLEINFORMATION:ITEM_NAME");
            shortcutButtonLabel.text = I18N.Get("PUZZLEINFORMATION:SHORT_CUT");
            confirmLabel.text = I18N.Get("BUTTON_OK");
        }

    	/// <summary>
    	/// _slot indexes both sprite arrays, so each array needs an element for every slot passed
    	/// in.
    	/// </summary>
    	public void Init(bool _isAvailable, int _slot, string _name, int _puzzleCount, int _needPuzzle)
        {
            SetLocalization();

            isAvailabel = _isAvailable;
            characterSlot = _slot;
            // An available character shows the reinforce heading; one that is not yet available
            // shows the gain heading.
            if (_isAvailable)
            {
                gainLabel.gameObject.SetActive(false);
                reinforceLabel.gameObject.SetActive(true);
            }
            else
            {
                gainLabel.gameObject.SetActive(true);
                reinforceLabel.gameObject.SetActive(false);
            }
            characterImage.sprite = characterSprite[_slot];
            puzzlePieceImage.sprite = puzzlePieceSprite[_slot];
            characterNameLabel.text = _name;
            puzzleCountLabel.text =string.Format("{0} / {1}", _puzzleCount  , _needPuzzle);

            // The shortcut stream emits an IDisposable for each click; it is kept here and
            // disposed only once the shop observable emits, whereas the confirm button disposes
            // its own straight away.
            IDisposable holderDisposer = null;
                    
            shortcutButton
                .OnClickAsObservableUntilOn(this)
                .Do(disposable => holderDisposer = disposable )
                .Do(_ => SoundManager.Instance.PlaySound("ef_001"))
                .SelectMany(_ =>
                                    {                                   
                                        // Handed to the shop launch; it reads the model again when
                                        // it runs, so the count label matches the model at that
                                        // moment and not the numbers Init was given.
                                        Action initAction = () =>
                                        {
                                            int id = Singleton<ModelManager>.Instance.GetCharacterIdFromSlotIndex(characterSlot);
                                            int _puzzle_count = _getPuzzleCount(id);
                                            int characterFragmentLevel = 0;

                                            // The growth row is looked up at level 0 for a
                                            // character that is not available; otherwise it is the
                                            // enhanced level plus one, so enhanced level 2 shows
                                            // the need_puzzle of level 3.
                                            if (isAvailabel)
                                                characterFragmentLevel = ReactivePbCharacterController.Get(Singleton<ModelManager>.Instance.CharacterStatusRecords, characterSlot).char_enhanced_level.Value + 1;
                                            CharacterPuzzleGrowthMaster puzzleGrowth = CharacterPuzzleGrowthMasterController.Get(Singleton<ModelManager>.Instance.CharactersPuzzleGrowthsMaster, id, characterFragmentLevel);
                                            int _need_count = puzzleGrowth.need_puzzle;
                                            puzzleCountLabel.text = string.Format("{0} / {1}", _puzzle_count , _need_count);
                                            CharacterPresenter _characterPresenter = FindObjectOfType<CharacterPresenter>();
                                            if (!isAvailabel)
                                            {                                            
                                                // Availability is checked again here, because it may
                                                // differ from the flag Init stored.
                                                if (ReactivePbCharacterController.IsCharacterAvailable(Singleton<ModelManager>.Instance.CharacterStatusRecords, id))
                                                {
                                                    OnClickConfirm();
                                                    _characterPresenter.CharacterRefresh(id);
                                                }
                                                else 
                                                    _characterPresenter.InformationRefresh();
                                            }
                                            else
                                                _characterPresenter.InformationRefresh();
                                        };
                                        // SelectMany turns each click into the shop's observable,
                                        // so the Subscribe below runs only when that observable
                                        // emits.
                                        return ShopPresenter.LaunchShopAndAwaitClose(ShopPresenter.ShopViewType.ITEM_SHOP, null, initAction);
                                    })
                .Subscribe(_ =>
                                    {
                                        holderDisposer.Dispose();                                    
                                    }
                            );
            // DisposeLayoutWith ties this subscription to the popup's layout; the held value is
            // disposed after the popup closes.
            confirmButton
                .OnClickAsObservableUntilOn(this)
                .Subscribe(controlHolder =>
                        {
                            OnClickConfirm();
                            controlHolder.Dispose();
                        }
                        ).DisposeLayoutWith(this);
        }

        public void OnClickConfirm()
        {
            SoundManager.Instance.PlaySound("ef_002");
            Close();
        }

        /// <summary>
        /// Any count of zero or less is returned as 0, so -3 shows as 0 in the label.
        /// </summary>
        int _getPuzzleCount(int charaId)
        {
            int _puzzleCount = ReactivePbUserController.GetPuzzleCount(Singleton<ModelManager>.Instance.UserStatusRecord, charaId);
            if (_puzzleCount <= 0)
                return 0;
            return _puzzleCount;
        }
    }
}
