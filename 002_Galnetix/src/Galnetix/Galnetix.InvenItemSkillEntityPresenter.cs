/*
 * Draws one skill row in a list, either as a real skill with an icon and a description in one of
 * two layouts, or as a blank filler row. Real rows take their icons from InventoryManager's shared
 * skill sprite array.
 */
namespace Galnetix
{
	using MVP;
	using TMPro;
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;
	using ixtaro;
	public class InvenItemSkillEntityPresenter : MonoBehaviour
	{
		public enum SkillEntityType
		{
			UserInformation = 0,
			ItemInformation = 1,
		}

		[TransformPath(new string[]
		{
			"IconImage"
		})]
		public Image iconImage;

		[TransformPath(new string[]
		{
			"Label"
		})]
		public TextMeshProUGUI desLabel;

		[TransformPath(new string[]
		{
			"Line"
		})]
		public GameObject lineObject;

		/// <summary>
		/// Filler row: hides the icon and the text but keeps the divider line visible.
		/// </summary>
		public void SetDummy()
		{
			iconImage.gameObject.SetActive(false);
			desLabel.gameObject.SetActive(false);
			if (!lineObject.activeSelf)
			{
				lineObject.SetActive(true);
			}
		}

		/// <summary>
		/// UserInformation sets a smaller icon, a smaller font and an icon offset, and hides the
		/// line. ItemInformation sets larger sizes and shows the line, leaving the icon's position
		/// untouched.
		/// </summary>
		public void SetData(SkillEntityType _type, int _icon_idx, string _des)
		{		
			switch (_type)
			{
				case SkillEntityType.UserInformation:
					iconImage.rectTransform.anchoredPosition = new Vector2(6.0f, 0.0f);
					iconImage.rectTransform.sizeDelta = new Vector2(33.0f, 33.0f);
					desLabel.rectTransform.anchoredPosition = new Vector2(46.0f, 0.0f);
					desLabel.fontSize = 16.0f;
					if (lineObject.activeSelf)
					{
						lineObject.SetActive(false);
					}
					break;
				case SkillEntityType.ItemInformation:
					iconImage.rectTransform.sizeDelta = new Vector2(39.0f, 39.0f);
					desLabel.rectTransform.anchoredPosition = new Vector2(60.0f, 0.0f);
					desLabel.fontSize = 24.0f;
					if (!lineObject.activeSelf)
					{
						lineObject.SetActive(true);
					}
					break;
			}

			// Clamps the icon index into the sprite array, e.g. with 8 sprites, -1 becomes 0 and
			// 10 becomes 7.
			if (_icon_idx < 0) 
				_icon_idx = 0;
			else if (_icon_idx >= InventoryManager.Instance.skillIconSprite.Length)
				_icon_idx = InventoryManager.Instance.skillIconSprite.Length - 1;

			iconImage.sprite = InventoryManager.Instance.skillIconSprite[_icon_idx];
			desLabel.text = _des;
		}

	}
}
