/*
 * Shows the player's inventory as a scrolling grid of five slots per row, filtered and ordered by
 * the selected top tab. When the layout opens, it localizes the tab labels, loads the row prefab
 * if none is assigned, and finds which character's equipment to watch. It then subscribes to tab
 * changes, equipment slot changes and inventory count changes, and each of these can call
 * ListRefresh. ListRefresh fills InventoryManager's shared InvenList with a fixed number of slots
 * and then reloads the scroll view. The scroll view reads InvenList back through the
 * ICustom_Scrollrect methods, and each row uses five consecutive slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using UniRx;
using MVP;
using GalvaTor;
using ixtaro;

namespace Galnetix
{
    /// <summary>
    /// Also acts as the data source for its own Custom_Scrollrect, which it registers through
    /// Set_Controller when the layout opens.
    /// </summary>
    public class InvenPresenter : AnimatorPresenterBase, ICustom_Scrollrect
    {
        #region UI variables


        [TransformPath("AniRoot/Top/TabButton")]
        public UIToggleGroup topToggleGroup;

        [TransformPath("AniRoot/Top/TabButton/All")]
        public UIToggle allToggle;

        [TransformPath("AniRoot/Top/TabButton/All/ON/Label")]
        public TMPro.TextMeshProUGUI allOnLabel;

        [TransformPath("AniRoot/Top/TabButton/All/OFF/Label")]
        public TMPro.TextMeshProUGUI allOffLabel;


        [TransformPath("AniRoot/Top/TabButton/Equip")]
        public UIToggle equipToggle;

        [TransformPath("AniRoot/Top/TabButton/Equip/ON/Label")]
        public TMPro.TextMeshProUGUI equipOnLabel;

        [TransformPath("AniRoot/Top/TabButton/Equip/OFF/Label")]
        public TMPro.TextMeshProUGUI equipOffLabel;


        [TransformPath("AniRoot/Top/TabButton/Material")]
        public UIToggle materialToggle;

        [TransformPath("AniRoot/Top/TabButton/Material/ON/Label")]
        public TMPro.TextMeshProUGUI materialOnLabel;

        [TransformPath("AniRoot/Top/TabButton/Material/OFF/Label")]
        public TMPro.TextMeshProUGUI materialOffLabel;


        [TransformPath("AniRoot/Top/TabButton/SpecialEquip")]
        public UIToggle specialEquipToggle;

        [TransformPath("AniRoot/Top/TabButton/SpecialEquip/ON/Label")]
        public TMPro.TextMeshProUGUI specialEquipOnLabel;

        [TransformPath("AniRoot/Top/TabButton/SpecialEquip/OFF/Label")]
        public TMPro.TextMeshProUGUI specialEquipOffLabel;


        [TransformPath("AniRoot/Bottom/SlotCountLabel")]
        public TMPro.TextMeshProUGUI slotCountLabel;

        [TransformPath("AniRoot/ScrollView")]
        public Custom_Scrollrect scrollRect;
        /// <summary>
        /// Row prefab for the scroll view; when it is left unassigned, OnLayoutBeforeOpen loads it
        /// from Resources along with its InvenScrollRectItem component.
        /// </summary>
        public GameObject entityPrefab;
        /// <summary>
        /// Row component that GetItem passes to the scroller; it is only set when the prefab is
        /// loaded from Resources.
        /// </summary>
        private InvenScrollRectItem _entity;

        #endregion

        #region variables

        /// <summary>
        /// 인벤토리 타입 이넘
        /// </summary>
        public enum InvenType
        {
            ALL,
            EQUIP,
            MATERIAL,
            SPECIALEQUIP
        };

        /// <summary>
        /// 기본값은 전체
        /// </summary>
        private InvenType invenType = InvenType.ALL;

        //! 인벤 정보
        private ReactiveDictionary<int, ixtaro.ReactivePbItem> _invenRecords;

        //! 착용 캐릭터정보
        public ixtaro.ReactivePbCharacter _showCharacter;

        /// <summary>
        /// 최초 사운드 체크용
        /// </summary>
        private bool isFirstSound;

        /// <summary>
        /// 최초 새로고침 되었음 체크용
        /// </summary>
        private bool isFirstRefresh;

        #endregion

        #region InvenPresenter func

        /// <summary>
        /// Runs all setup before the base open coroutine. isFirstRefresh only becomes true after
        /// that coroutine finishes, so equipment and count changes during opening do not rebuild
        /// the list.
        /// </summary>
        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            allOnLabel.text = I18N.Get("INVENTORY:TAB_BUTTON_ALL");
            allOffLabel.text = I18N.Get("INVENTORY:TAB_BUTTON_ALL");
            equipOnLabel.text = I18N.Get("INVENTORY:TAB_BUTTON_EQUIP");
            equipOffLabel.text = I18N.Get("INVENTORY:TAB_BUTTON_EQUIP");
            materialOnLabel.text = I18N.Get("INVENTORY:TAB_BUTTON_MATERIAL");
            materialOffLabel.text = I18N.Get("INVENTORY:TAB_BUTTON_MATERIAL");
            specialEquipOnLabel.text = I18N.Get("INVENTORY:TAB_BUTTON_SPECIALEQUIP");
            specialEquipOffLabel.text = I18N.Get("INVENTORY:TAB_BUTTON_SPECIALEQUIP");

            // When a prefab is assigned in the inspector, this branch is skipped and _entity stays
            // unset.
            if (entityPrefab == null)
			{
				entityPrefab = Resources.Load("InvenScrollRectItem") as GameObject;
				_entity = entityPrefab.GetComponent<InvenScrollRectItem>();
			}

            // Registers this presenter as the scroll view's source for row count, row size and row
            // items.
            scrollRect.Set_Controller(this);

            //! 현재 Stand정보를 가져온다
            var currentStandPresenter = MVP.MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND) ??
                                        MVP.MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);

            if (currentStandPresenter != null)
            {
                // Looks the stand's character id up in the character status records; if no match
                // is found, the active character is used instead.
                _showCharacter = ixtaro.ReactivePbCharacterController.GetByCharacterId(MVP.Singleton<MVP.ModelManager>.Instance.CharacterStatusRecords, currentStandPresenter.showCharacterId.Value);

                if (_showCharacter == null)
                {
                    _showCharacter = MVP.Singleton<MVP.ModelManager>.Instance.ActiveCharacter.Value;
                }
            }

            //! 탭버튼 선택시 사운드 재생
            topToggleGroup.ObserveToggleChanged()
            .Subscribe(selectedToggle =>
           {
               //! 첫 사운드 시 재생 안함
               if (!isFirstSound)
               {
                   // The first toggle change after opening only sets this flag; later changes play
                   // ef_001.
                   isFirstSound = true;
               }
               else
               {
                   SoundManager.Instance.PlaySound("ef_001");
               }

               //! 타입을 받아옴
               if (selectedToggle == allToggle)
               {
                   // Each tab toggle maps to one InvenType; a toggle not in this chain leaves
                   // invenType unchanged, and the list is still refreshed.
                   invenType = InvenType.ALL;
               }
               else if (selectedToggle == equipToggle)
               {
                   invenType = InvenType.EQUIP;
               }
               else if (selectedToggle == materialToggle)
               {
                   invenType = InvenType.MATERIAL;
               }
               else if (selectedToggle == specialEquipToggle)
               {
                   invenType = InvenType.SPECIALEQUIP;
               }

               //! 리스트 새로고침
               ListRefresh();

           }).DisposeLayoutWith(this);


            //! 장착 캐릭터 변경
            _showCharacter.ObserveBubbleItem()
                            .Subscribe(_ =>
                {
                    // Each of the four equipment observers rebuilds the list only after the first
                    // open has finished, so equipped state stays current in the grid.
                    if (isFirstRefresh)
                    {
                        ListRefresh();
                    }
                }).DisposeLayoutWith(this);

            _showCharacter.ObserveHatItem()
                            .Subscribe(_ =>
                {
                    if (isFirstRefresh)
                    {
                        ListRefresh();
                    }
                }).DisposeLayoutWith(this);

            _showCharacter.ObserveWingItem()
                            .Subscribe(_ =>
                {
                    if (isFirstRefresh)
                    {
                        ListRefresh();
                    }
                }).DisposeLayoutWith(this);

            _showCharacter.ObserveShashashaItem()
                            .Subscribe(_ =>
                {
                    if (isFirstRefresh)
                    {
                        ListRefresh();
                    }
                }).DisposeLayoutWith(this);

            //! 인벤토리 새로고침
            _invenRecords = MVP.Singleton<MVP.ModelManager>.Instance.InventoryRecords;
            // Refreshes the count label on every change to the inventory size, and rebuilds the
            // list only once opening has finished.
            _invenRecords.ObserveCountChanged()
                         .Subscribe(count =>
            {
                if (isFirstRefresh)
                {
                    //! 리스트 새로고침
                    ListRefresh();
                }

                // Capacity is read again on each change, not captured when the layout opens.
                SetInvenCount(count, MVP.Singleton<MVP.ModelManager>.Instance.UserStatusRecord.inventory_capacity.Value);

            }).DisposeLayoutWith(this);

            // Sets the label once right away so it is filled even before the first count change.
            SetInvenCount(
                    MVP.Singleton<MVP.ModelManager>.Instance.InventoryRecords.Count,
                    MVP.Singleton<MVP.ModelManager>.Instance.UserStatusRecord.inventory_capacity.Value);

            // Waits for the base class's open sequence before marking the first refresh as done.
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

            // From here on, equipment and inventory count changes trigger ListRefresh.
            isFirstRefresh = true;
        }

        /// <summary>
        /// 탭 상태값 및 첫 리프레시 작업 체크 초기화
        /// </summary>
        public new void Close()
        {
            // Resetting both flags makes the next open skip the first tab sound again and ignore
            // change events until opening completes.
            isFirstSound = false;
            isFirstRefresh = false;

            base.Close();
        }

        #endregion

        #region Get value
        /// <summary>
        /// 인벤토리 최대 개수 표시용
        /// </summary>
        /// <param name="_nowCount"></param>
        /// <param name="_maxCount"></param>
        public void SetInvenCount(int _nowCount, int _maxCount)
        {
            // Shows the current count, capped at the maximum; for example, 60 items with a
            // capacity of 50 are shown as "50 / 50".
            int invenNow = _nowCount;
            int invenMax = _maxCount;

            //! 만약 값이 비정상적일시
            if (invenNow > invenMax)
            {
                invenNow = invenMax;
            }

            slotCountLabel.text = string.Format("{0} / {1}", invenNow, invenMax);
        }
        #endregion

        #region GetSortList
        /// <summary>
        /// Type rank used in the sort key, where a higher rank sorts earlier: bubble 5, wing 4, hat
        /// 3, sha 2, material 1, and any other type 0.
        /// </summary>
        int _itemTypeSortWeight(ItemType type)
        {
            switch (type)
            {
                case ItemType.material:
                    return 1;
                case ItemType.sha:
                    return 2;
                case ItemType.hat:
                    return 3;
                case ItemType.wing:
                    return 4;
                case ItemType.bubble:
                    return 5;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 선택탭에 맞는 정렬 리스트를 반환한다.
        /// </summary>
        private ReactiveCollection<ixtaro.ReactivePbItem> GetSortList(InvenType _type)
        {
            ReactiveCollection<ixtaro.ReactivePbItem> sortList = new ReactiveCollection<ixtaro.ReactivePbItem>();
            // Takes a snapshot of the inventory values; the filters below also drop entries whose
            // item_id or item_idx is not positive.
            ReactiveCollection<ixtaro.ReactivePbItem> inventoryItems = MVP.Singleton<MVP.ModelManager>.Instance.InventoryRecords.Values.ToReactiveCollection();

            ReactiveCollection<ixtaro.ReactivePbItem> tempList = null;

            switch (_type)
            {
                // The ALL tab is built in three blocks: equipment other than sha and material
                // ordered by the composite key, then sha items by class descending, then materials
                // by class descending.
                case InvenType.ALL:
                    tempList = inventoryItems.Where(item => item.item_id > 0 && item.item_idx > 0 &&
                        ReactivePbItemController.GetMaster(item).type_enum != ItemType.sha &&
                        ReactivePbItemController.GetMaster(item).type_enum != ItemType.material)
                             .OrderByDescending(item =>
                             {
                                 var itemData = ReactivePbItemController.GetMaster(item);

                                 int classPower = item.class_id;
                                 int typePower = _itemTypeSortWeight(itemData.type_enum);

                                 int levelPower = item.item_level.Value;
                                 int statsPower = 0;

                                 if (itemData.type_enum != ItemType.material)
                                 {
                                     statsPower =
                                         ReactivePbItemController.GetAttack(item) +
                                         ReactivePbItemController.GetHp(item);
                                 }

                                 // Nests class, type and level so that each field outranks the
                                 // next, then adds attack plus hp. For example, class 2, a hat,
                                 // level 10 and 500 stats give ((3*15+3+1)*255+11)*4095+500 =
                                 // 51,212,570.
                                 int sortPower =
                                     ((((classPower + 1) * 15 + typePower + 1) * 255 + levelPower + 1) * 4095) +
                                     (statsPower);
                                 return sortPower;
                             }).ToReactiveCollection();

                    var sortShaList = inventoryItems.Where(item => item.item_id > 0 && item.item_idx > 0 &&
                        ReactivePbItemController.GetMaster(item).type_enum == ItemType.sha)
                                .OrderByDescending(item => item.class_id).ToReactiveCollection();

                    if (sortShaList != null)
                    {
                        // Appends the sha items after the sorted equipment block, keeping their
                        // class order.
                        for (int i = 0; i < sortShaList.Count; i++)
                            tempList.Add(sortShaList[i]);
                    }

                    var sortMaterialList = inventoryItems.Where(item => item.item_id > 0 && item.item_idx > 0 &&
                        ReactivePbItemController.GetMaster(item).type_enum == ItemType.material)
                                .OrderByDescending(item => item.class_id).ToReactiveCollection();

                    if (sortMaterialList != null)
                    {
                        // Appends materials last.
                        for (int i = 0; i < sortMaterialList.Count; i++)
                            tempList.Add(sortMaterialList[i]);
                    }
                    break;
                // Only bubble, wing and hat items are included, ordered by the same composite key
                // as the ALL tab.
                case InvenType.EQUIP:
                    tempList = inventoryItems.Where(item => item.item_id > 0 && item.item_idx > 0 &&
                    (ReactivePbItemController.GetMaster(item).type_enum == ItemType.bubble ||
                     ReactivePbItemController.GetMaster(item).type_enum == ItemType.wing ||
                     ReactivePbItemController.GetMaster(item).type_enum == ItemType.hat))
                         .OrderByDescending(item =>
                         {
                             var itemData = ReactivePbItemController.GetMaster(item);

                             int classPower = item.class_id;
                             int typePower = _itemTypeSortWeight(itemData.type_enum);
                             int levelPower = item.item_level.Value;
                             int statsPower = 0;

                             if (itemData.type_enum != ItemType.material)
                             {
                                 statsPower =
                                     ReactivePbItemController.GetAttack(item) +
                                     ReactivePbItemController.GetHp(item);
                             }

                             int sortPower =
                                 ((((classPower + 1) * 15 + typePower + 1) * 255 + levelPower + 1) * 4095) +
                                 (statsPower);
                             return sortPower;
                         }).ToReactiveCollection();
                    break;
                // Materials and the SPECIALEQUIP (sha) tab are each ordered by class_id alone,
                // highest first.
                case InvenType.MATERIAL:
                    tempList = inventoryItems.Where(item => item.item_id > 0 && item.item_idx > 0 &&
                        ReactivePbItemController.GetMaster(item).type_enum == ItemType.material)
                              .OrderByDescending(item => item.class_id).ToReactiveCollection();
                    break;
                case InvenType.SPECIALEQUIP:
                    tempList = inventoryItems.Where(item => item.item_id > 0 && item.item_idx > 0 &&
                        ReactivePbItemController.GetMaster(item).type_enum == ItemType.sha)
                              .OrderByDescending(item => item.class_id).ToReactiveCollection();
                    break;
                default:
                    break;
            }

            // Returns null for an InvenType that has no case.
            return tempList;
        }
        #endregion

        #region List refresh

        /// <summary>
        /// 리스트를 초기화 한다. 인벤 탭이 변경될때 호출
        /// </summary>
        public void ListRefresh()
        {
            //! 기본 리스트 초기화
            if (InventoryManager.Instance.InvenList != null)
            {
                // Clears the old shared list before it is replaced by a new one.
                InventoryManager.Instance.InvenList.Clear();
            }

            //! 최대 슬롯에 5개 더한 갯수로 리스트를 초기화 한다.
            int maxInven = MVP.Singleton<MVP.ModelManager>.Instance.UserStatusRecord.inventory_capacity.Value + 5;
            // Every empty slot refers to this single ReactivePbItem instance.
            ixtaro.ReactivePbItem emptySlotItem = new ixtaro.ReactivePbItem();
            // Slot count is capacity plus 5; for example, a capacity of 50 gives 55 slots, or 11
            // rows of five.
            var emptySlots = Enumerable.Repeat(emptySlotItem, maxInven);
            InventoryManager.Instance.InvenList = new ReactiveCollection<ixtaro.ReactivePbItem>(emptySlots);

            //! 탭에 맞는 리스트를 가져온다.
            ReactiveCollection<ixtaro.ReactivePbItem> gotList = GetSortList(invenType);

            //! 실제 리스트 갯수 만큼 돌림 (실제 리스트의 갯수가 슬롯수가 넘지 않기 때문에 에러 발생하지 않음)
            for (int i = 0; i < gotList.Count; i++)
            {
                //! 지금 돌리는 카운트가 어트배이블 슬롯수 보다 적은지 체크후 수정
                if (i < InventoryManager.Instance.InvenList.Count)
                {
                    // Replaces slot i in place, so the list length stays at capacity plus 5.
                    // Sorted items beyond that length are not placed.
                    InventoryManager.Instance.InvenList.RemoveAt(i);
                    InventoryManager.Instance.InvenList.Insert(i, gotList[i]);
                }
            }

            //! 인벤 아이템 정보 새로고침
            InventoryManager.Instance.ListRefresh();

            // The data is reloaded and the scroll position reset after every refresh, including a
            // plain tab switch.
            scrollRect.ReloadData();
            scrollRect.ResetScrollPosition();
        }

        #endregion

        #region ICustom_Scrollrect
        /// <summary>
        /// Row count is the slot count divided by five using integer division; 55 slots give 11
        /// rows, and 57 slots also give 11, so any remainder slots are not shown.
        /// </summary>
        public int Custom_Scrollrect_GetItemCount(Custom_Scrollrect scroller)
        {
            //! 아이템 하나당 5개의 딕셔너리를 가지므로 몇개가 들었는지 계산
            int scrollItemCount = InventoryManager.Instance.InvenList.Count / 5;
            return scrollItemCount;
        }

        //! 아이템 세로 크기 반환
        public float customScrollRect_itemHeight = 625.0f / 5.0f;    // 픽셀

        /// <summary>
        /// Every row has the same height, 625 / 5 = 125 pixels.
        /// </summary>
        public float Custom_Scrollrect_GetItemSize(Custom_Scrollrect scroller, int dataIndex)
        {
            return customScrollRect_itemHeight;
        }

        /// <summary>
        /// Adds a row through the scroller and binds it to row dataIndex, which covers slots
        /// dataIndex*5 to dataIndex*5+4. Returns null when _entity was never set.
        /// </summary>
        public Custom_Scrollrect_Item GetItem(Custom_Scrollrect scroller, int dataIndex, int cellIndex)
        {
            if (_entity == null)
            {
                return null;
            }

            var item = scroller.Add_Item(_entity) as InvenScrollRectItem;
            item.Init(dataIndex);

            return item;
        }
        #endregion
    }
}
