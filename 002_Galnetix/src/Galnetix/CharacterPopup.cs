/*
 * Popup that names a character and shows its sprite, with a localized title, description and an OK
 * button. Init chooses the sprite and name, and each open relabels the texts and hooks the button,
 * which plays a sound and closes the popup.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using MVP;

namespace Galnetix
{
    public class CharacterPopup : AnimatorPresenterBase
    {
        [TransformPath("AniRoot/Top/Title")]
        public TextMeshProUGUI titleLabel;
        [TransformPath("AniRoot/Middle/Bottom/Label")]
        public TextMeshProUGUI desLabel;
        [TransformPath("AniRoot/Bottom/Button/Nomal/Text_Button")]
        public TextMeshProUGUI confirmLabel;

        [TransformPath("AniRoot/Top/Ribbon/Text")]
        public TextMeshProUGUI nameLabel;
        [TransformPath("AniRoot/Middle/Character")]
        public Image characterImage;
        [TransformPath("AniRoot/Bottom/Button")]
        public Button confirmButton;

        public Sprite[] characterSprite;

        /// <summary>
        /// _slot indexes characterSprite directly, so it must lie within the array assigned in the
        /// inspector.
        /// </summary>
        public void Init(int _slot, string _name)
        {
            nameLabel.text = _name;
            characterImage.sprite = characterSprite[_slot];
        }

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            titleLabel.text = I18N.Get("CHARACTERPOPUP:TITLE");
            desLabel.text = I18N.Get("CHARACTERPOPUP:DESCRIPTION");
            confirmLabel.text = I18N.Get("BUTTON_OK");

            // The button is hooked again on each open. After Close, the handler disposes the value
            // it was given.
            confirmButton.OnClickAsObservableUntilOn(this).Subscribe(controlHolder =>
            {
                SoundManager.Instance.PlaySound("ef_002");
                Close();
                controlHolder.Dispose();
            });
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }
    }
}
