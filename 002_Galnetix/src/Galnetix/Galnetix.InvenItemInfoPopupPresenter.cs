/*
 * Shows the details of one inventory item in a popup, and sends equip, unequip and sell actions
 * for it. Init picks the character from a CharacterStandPresenter. It then fills either the
 * equipment panel (stats, the stat difference against the item the character wears, skill rows) or
 * the material panel, and finally sets which bottom buttons show. OnLayoutBeforeOpen localizes the
 * fixed labels and binds the buttons to coroutines, and each action coroutine is gated by
 * isRequesting. Init must run before any button is tapped, since the handlers read shownItem and
 * _showCharacter. A successful action sets isRefresh, closes the popup and calls
 * InventoryManager.Check.
 */
namespace Galnetix
{
	using MVP;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using TMPro;
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;
	using ixtaro;

	public class InvenItemInfoPopupPresenter : AnimatorPresenterBase
	{
		[TransformPath(new string[]
		{
			"AniRoot/Body/Top/NameLael"
		})]
		public TextMeshProUGUI nameLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Top/ReinforceLvLabel"
		})]
		public TextMeshProUGUI reinforceLvLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Top/ItemTypeLabel"
		})]
		public TextMeshProUGUI itemTypeLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/SellPriceLabel"
		})]
		public TextMeshProUGUI sellPriceLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/SellPriceLabel/PriceValueLabel"
		})]
		public TextMeshProUGUI priceValueLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Bottom/SellButton/Nomal/Label"
		})]
		public TextMeshProUGUI sellButtonLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Bottom/EquipButton/Nomal/Label"
		})]
		public TextMeshProUGUI equipButtonLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Bottom/ClearButton/Nomal/Label"
		})]
		public TextMeshProUGUI clearButtonLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Equip/Attack/ValueLabel"
		})]
		public TextMeshProUGUI attackValueLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Equip/Attack/UpValueLabel"
		})]
		public TextMeshProUGUI attackUpValueLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Equip/Attack/DownValueLabel"
		})]
		public TextMeshProUGUI attackDownValueLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Equip/Hp/ValueLabel"
		})]
		public TextMeshProUGUI hpValueLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Equip/Hp/UpValueLabel"
		})]
		public TextMeshProUGUI hpUpValueLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Equip/Hp/DownValueLabel"
		})]
		public TextMeshProUGUI hpDownValueLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Material/Description/Label"
		})]
		public TextMeshProUGUI descriptionLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Material/ItemBack/CountLabel"
		})]
		public Text materialCountLabel;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Equip"
		})]
		public GameObject equipParent;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Material"
		})]
		public GameObject materialParent;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Material/ItemBack/ItemImage"
		})]
		public Image materialItemImage;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Material/ItemBack/ItemClass"
		})]
		public Image materialClassImage;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Equip/ItemBack/ItemImage"
		})]
		public Image itemImage;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/SellPriceLabel/IconImage"
		})]
		public Image sellIconImage;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Top/Equip/ItemBack/ItemClass/StarImage_On"
		})]
		public RectTransform classObject;

		[TransformPath(new string[]
		{
			"GrayBack"
		})]
		public Button grayBackButton;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Top/CloseButton"
		})]
		public Button closeButton;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Bottom/SellButton"
		})]
		public Button sellButton;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Bottom/EquipButton"
		})]
		public Button equipButton;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Bottom/ClearButton"
		})]
		public Button clearButton;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Bottom/ScrollView"
		})]
		public ScrollRect scrollView;

		[TransformPath(new string[]
		{
			"AniRoot/Body/Middle/Bottom/ScrollView/Content"
		})]
		public RectTransform content;

		/// <summary>
		/// Cleared on every open and set to true only after an equip, an unequip or a completed
		/// sale, so it reflects only actions taken during the current showing.
		/// </summary>
		public bool isRefresh;
		/// <summary>
		/// True while an equip, unequip or sell flow is running. Each handler checks it on entry
		/// and clears it in both its success and failure callbacks, so a double tap sends only one
		/// request.
		/// </summary>
		private bool isRequesting = false;

		private ReactivePbItem shownItem;
		private ReactivePbCharacter _showCharacter;

		/// <summary>
		/// Holds every skill row created by the last Init, real and padding rows alike, so the next
		/// Init can destroy them.
		/// </summary>
		private List<InvenItemSkillEntityPresenter> _skillList = new List<InvenItemSkillEntityPresenter>();
		/// <summary>
		/// Template for skill rows. It is loaded from Resources in OnLayoutBeforeOpen when nothing
		/// is assigned.
		/// </summary>
		public GameObject entityPrefab;

		public override string PauserHandle
		{
			get
			{
				return "FIRST";
			}
		}

		/// <summary>
		/// Chooses the bottom buttons from the item type. A wearable item counts as worn if its
		/// item_idx matches any of the character's four equipped slot indices; that leaves only the
		/// unequip button, and otherwise sell and equip show. Materials show only sell. Any other
		/// type leaves the buttons as they were.
		/// </summary>
		private void ButtonSettings()
		{
			ItemType _type = ReactivePbItemController.GetMaster(shownItem).type_enum;
			switch (_type)
			{
				case ItemType.bubble:
				case ItemType.hat:
				case ItemType.wing:
				case ItemType.sha:					
					if (ReactivePbCharacterController.GetBubbleItemIndex(_showCharacter) == shownItem.item_idx ||
						ReactivePbCharacterController.GetHatItemIndex(_showCharacter) == shownItem.item_idx ||
						ReactivePbCharacterController.GetWingItemIndex(_showCharacter) == shownItem.item_idx ||
					    ReactivePbCharacterController.GetShashashaItemIndex(_showCharacter) == shownItem.item_idx)
					{
						sellButton.gameObject.SetActive(false);
						equipButton.gameObject.SetActive(false);
						clearButton.gameObject.SetActive(true);
					}
					else
					{
						sellButton.gameObject.SetActive(true);
						equipButton.gameObject.SetActive(true);
						clearButton.gameObject.SetActive(false);
					}
					break;
				case ItemType.material:
					sellButton.gameObject.SetActive(true);
					equipButton.gameObject.SetActive(false);
					clearButton.gameObject.SetActive(false);
					break;
			}
		}

		public void Init(ReactivePbItem _item)
		{
			// Looks for the stand view on the ground layer first and the modal layer second. The
			// character it shows is looked up by id, falling back to the active character. If
			// neither layer has one, _showCharacter keeps its earlier value.
			CharacterStandPresenter presenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND)
							?? MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);
						if (presenter != null)
						{
							_showCharacter = ReactivePbCharacterController.GetByCharacterId(Singleton<ModelManager>.Instance.CharacterStatusRecords, presenter.showCharacterId.Value);
							if(_showCharacter == null)
							   _showCharacter = Singleton<ModelManager>.Instance.ActiveCharacter.Value;
						}

			shownItem = _item;

			// The master record's type decides which panel is filled below.
			ItemType _type = ReactivePbItemController.GetMaster(_item).type_enum;

			switch (_type)
			{
				case ItemType.bubble:
				case ItemType.hat:
				case ItemType.wing:						
						equipParent.SetActive(true);						
						materialParent.SetActive(false);
						if (_item.item_level.Value > 0)
							reinforceLvLabel.text = string.Format("+{0}", _item.item_level.Value);
						else
							reinforceLvLabel.text = string.Empty;
					
						itemImage.sprite = MonoSingleton<MItemSpriteManager>.Instance.GetSpriteByItemId(_item.item_id);
						// Width scales with class_id while the height is kept, e.g. class_id 3
						// gives a width of 147.
						classObject.sizeDelta = new Vector2(49 * _item.class_id, classObject.sizeDelta.y);
				
						int attack = ReactivePbItemController.GetAttack(_item);
						int hp = ReactivePbItemController.GetHp(_item);
				
						attackValueLabel.text = string.Format("{0}", attack);
						hpValueLabel.text = string.Format("{0}", hp);
				
						int equipAttack = 0;
						int equipHp = 0;
				
						// Reads the stats of the item the character already wears in the same
						// slot, so the labels below show the gain or loss from swapping.
						if (_type == ItemType.bubble)
						{
							equipAttack = ReactivePbItemController.GetAttack(_showCharacter.bubble.Value);
							equipHp = ReactivePbItemController.GetHp(_showCharacter.bubble.Value);
						}
						else if (_type == ItemType.hat)
						{
							equipAttack = ReactivePbItemController.GetAttack(_showCharacter.hat.Value);
							equipHp = ReactivePbItemController.GetHp(_showCharacter.hat.Value);
						}
						else if (_type == ItemType.wing)
						{
							equipAttack = ReactivePbItemController.GetAttack(_showCharacter.wing.Value);
							equipHp = ReactivePbItemController.GetHp(_showCharacter.wing.Value);							
						}
				
						// A negative difference goes to the down label, keeping its minus sign
						// from formatting, and a positive one goes to the up label; zero hides
						// both. E.g. attack 120 against a worn 100 shows 20 as a rise, and against
						// 150 it shows -30 as a fall.
						int attackDiff = attack - equipAttack;
						if(attackDiff < 0)
						{
							attackUpValueLabel.gameObject.SetActive(false);
							attackDownValueLabel.gameObject.SetActive(true);
							attackDownValueLabel.text = string.Format("{0}", attackDiff);
						}
						else if (attackDiff > 0)
						{
							attackUpValueLabel.gameObject.SetActive(true);
							attackDownValueLabel.gameObject.SetActive(false);
							attackUpValueLabel.text = string.Format("{0}", attackDiff);
						}
						else
						{
							attackUpValueLabel.gameObject.SetActive(false);
							attackDownValueLabel.gameObject.SetActive(false);
						}

						int hpDiff = hp - equipHp;
						if (hpDiff < 0)
						{
							hpUpValueLabel.gameObject.SetActive(false);
							hpDownValueLabel.gameObject.SetActive(true);
							hpDownValueLabel.text = string.Format("{0}", hpDiff);
						}
						else if (hpDiff > 0)
						{
							hpUpValueLabel.gameObject.SetActive(true);
							hpDownValueLabel.gameObject.SetActive(false);
							hpUpValueLabel.text = string.Format("{0}", hpDiff);
						}
						else
						{
							hpUpValueLabel.gameObject.SetActive(false);
							hpDownValueLabel.gameObject.SetActive(false);
						}
				
						// Destroys the rows from a previous Init before building new ones, so
						// showing another item never stacks rows.
						for (int i = 0;i < _skillList.Count;i++)
						{
							Destroy(_skillList[i].gameObject);
						}
					    _skillList.Clear();
					
				        int skillSize = _item.skills.Count;						
		
						if (skillSize > 0)
						{
							if (!scrollView.gameObject.activeSelf)
							{
								scrollView.gameObject.SetActive(true);
							}

							for (int i = 0;i < skillSize;i++)
							{
								int id = _item.skills[i];
								// Skill ids start at 1 while the icon array starts at 0. SetData
								// clamps the index if it falls outside the array.
								int iconIndex = id - 1;
								GameObject _skillObject = Instantiate(entityPrefab);
								_skillObject.transform.SetParent(content);
								_skillObject.transform.localPosition = Vector3.zero;
								_skillObject.transform.localScale = Vector3.one;
								
								InvenItemSkillEntityPresenter _skill = _skillObject.GetComponent<InvenItemSkillEntityPresenter>();	
								// The skill's description text is used as a format string, with
								// {0} filled by the value stored for that skill at level 1.
								_skill.SetData(InvenItemSkillEntityPresenter.SkillEntityType.ItemInformation, iconIndex, 
								               string.Format(Singleton<ModelManager>.Instance.SkillDescMaster[id].desc, GetSkillMasterValue(id)));
								_skillList.Add(_skill);
							}


							// Fewer than five skills are padded with blank rows up to five, and
							// scrolling is turned off. E.g. two skills add three dummy rows. Five
							// or more skills turn scrolling on.
							if (skillSize < 5)
							{
								scrollView.enabled = false;							
								for (int i = skillSize;i < 5;i++)
								{
									GameObject _skillObject = Instantiate(entityPrefab);
									_skillObject.transform.SetParent(content);
									_skillObject.transform.localPosition = Vector3.zero;
									_skillObject.transform.localScale = Vector3.one;
									
									InvenItemSkillEntityPresenter _skill = _skillObject.GetComponent<InvenItemSkillEntityPresenter>();	
									_skill.SetDummy();
									_skillList.Add(_skill);
								}
							}
							else
							{
								scrollView.enabled = true;
							}
						}
						else
						{
							if (scrollView.gameObject.activeSelf)
							{
								scrollView.gameObject.SetActive(false);
							}
						}
					break;
				case ItemType.sha:
				case ItemType.material:
						// Sha and material items share the material panel and hide the skill list.
						equipParent.SetActive(false);
						materialParent.SetActive(true);

						if (scrollView.gameObject.activeSelf)
						{
							scrollView.gameObject.SetActive(false);
						}
						reinforceLvLabel.text = string.Empty;
						materialItemImage.sprite = MonoSingleton<MItemSpriteManager>.Instance.GetSpriteByItemId(_item.item_id);
						// Sha items show no class badge and no count, while materials show both.
						if(_type == ItemType.sha)
						{
							if(materialClassImage.gameObject.activeSelf)
								materialClassImage.gameObject.SetActive(false);							
							materialCountLabel.text = string.Empty;
						}
						else
						{
							if(!materialClassImage.gameObject.activeSelf)
								materialClassImage.gameObject.SetActive(true);
						
							// The class sprite array is indexed from 0 while class_id starts at 1.
							// Anything at or below 0 is clamped, so class_id 1 and class_id 0 both
							// use index 0.
							int classIndex = _item.class_id - 1;
							if(classIndex < 0) classIndex = 0;
							materialClassImage.sprite = InventoryManager.Instance.materialClassSprite[classIndex];
							materialCountLabel.text = string.Format("{0}", _item.item_count);
						}
						ItemDescMaster itemDescMaster;
						// Items with no description entry get an empty label, so the previous
						// item's text does not remain.
						if (Singleton<ModelManager>.Instance.ItemDescsMaster.TryGetValue(_item.item_id, out itemDescMaster))
						{
							descriptionLabel.text = string.Format("{0}", itemDescMaster.item_desc);
						}
						else
						{							
							descriptionLabel.text = string.Format("{0}", string.Empty);
						}
				break;
			}

			// Runs after shownItem and _showCharacter are set, because it reads both.
			ButtonSettings();

			nameLabel.text = ReactivePbItemController.GetMaster(_item).name;
			itemTypeLabel.text = GetItemType(_type);
			// Shows the total for the whole stack, the unit price times item_count, e.g. 50 × 3
			// gives 150. The sell popup later receives this text as it is.
			int sellingPrice = ReactivePbItemController.GetSellingPrice(_item) * _item.item_count.Value;
			priceValueLabel.text = string.Format("{0}", sellingPrice);

		}

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			isRefresh = false;
			sellPriceLabel.text = I18N.Get("INVENTORY:INFOBOX_SELLPRICE");
			sellButtonLabel.text = I18N.Get("INVENTORY:INFOBOX_SELL");
			equipButtonLabel.text = I18N.Get("INVENTORY:INFOBOX_EQUIP");
			clearButtonLabel.text = I18N.Get("INVENTORY:INFOBOX_EQUIPCANCEL");

			// Loads the row template lazily, only when none was assigned.
			if (entityPrefab == null)
			{
				entityPrefab = Resources.Load("InvenItemSkillEntityPresenter") as GameObject;
			}
			// The close button and the gray backdrop both close the popup through the same
			// handler.
			this.AddOnClickCoroutine(closeButton, _onClickClose);
			this.AddOnClickCoroutine(grayBackButton, _onClickClose);
			this.AddOnClickCoroutine(sellButton, _onClickSell);
			this.AddOnClickCoroutine(equipButton, _onClickEquip);
			this.AddOnClickCoroutine(clearButton, _onClickClear);
			// Runs the base open sequence only after the labels and click handlers are ready.
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
		}

		private void Close()
		{
			base.Close();
		}

		private IEnumerator _onClickClose()
		{
			SoundManager.Instance.PlaySound("ef_002");
			Close();
			yield break;
		}

		/// <summary>
		/// Unequips by sending the same equip request with the default slot value. On success it
		/// closes the popup, then refreshes the stand view with false unless the item is a bubble
		/// or sha, then runs InventoryManager.Check. An error containing the inventory-full code is
		/// swapped for a localization key, and any other message is passed to I18N.Get as it is.
		/// </summary>
		private IEnumerator _onClickClear()
		{
			if (!isRequesting)
			{
				isRequesting = true;
				SoundManager.Instance.PlaySound("ef_002");

				CSItemEquip req = new CSItemEquip()
				{
					char_slot = _showCharacter.char_slot.Value,
					item_idx = shownItem.item_idx,
					equipslot = default(SlotType)
				};

				// Wraps the callback-style network call in an observable and takes its first
				// response, so the coroutine resumes once, on either success or error.
				yield return Observable.Create<SCItemEquip>(ob => MonoSingleton<NetworkManager>.Instance.EquipItem(req, ob.OnNext, ob.OnError, true))
					.First()
					.StartAsCoroutine(ack =>
					{
						isRefresh = true;
						Close();


						CharacterStandPresenter presenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND)
							?? MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);
						if (presenter != null)
						{
							if(ReactivePbItemController.GetMaster(shownItem).type_enum != ItemType.bubble &&
							   ReactivePbItemController.GetMaster(shownItem).type_enum != ItemType.sha)
								presenter.Refresh(false);
						}

						isRequesting = false;
						InventoryManager.Instance.Check();
					},
					ex =>
					{
						SoundManager.Instance.PlaySound("ef_032");
						string text = string.Format(ex.Message);
						if (ex.Message.Contains("EC_ITEM_INVENTORY_FULL"))
						{
							text = string.Format("INVENTORY:ITEM_EXCESS");
						}
						MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get(text)).Subscribe();
						isRequesting = false;
					});
			}
		}

		/// <summary>
		/// Opens the sell popup with the item, the total price text and the sprites from whichever
		/// panel is showing. Once that popup closes, this popup closes only if the sale completed,
		/// and isRequesting is cleared either way.
		/// </summary>
		private IEnumerator _onClickSell()
		{
			if (!isRequesting)
			{
				isRequesting = true;
				SoundManager.Instance.PlaySound("ef_001");
				Sprite itemSprite = null;
				if(ReactivePbItemController.GetMaster(shownItem).type_enum == ItemType.material ||
				   ReactivePbItemController.GetMaster(shownItem).type_enum == ItemType.sha)
					itemSprite = materialItemImage.sprite;
				else
					itemSprite = itemImage.sprite;
				yield return MonoSingleton<UIManager>.Instance.GetAsync<InvenSellPopupPresenter>(UIManager.UILayer.MODAL_WINDOW)
					.Do(presenter =>
				    {
						presenter.Init(shownItem, priceValueLabel.text, itemSprite, materialClassImage.sprite);
					}).WaitForClose()
					.StartAsCoroutine(presenter =>
					{
						if (presenter.isSellComplete)
						{
							isRefresh = true;
							Close();
						}
						isRequesting = false;
					});
			}
		}

		/// <summary>
		/// Works like _onClickClear, but sends the slot that matches the item type and refreshes
		/// the stand view with true. Errors show their message through I18N.Get with no
		/// substitution.
		/// </summary>
		private IEnumerator _onClickEquip()
		{
			if (!isRequesting)
			{
				isRequesting = true;
				SoundManager.Instance.PlaySound("ef_001");

				CSItemEquip req = new CSItemEquip()
				{
					char_slot = _showCharacter.char_slot.Value,
					item_idx = shownItem.item_idx,
					equipslot = GetEquipTypeValue(ReactivePbItemController.GetMaster(shownItem).type_enum)
				};

				yield return Observable.Create<SCItemEquip>(ob => MonoSingleton<NetworkManager>.Instance.EquipItem(req, ob.OnNext, ob.OnError, true))
					.First()
					.StartAsCoroutine(ack =>
					{
				isRefresh = true;
				
				Close();
						CharacterStandPresenter presenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND)
							?? MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);
						if (presenter != null)
						{
							if(ReactivePbItemController.GetMaster(shownItem).type_enum != ItemType.bubble &&
							   ReactivePbItemController.GetMaster(shownItem).type_enum != ItemType.sha)
								presenter.Refresh(true);
						}

				isRequesting = false;
				InventoryManager.Instance.Check();
					},
				ex =>
				{
					SoundManager.Instance.PlaySound("ef_032");
					MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())).Subscribe();
					isRequesting = false;
				});
			}
		}

		/// <summary>
		/// Maps the type to its localized name. A type not listed here yields an empty string.
		/// </summary>
		private string GetItemType(ItemType _type)
		{			
			string returnStr = string.Empty;
			switch (_type)
			{
				case ItemType.bubble:
					returnStr = string.Format( I18N.Get("INVENTORY:ITEMTYPE_BUBBLE"));
					break;
				case ItemType.hat:
					returnStr = string.Format( I18N.Get("INVENTORY:ITEMTYPE_HAT"));
					break;
				case ItemType.wing:
					returnStr = string.Format( I18N.Get("INVENTORY:ITEMTYPE_WING"));
					break;			
				case ItemType.sha:
					returnStr = string.Format( I18N.Get("INVENTORY:ITEMTYPE_SYA"));
					break;
				case ItemType.material:					
					returnStr = string.Format( I18N.Get("INVENTORY:ITEMTYPE_MATERIAL"));
					break;
			}
			return returnStr;
		}

		/// <summary>
		/// Types not listed, including material, return the enum's default value.
		/// </summary>
		private SlotType GetEquipTypeValue(ItemType type)
		{
			switch (type)
			{
				case ItemType.sha:
					return SlotType.ST_SHA;
				case ItemType.bubble:
					return SlotType.ST_BUBBLE;
				case ItemType.wing:
					return SlotType.ST_WING;
				case ItemType.hat:
					return SlotType.ST_HAT;
				default:
					return default(SlotType);
			}
		}

		/// <summary>
		/// Builds the lookup key by joining the decimal digits of the id and the level, e.g. skill
		/// 12 at level 1 gives key 121.
		/// </summary>
		public int GetSkillMasterValue(int skill_id, int skill_level = 1)
		{
			int skillKey = int.Parse(string.Format("{0}{1}", skill_id, skill_level));
			return Singleton<ModelManager>.Instance.SkillMaster[skillKey].value;
		}

	}
}
