/*
 * Shows one stat row of a reinforce result: an icon, a left-hand text, and an up or down marker
 * carrying the signed change. The int overload prints the change as it is, and the float overload
 * rounds it and appends a percent sign. Init clears isInit and each SetEntity sets it, so a caller
 * can tell afterwards whether the row was filled since the last Init.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Galnetix
{
    public class CharacterReinforceResultEntity : MonoBehaviour
    {
        [TransformPath("IconImage")]
        public Image iconImage;

        [TransformPath("LeftLabel")]
        public TextMeshProUGUI leftLabel;

        [TransformPath("Up")]
        public GameObject upImage;

        [TransformPath("Down")]
        public GameObject downImage;

        [TransformPath("Up/Label")]
        public TextMeshProUGUI upLabel;

        [TransformPath("Down/Label")]
        public TextMeshProUGUI downLabel;

        public bool isInit { get; private set; }

        public void Init()
        {
            isInit = false;
        }

        public void SetEntity(Sprite iconSprite, string left, int _value)
        {
            iconImage.sprite = iconSprite;
            leftLabel.text = left;

            // A change of zero touches neither marker, so both keep whatever state and text they
            // had before this call.
            if (_value > 0)
            {
                upImage.SetActive(true);
                downImage.SetActive(false);
                upLabel.text = _value.ToString();
            }
            else if (_value < 0)
            {
                upImage.SetActive(false);
                downImage.SetActive(true);
                downLabel.text = _value.ToString();
            }

            isInit = true;
        }

        public void SetEntity(Sprite iconSprite, string left, float _value)
        {
            iconImage.sprite = iconSprite;
            leftLabel.text = left;

            // Rounding comes before the sign test, so 0.4 becomes 0 and switches no marker, while
            // -0.6 becomes -1 and shows "-1%".
            var roundValue = Mathf.RoundToInt(_value);

            if (roundValue > 0)
            {
                upImage.SetActive(true);
                downImage.SetActive(false);
                upLabel.text = roundValue.ToString() + "%";
            }
            else if (roundValue < 0)
            {
                upImage.SetActive(false);
                downImage.SetActive(true);
                downLabel.text = roundValue.ToString() + "%";
            }

            isInit = true;
        }
    }
}
