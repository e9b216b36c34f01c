/*
 * Fills a reinforce result popup with a character's stats before and after a level change, and
 * closes it from the confirm button. Init localizes the labels, turns on and resets the three stat
 * rows, then asks ReactivePbCharacterController for each stat at the old and new level and passes
 * the after value and the difference to a row. Rows 0 and 1 are filled with attack and HP on every
 * call. Row 2 is shared by bubble, speed, water range and critical, so each non-zero change
 * overwrites the one before it, and the row is hidden when none of them changed.
 */
using MVP;
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UniRx;
using ixtaro;

namespace Galnetix
{
    public class CharacterReinforceResultPresenter : AnimatorPresenterBase
    {
        [TransformPath("AniRoot/Body/Top/TitleLabel")]
        public TextMeshProUGUI titleLabel;

        [TransformPath("AniRoot/Body/Popup_03/Popup_01/Right/Top/Label")]
        public TextMeshProUGUI reinforceTitleLabel;

        [TransformPath("AniRoot/Body/Popup_03/ConfirmButton/Nomal/Label")]
        public TextMeshProUGUI confirmLabel;

        [TransformPath("AniRoot/Body/Popup_03/Popup_01/Left/Back/NameLabel")]
        public TextMeshProUGUI characterNameLabel;

        [TransformPath("AniRoot/Body/Popup_03/Popup_01/Left/Back/CharacterImage")]
        public Image characterImage;

        [TransformPath("AniRoot/Body/Popup_03/Popup_01/Right/Status_01", "AniRoot/Body/Popup_03/Popup_01/Right/Status_02", "AniRoot/Body/Popup_03/Popup_01/Right/Status_03")]
        public CharacterReinforceResultEntity[] reinforceResultEntity;

        [TransformPath("AniRoot/Body/Popup_03/ConfirmButton"), PlayAudioOnClick("ef_002")]
        public Button confirmButton;

        /// <summary>
        /// characterSprite is indexed by the character's slot index, and staticonSprite by the
        /// StatType values below.
        /// </summary>
        public Sprite[] characterSprite;
        public Sprite[] staticonSprite;

        /// <summary>
        /// The numeric values are used as indexes into staticonSprite, so the icon array must
        /// follow this order.
        /// </summary>
        public enum StatType
        {
            ATTACK = 0,
            HEALTH = 1,
            CRITICAL = 2,
            BUBBLE = 3,
            SPEED = 4,
            WATER = 5,
        }

        private void SetLocalization()
        {
            titleLabel.text = I18N.Get("CHARACTERREINFORCERESULT:TITLE");
            reinforceTitleLabel.text = I18N.Get("CHARACTERREINFORCERESULT:REINFORCE_LEVEL");
            confirmLabel.text = I18N.Get("BUTTON_OK");
        }

        public void Init(int _id, int _beforeLv, int _afterLv)
        {
            SetLocalization();

            // Every row is shown again and has isInit cleared before filling, so a row hidden by
            // an earlier Init can reappear, and the isInit test further down reflects only this
            // call.
            var entityLength = reinforceResultEntity.Length;

            for (int i = 0; i < entityLength; i++)
            {
                if (!reinforceResultEntity[i].gameObject.activeSelf)
                    reinforceResultEntity[i].gameObject.SetActive(true);

                reinforceResultEntity[i].Init();
            }

            var thisChar = ixtaro.ReactivePbCharacterController.GetByCharacterId(MVP.Singleton<MVP.ModelManager>.Instance.CharacterStatusRecords, _id);
            // Every getter takes the current level plus a target level, and the before and after
            // calls differ only in the target level.
            var thisLv = thisChar.char_level.Value;

            #region Attack
            var _afterAtk = ReactivePbCharacterController.GetAttack(thisChar, thisLv, _afterLv);
            var _beforeAtk = ReactivePbCharacterController.GetAttack(thisChar, thisLv, _beforeLv);

            // Example: 120 after and 100 before gives 20, which is passed as the change, with
            // "120" as the row's left text.
            var atk = _afterAtk - _beforeAtk;

            reinforceResultEntity[0].SetEntity(staticonSprite[(int)StatType.ATTACK], _afterAtk.ToString(), atk);
            #endregion

            #region HP
            var _afterHP = ReactivePbCharacterController.GetHp(thisChar, thisLv, _afterLv);
            var _beforeHP = ReactivePbCharacterController.GetHp(thisChar, thisLv, _beforeLv);

            var hp = _afterHP - _beforeHP;

            reinforceResultEntity[1].SetEntity(staticonSprite[(int)StatType.HEALTH], _afterHP.ToString(), hp);
            #endregion

            #region Bubble
            var _afterBubble = ReactivePbCharacterController.GetMinBubble(thisChar, thisLv, _afterLv);
            var _beforeBubble = ReactivePbCharacterController.GetMinBubble(thisChar, thisLv, _beforeLv);

            var bubble = _afterBubble - _beforeBubble;

            // A zero change leaves row 2 alone. When several of these four stats changed, the last
            // one written (critical, then water range, then speed, then bubble) is what the row
            // shows.
            if (bubble != 0)
                reinforceResultEntity[2].SetEntity(staticonSprite[(int)StatType.BUBBLE], _afterBubble.ToString(), bubble);
            #endregion

            #region Speed
            var _afterSpeed = ReactivePbCharacterController.GetMinSpeed(thisChar, thisLv, _afterLv);
            var _beforeSpeed = ReactivePbCharacterController.GetMinSpeed(thisChar, thisLv, _beforeLv);

            var speed = _afterSpeed - _beforeSpeed;

            if (speed != 0)
                reinforceResultEntity[2].SetEntity(staticonSprite[(int)StatType.SPEED], _afterSpeed.ToString(), speed);
            #endregion

            #region Power
            var _afterPower = ReactivePbCharacterController.GetMaxWaterRange(thisChar, thisLv, _afterLv);
            var _beforePower = ReactivePbCharacterController.GetMaxWaterRange(thisChar, thisLv, _beforeLv);

            var power = _afterPower - _beforePower;

            if (power != 0)
                reinforceResultEntity[2].SetEntity(staticonSprite[(int)StatType.WATER], _afterPower.ToString(), power);
            #endregion

            #region Critical
            // Critical is scaled by 100, so a ratio of 0.05 before and 0.08 after gives about 5
            // and 8, a change near 3, and a row reading "8%" with "3%" on the up marker.
            var _afterCritical = ReactivePbCharacterController.GetCritical(thisChar, thisLv, _afterLv) * 100f;
            var _beforeCritical = ReactivePbCharacterController.GetCritical(thisChar, thisLv, _beforeLv) * 100f;

            var critical = _afterCritical - _beforeCritical;

            // This test uses the unrounded float, so a difference under half a percent still takes
            // row 2, yet SetEntity rounds it to 0 and shows neither marker.
            if (critical != 0)
                reinforceResultEntity[2].SetEntity(staticonSprite[(int)StatType.CRITICAL], string.Format("{0}%", Mathf.RoundToInt(_afterCritical)), critical);
            #endregion

            // isInit is still false here only when none of the four checks above wrote to row 2.
            if (!reinforceResultEntity[2].isInit)
                reinforceResultEntity[2].gameObject.SetActive(false);

            #region Character

            // The slot index selects the portrait from characterSprite, so that array has to cover
            // every slot index the model returns.
            var characterSlot = MVP.Singleton<MVP.ModelManager>.Instance.GetSlotIndexFromCharacterId(_id);

            characterImage.sprite = characterSprite[characterSlot];
            characterNameLabel.text = MVP.Singleton<MVP.ModelManager>.Instance.CharacterDescriptionsMaster[_id].name;
            #endregion

            // OnClickAsObservableUntilOn ties the click stream to this presenter. The handler
            // closes the popup and disposes the value it receives.
            confirmButton.OnClickAsObservableUntilOn(this).Subscribe(controlHolder =>
            {
                Close();
                controlHolder.Dispose();
            });
        }
    }
}
