/*
 * Shows a modal message with one button and a scrollable list of item icons. Setting ItemIDs
 * destroys every entry built before and instantiates one entity from entityPrefab under the scroll
 * content for each positive ID, giving each its sprite and amount. ItemAmount only stores its
 * array, so it must be set before ItemIDs for the new amounts to be read.
 */
using UnityEngine;
using System.Collections;
using MVP;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using UniRx;

namespace Galnetix
{
	public class ItemListMessageModalWindowEntity : MonoBehaviour
	{
		[TransformPath(".")]
		public Image itemImage;

		[TransformPath("AmountLabel")]
		public TextMeshProUGUI amountLabel;

		/// <summary>
		/// Looks up the sprite by item ID, resizes the image to that sprite's native size, and
		/// shows the amount in the form "x 3" for an amount of 3.
		/// </summary>
		public void SetData(int _id, int _amount)
		{
			itemImage.sprite = MonoSingleton<MItemSpriteManager>.Instance.GetSpriteByItemId(_id);
			itemImage.SetNativeSize();
			amountLabel.text = string.Format("x {0}", _amount);
		}
	}

	public class ItemListMessageModalWindowPresenter : AnimatorPresenterBase
	{
		[TransformPath("AniRoot/TextArea/Message")]
		public TextMeshProUGUI messageTextView;

		[TransformPath("AniRoot/OneButton/OneOk")]
		public Button buttonView;

		[TransformPath("AniRoot/OneButton/OneOk/Nomal/Text")]
		public TextMeshProUGUI buttonViewText;

		[TransformPath("AniRoot/ItemList/ScrollRect/Content")]
		public GameObject itemIconContainer;

		public GameObject entityPrefab;

		private int[] _itemIds;
		private int[] _itemAmount;

		/// <summary>
		/// Holds the entities built by the last layout, so the next rebuild can destroy them before
		/// it adds new ones.
		/// </summary>
		public Stack<ItemListMessageModalWindowEntity> entityStack = new Stack<ItemListMessageModalWindowEntity>();

		/// <summary>Gets or sets the item ids. Setting it rebuilds the item layout.</summary>
		public int[] ItemIDs
		{
			get
			{
				return _itemIds;
			}

			set
			{
				_itemIds = value;
				UpdateItemLayout();
			}
		}

		public int[] ItemAmount
		{
			get
			{
				return _itemAmount;
			}

			set
			{
				_itemAmount = value;
			}
		}

		public void UpdateItemLayout()
		{
			while(entityStack.Count > 0)
			{
				Destroy(entityStack.Pop().gameObject);
			}

			// Both arrays are read with the same i, so _itemAmount must be at least as long as
			// _itemIds. IDs of zero or below are skipped, so IDs {5,0,7} build two entries, which
			// use amounts [0] and [2].
			for(int i = 0; i < _itemIds.Length; ++i)
			{
				if(_itemIds[i] > 0)
				{
					var entityObject = Instantiate(entityPrefab);

					var entityComponent = entityObject.GetComponent<ItemListMessageModalWindowEntity>();

					entityObject.transform.SetParent(itemIconContainer.transform, false);

					entityComponent.SetData(_itemIds[i], _itemAmount[i]);

					entityStack.Push(entityComponent);
				}
			}
		}

		/// <summary>Gets or sets the message text.</summary>
		public string MessageText
		{
			get
			{
				return messageTextView.text;
			}

			set
			{
				messageTextView.text = value;
			}
		}

		/// <summary>Observable of okay button clicking.</summary>
		/// <value>The on click okay button.</value>
		public UnityEngine.Events.UnityEvent OnClickButton
		{
			get
			{
				return buttonView.onClick;
			}
		}
	}
}
