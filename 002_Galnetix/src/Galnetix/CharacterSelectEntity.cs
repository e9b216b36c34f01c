/*
 * Presents one selectable character slot in a list. Init sets its material, check mark, stored id,
 * level text and exp gauge, and SetEntity sets its sprite. A click on the character button plays a
 * sound and reports the stored id through the onClickCharacterSelectEntity delegate. Select reads
 * and writes the check mark's active state, so the selection lives in the scene object rather than
 * in a field.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ixtaro;
using UnityEngine.Events;


namespace Galnetix
{
    public class CharacterSelectEntity : MonoBehaviour
    {
        public delegate void OnClickCharacterSelectEntity(int _id);
        public OnClickCharacterSelectEntity onClickCharacterSelectEntity;

        [TransformPath("CharacterMask")]
        public Button button;

        [TransformPath("Check")]
        public GameObject checkObject;

        [TransformPath("CharacterMask/CharacterImage")]
        public Image characterImage;

        [TransformPath("Status/LevelLabel")]
        public TextMeshProUGUI levelLabel;

        [TransformPath("Status/ExpGauge")]
        public Slider expSlider;

        /// <summary>
        /// Set only by Init. It is the value handed to the click delegate, so a click before Init
        /// reports 0.
        /// </summary>
        private int character_id;

        public bool Select
        {
            get
            {
                return checkObject.activeSelf;
            }
            set
            {
                // 選択されると、選択状態フラグによってcheckObject.SetActive(true or false) を行う。
                checkObject.SetActive(value);
            }
        }

        void Start()
        {
            // The listener is attached in Start, so Init and SetEntity may run before it without
            // affecting click handling.
            button.onClick.AddListener(OnClickEntity);
        }

        /// <summary>
        /// _slot is not read. A null sprite returns early and leaves the previous image in place.
        /// </summary>
        public void SetEntity(int _slot = 0, Sprite _sprite = null)
        {
            // スロットに決まった画像を貼りにいく
            if (_sprite == null)
            {
                return;
            }

            characterImage.sprite = _sprite;
        }

        public void Init(Material desaturate = null, bool select = false, int char_id = 0, int level = 0, int nowExp = 0, int maxExp = 0)
        {
            characterImage.material = desaturate;

            checkObject.SetActive(select);

            character_id = char_id;

            // Level 0 hides the level text and the gauge. Otherwise the gauge shows nowExp /
            // maxExp, for example 30 of 120 gives 0.25. With maxExp 0 the float division gives
            // infinity or NaN rather than throwing.
            if (level == 0)
            {
                levelLabel.text = string.Empty;
                expSlider.gameObject.SetActive(false);
            }
            else
            {
                levelLabel.text = "LV " + level;
                expSlider.gameObject.SetActive(true);
                expSlider.value = (float)nowExp / maxExp;
            }
        }

        public void OnClickEntity()
        {
            SoundManager.Instance.PlaySound("ef_001");

            // With no subscriber, a click only plays the sound.
            if (onClickCharacterSelectEntity != null)
                onClickCharacterSelectEntity(character_id);
        }
    }
}
