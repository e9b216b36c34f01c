/*
 * Drives an eight-slot item shop popup that opens before an adventure starts. On layout open it
 * sets the slot icons, binds each slot's count text to user status or gacha state, and wires
 * clicks that move a selection focus. The selected index is a reactive property, and each change
 * refreshes the item name, description and price. Slots 3 and 7 are gacha slots: buying there
 * calls the gacha shop request and plays a rolling animation, while any other slot buys a fixed
 * shop entry found by its order. The buttons are detached while a purchase is pending and
 * reattached on success or failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MVP;
using ixtaro;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UniRx;

namespace Galnetix
{
    public class AdventureStartPopupItemPresenter : AnimatorPresenterBase
    {
        /// <summary>
        /// Slot indices of the two gacha slots; every other slot sells a fixed item from
        /// SlotSellingItemId.
        /// </summary>
        public const int ACTIVE_GACHA_INDEX = 3;
        public const int BUFF_GACHA_INDEX = 7;

        /// <summary>
        /// Distinct reward ids of all in-game gachas, filled on open and passed to the roller views
        /// as the pool they show while rolling.
        /// </summary>
        public int[] gachaItemCandidates;

        #region Item

        [TransformPath("Item/1/Number",
            "Item/2/Number",
            "Item/3/Number",
            "Item/4/Number",
            "Item/5/Number",
            "Item/6/Number",
            "Item/7/Number",
            "Item/8/Number")]
        public Text[] itemCountTexts;

        [TransformPath("Item/1/Icon",
            "Item/2/Icon",
            "Item/3/Icon",
            "Item/4/Icon",
            "Item/5/Icon",
            "Item/6/Icon",
            "Item/7/Icon",
            "Item/8/Icon")]
        public Image[] itemImages;

        [TransformPath("Item/1",
            "Item/2",
            "Item/3",
            "Item/4",
            "Item/5",
            "Item/6",
            "Item/7",
            "Item/8")]
        public Button[] itemButtons;

        [TransformPath("Item/Focus")]
        public GameObject selectingFocus;

        [TransformPath("Item/ItemPurchaseButton")]
        public Button purchaseButton;

        [TransformPath("Item/ItemPurchaseButton/Nomal/MText_Title")]
        [I18NFixture("PURCHASE")]
        public TextMeshProUGUI purchaseButtonLabel;

        [I18NFixture("ITEM")]
        [TransformPath("TitleName_Item")]
        public TextMeshProUGUI titleLabel;

        [TransformPath("Item/Explain/Name")]
        public Text itemNameText;

        [TransformPath("Item/Explain/Explain")]
        public Text itemDescText;

        [TransformPath("Item/Explain/Price")]
        public Text itemPriceText;

        [TransformPath("Item/4")]
        public UIMiniGacha activeGachaRollerView;

        [TransformPath("Item/8")]
        public UIMiniGacha buffGachaRollerView;

        /// <summary>
        /// Holds every subscription made on open, including buttonDisposables, so disposing it also
        /// tears down the click handlers.
        /// </summary>
        public CompositeDisposable disposables;

        /// <summary>
        /// Holds only the click subscriptions, kept separate so they can be dropped and rebuilt
        /// around a purchase request.
        /// </summary>
        public CompositeDisposable buttonDisposables;

        /// <summary>
        /// Maps slot index to the item id sold there. For gacha slots 3 and 7 the id is the gacha's
        /// own shop item: it is used for the price lookup, and as the fallback when nothing has
        /// been rolled.
        /// </summary>
        public readonly Dictionary<int, int> SlotSellingItemId = new Dictionary<int, int>()
        {
            { 0, 3001 },
            { 1, 3002 },
            { 2, 3003 },
            { 3, 2003 },
            { 4, 2101 },
            { 5, 2102 },
            { 6, 2103 },
            { 7, 2108 },
        };

        /// <summary>
        /// Index of the selected slot, where -1 means none.
        /// </summary>
        public ReactiveProperty<int> selectingItemIndex = new ReactiveProperty<int>(-1);

        #endregion

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

            // Gacha slot icons are skipped because their sprite is the rolled item, which is set
            // on the roller views below.
            for (var i = 0; i < 8; i++)
            {
                if (i != ACTIVE_GACHA_INDEX && i != BUFF_GACHA_INDEX)
                {
                    itemImages[i].sprite = _getItemImage(SlotSellingItemId[i]);
                }
            }

            gachaItemCandidates = ModelManager.Instance.InGameGachas
                .Select(gacha => gacha.reward_id)
                .Distinct()
                .ToArray();

            disposables = new CompositeDisposable();

            disposables.Add(ModelManager.Instance.UserStatusRecord.item_needle
                .SubscribeToText(itemCountTexts[0]));

            disposables.Add(ModelManager.Instance.UserStatusRecord.item_shield
                .SubscribeToText(itemCountTexts[1]));

            disposables.Add(ModelManager.Instance.UserStatusRecord.item_healingpotion
                .SubscribeToText(itemCountTexts[2]));

            // A gacha slot holds at most one rolled item, so its count shows 1 when an id is
            // present and 0 otherwise.
            disposables.Add(ModelManager.Instance.ActiveGachaItemID
                .Select(id => id > 0 ? 1 : 0)
                .SubscribeToText(itemCountTexts[ACTIVE_GACHA_INDEX]));

            disposables.Add(ModelManager.Instance.UserStatusRecord.ginseng_buff
                .SubscribeToText(itemCountTexts[4]));

            disposables.Add(ModelManager.Instance.UserStatusRecord.revival_buff
                .SubscribeToText(itemCountTexts[5]));

            disposables.Add(ModelManager.Instance.UserStatusRecord.powerpotion_buff
                .SubscribeToText(itemCountTexts[6]));

            disposables.Add(ModelManager.Instance.BuffGachaItemID
                .Select(id => id > 0 ? 1 : 0)
                .SubscribeToText(itemCountTexts[BUFF_GACHA_INDEX]));

            var activeGachaItemId = ModelManager.Instance.ActiveGachaItemID.Value;
            if (activeGachaItemId > 0)
            {
                activeGachaRollerView.SetSprite(_getItemImage(activeGachaItemId));
            }

            var buffGachaItemId = ModelManager.Instance.BuffGachaItemID.Value;
            if (buffGachaItemId > 0)
            {
                buffGachaRollerView.SetSprite(_getItemImage(buffGachaItemId));
            }

            // Subscribing to a ReactiveProperty emits its current value at once, so the handler
            // runs here before the assignment to 0 below.
            disposables.Add(selectingItemIndex.Subscribe(_onSelectingItemIndexChanged));

            selectingFocus.transform.position = itemButtons[0].transform.position;
            selectingFocus.SetActive(true);

            // Selects the first slot, which moves the focus and fills the description for item
            // 3001.
            selectingItemIndex.Value = 0;

            _subscribeButtons();

            disposables.DisposeLayoutWith(this);
        }

        private void _subscribeButtons()
        {
            // Nested inside disposables so that closing the layout also disposes the click
            // handlers.
            disposables.Add(buttonDisposables = new CompositeDisposable());

            for (var index = 0; index < 8; index++)
            {
                // Copied on each iteration because a for loop variable is shared by all closures;
                // without the copy, every button would select index 8.
                var index1 = index;
                buttonDisposables.Add(itemButtons[index1].OnClickAsObservable()
                    .Do(_ => { SoundManager.Instance.PlaySound("ef_001"); })
                    .Subscribe(_ => { selectingItemIndex.Value = index1; }));
            }

            buttonDisposables.Add(purchaseButton.OnClickAsObservable()
                .Subscribe(_ => _onClickPurchase()));
        }

        private void _unsubscribeButtons()
        {
            disposables.Remove(buttonDisposables);
            buttonDisposables.Dispose();
        }

        private void _onSelectingItemIndexChanged(int index)
        {
            // Any non-negative index moves the focus onto that slot's button; -1 hides it.
            if (index >= 0)
            {
                selectingFocus.transform.position = itemButtons[index].transform.position;
                selectingFocus.SetActive(true);
            }
            else
            {
                selectingFocus.SetActive(false);
            }

            var itemId = 0;
            if (index <= -1)
            {
                itemId = 0;
            }
            else if (index == ACTIVE_GACHA_INDEX)
            {
                // A gacha slot describes the item currently rolled there; with no roll yet, it
                // falls back to the slot's own sale item.
                itemId = ModelManager.Instance.ActiveGachaItemID.Value;

                if (itemId <= 0)
                {
                    itemId = SlotSellingItemId[index];
                }
            }
            else if (index == BUFF_GACHA_INDEX)
            {
                itemId = ModelManager.Instance.BuffGachaItemID.Value;

                if (itemId <= 0)
                {
                    itemId = SlotSellingItemId[index];
                }
            }
            else if (index < BUFF_GACHA_INDEX)
            {
                itemId = SlotSellingItemId[index];
            }

            // An itemId of 0 clears all three texts.
            _updateItemDescription(itemId, index);
        }

        private void _updateItemDescription(int itemId, int index)
        {
            var name = string.Empty;
            var desc = string.Empty;
            var price = string.Empty;

            if (itemId > 0)
            {
                name = ModelManager.Instance.ItemDescsMaster[itemId].item_name;
                desc = ModelManager.Instance.ItemDescsMaster[itemId].item_desc;

                // Name and description come from the rolled item, but the price is looked up for
                // the slot's sale item. For example, a rolled item in slot 7 still shows the price
                // of shop item 2108.
                if (index == ACTIVE_GACHA_INDEX || index == BUFF_GACHA_INDEX)
                {
                    itemId = SlotSellingItemId[index];
                }

                // Only adventure shop entries count; if none matches, the price text stays empty.
                var priceKvp = ModelManager.Instance.ShopsMaster
                    .Where(pair => pair.Value.shop_type_enum == ShopMaster.ShopType.adventure &&
                                   pair.Value.reward_id == itemId);
                if (priceKvp.Any())
                {
                    var shop = priceKvp.First().Value;
                    price = shop.price.ToString();
                }
            }

            itemNameText.text = name;
            itemDescText.text = desc;
            itemPriceText.text = price;
        }

        private void _onClickPurchase()
        {
            // The buttons stay detached until the request finishes, so the selection cannot change
            // and no second purchase can start in the meantime.
            _unsubscribeButtons();

            var item_index = selectingItemIndex.Value;
            if (item_index == ACTIVE_GACHA_INDEX || item_index == BUFF_GACHA_INDEX)
            {
                // Wraps the callback-style request in an observable. First takes the first ack and
                // completes, and then the matching roller plays toward the received item.
                Observable.Create<SCGachaShopBuy>(ob => NetworkManager.Instance.GachaShopBuy(new CSGachaShopBuy
                    {
                        mode = ShopMaster.ShopType.adventure.ToString(),
                        active = item_index == ACTIVE_GACHA_INDEX,
                    }, ack => ob.OnNext(ack),
                    ex => ob.OnError(ex), true))
                    .First()
                    .SelectMany(ack =>
                    {
                        if (selectingItemIndex.Value == ACTIVE_GACHA_INDEX)
                        {
                            return activeGachaRollerView.PlayGachaRoll(_getItemImage(ack.gacha_itemid),
                                gachaItemCandidates);
                        }

                        if (selectingItemIndex.Value == BUFF_GACHA_INDEX)
                        {
                            return buffGachaRollerView.PlayGachaRoll(_getItemImage(ack.gacha_itemid),
                                gachaItemCandidates);
                        }

                        // Reached only when the selection is neither gacha slot; it emits a single
                        // null so the Do step skips the description update.
                        SoundManager.Instance.PlaySound("ef_003");
                        return Observable.ToObservable(new[] { (Sprite)null });
                    })
                    .Do(sprite =>
                    {
                        // Here is the smart one, I saved item_id to sprite name!!
                        if (sprite != null && int.TryParse(sprite.name, out var iid))
                        {
                            // Passing the slot index keeps the price tied to the slot's sale item,
                            // while the name and description show the rolled item.
                            _updateItemDescription(iid, item_index);
                        }
                    })
                    .Subscribe(_ => {}, ex =>
                    {
                        Debug.LogError(ex.Message.ToString());
                        Debug.LogException(ex);
                        // On failure, the error message is used as an I18N key for a notification,
                        // and the buttons are reattached.
                        SoundManager.Instance.PlaySound("ef_032");
                        MonoSingleton<UIManager>.Instance
                            .ObserveNotificationAccepted(I18N.Get(ex.Message.ToString()))
                            .Subscribe();
                        _subscribeButtons();
                    }, () =>
                    {
                        // Done
                        Debug.Log("Purchased done");
                        // The buttons come back only after the roll animation stream completes.
                        _subscribeButtons();
                    });
            }
            else
            {
                // Shop entries are ordered from 1, so slot index 2 buys the adventure entry with
                // order 3. The first matching entry is used.
                var order = selectingItemIndex.Value + 1;
                var result = ModelManager.Instance.ShopsMaster.Where(entity =>
                    entity.Value.shop_type_enum == ShopMaster.ShopType.adventure &&
                    entity.Value.order == order);

                var shop = result.First();

                NetworkManager.Instance.ShopBuy(new CSShopBuy()
                {
                    id = shop.Value.id
                }, ack =>
                {
                    // This callback runs when the request succeeds; it plays the purchase sound
                    // and reattaches the buttons.
                    SoundManager.Instance.PlaySound("ef_003");
                    Debug.Log("Purchased done");
                    _subscribeButtons();
                }, ex =>
                {
                    Debug.LogError(ex.Message.ToString());
                    Debug.LogException(ex);
                    SoundManager.Instance.PlaySound("ef_032");
                    MonoSingleton<UIManager>.Instance
                        .ObserveNotificationAccepted(I18N.Get(ex.Message.ToString()))
                        .Subscribe();
                    _subscribeButtons();
                }, true);
            }
        }

        private Sprite _getItemImage(int itemId)
        {
            // Used both for the fixed slot icons and for the rolled gacha items.
            return MItemSpriteManager.Instance.GetSpriteByItemId(itemId);
        }

        /// <summary>
        /// Yields the item id for the selected slot, or nothing when no slot is selected or the id
        /// is 0. Gacha slots read ladder_active_gacha_id or ladder_buff_gacha_id from the user
        /// status record.
        /// </summary>
        public IEnumerable<int> GetSelectedItemsItemID()
        {
            var shopSlotIndex = selectingItemIndex.Value;
            if (shopSlotIndex < 0)
                yield break;

            var itemId = 0;

            switch (shopSlotIndex)
            {
                case ACTIVE_GACHA_INDEX:
                    itemId = ModelManager.Instance.UserStatusRecord.ladder_active_gacha_id.Value;
                    break;
                case BUFF_GACHA_INDEX:
                    itemId = ModelManager.Instance.UserStatusRecord.ladder_buff_gacha_id.Value;
                    break;
                default:
                    // Guards against indices outside the eight slots, which leave the id at 0 and
                    // yield nothing.
                    if (SlotSellingItemId.ContainsKey(shopSlotIndex))
                        itemId = SlotSellingItemId[shopSlotIndex];
                    break;
            }

            if (itemId == 0) yield break;

            yield return itemId;
        }
    }
}
