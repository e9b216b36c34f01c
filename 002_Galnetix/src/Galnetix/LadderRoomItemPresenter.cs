/*
 * Runs the ladder-room item shop: eight slots whose icons, owned counts, price and description
 * come from ModelManager data and item sprites, plus two gacha slots (indices 3 and 7) that play a
 * roll animation after purchase. OnLayoutBeforeOpen must run first, because it binds every
 * reactive subscription, click handler and gacha candidate list, all disposed with the layout. A
 * slot click writes selectingItemIndex, which moves the focus frame and refreshes the price and
 * description. The purchase button reads that same index to choose between a gacha buy and a
 * regular shop buy by slot order. m_IsGachaRolling blocks slot changes while a roll plays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using MVP;
using ixtaro;


namespace Galnetix
{
	public class LadderRoomItemPresenter : AnimatorPresenterBase
	{
        /// <summary>
        /// These indices must match the Item/4 and Item/8 roller views and the slot
        /// checks used in opening and purchase.
        /// </summary>
        public const int ACTIVE_GACHA_INDEX = 3;
        public const int BUFF_GACHA_INDEX = 7;

        /// <summary>
        /// Distinct reward ids of all in-game gachas, filled on open and passed to both roller
        /// views as the symbols shown while rolling.
        /// </summary>
        public int[] gachaItemCandidates; 

        [TransformPath("Item/1/Number", "Item/2/Number", "Item/3/Number", "Item/4/Number", "Item/5/Number", "Item/6/Number", "Item/7/Number", "Item/8/Number")]
        public Text[] itemCountTexts;

        [TransformPath("Item/1/Icon", "Item/2/Icon", "Item/3/Icon", "Item/4/Icon", "Item/5/Icon", "Item/6/Icon", "Item/7/Icon", "Item/8/Icon")]
        public Image[] itemImages;

        [TransformPath("Item/1", "Item/2", "Item/3", "Item/4", "Item/5", "Item/6", "Item/7", "Item/8")]
        public Button[] itemButtons;

        [TransformPath("Item/Focus")]
        public GameObject selectingFocus;

        [TransformPath("Item/ItemPurchaseButton")]
        public Button purchaseButton;

        [TransformPath("Item/Explain/Name")]
        public Text itemNameText;

        [TransformPath("Item/Explain/Explain")]
        public Text itemDescText;

        [TransformPath("Item/Explain/Price")]
        public Text itemPriceText;

        [TransformPath("Item/ItemPurchaseButton/Nomal/MText_Title 2")]
        public TMPro.TextMeshProUGUI itemPriceButtonText;

        [TransformPath("MText_Title 1")]
        public TMPro.TextMeshProUGUI Title;


        [TransformPath("CloseButton")]
        public Button closeButton;

        [TransformPath("Item/4")]
        public UIMiniGacha activeGachaRollerView;

        [TransformPath("Item/8")]
        public UIMiniGacha buffGachaRollerView;

        bool m_IsGachaRolling = false;  // 기대와 강화의 구슬 굴림 여부를/ 다른 구슬 누르지 못하도록 관리합니다.

        /// <summary>
        /// Slot index to item id, used only for the slot icons and for the price and description
        /// lookup; the regular purchase path finds its shop entry by slot order instead.
        /// </summary>
        public readonly Dictionary<int, int> SlotSellingItemId = new Dictionary<int, int>()
        {
            { 0 ,3001},
            { 1 ,3002} ,
            { 2 ,3006} ,
            { 3 ,2003} ,
            { 4 ,2101} ,
            { 5 ,2105} ,
            { 6 ,2106} ,
            { 7 ,2108} ,
        };


        public override IEnumerator OnLayoutBeforeOpen ( bool asInstant )
        {
            // Cleared on each open so a roll cut short by a previous close cannot leave the slots
            // locked.
            m_IsGachaRolling = false;
                        
            // 슬롯 아이템 이미지들
            for (int iItemIndex = 0; iItemIndex < itemButtons.Length; iItemIndex++)
            {
                // The gacha slots have no fixed item; their icon is set on the roller view further
                // down, and only when one is owned.
                if (iItemIndex == ACTIVE_GACHA_INDEX || iItemIndex == BUFF_GACHA_INDEX)
                    continue;
                itemImages[iItemIndex].sprite = _getItemImage(this.SlotSellingItemId[iItemIndex]);
            }

            this.gachaItemCandidates = ModelManager.Instance.InGameGachas.Select(gacha => gacha.reward_id).Distinct().ToArray();
            

            ModelManager.Instance.UserStatusRecord.item_needle.SubscribeToText (itemCountTexts[0]).DisposeLayoutWith (this);
            ModelManager.Instance.UserStatusRecord.item_shield.SubscribeToText (itemCountTexts[1]).DisposeLayoutWith (this);
            ModelManager.Instance.UserStatusRecord.item_spring.SubscribeToText(itemCountTexts[2]).DisposeLayoutWith(this);

            // A gacha slot shows 1 or 0, not a count. With count 2 and id 2005 it shows 1; with
            // count 0 it shows 0 whatever the id. The count is read only when the id emits, so a
            // change to the count alone does not redraw the text.
            ModelManager.Instance.UserStatusRecord.ladder_active_gacha_id.Select(id => ModelManager.Instance.UserStatusRecord.ladder_active_gacha_count.Value != 0 ? ( id > 0 ? 1 : 0 ) : 0).SubscribeToText(itemCountTexts[ACTIVE_GACHA_INDEX]).DisposeLayoutWith(this);
            ModelManager.Instance.UserStatusRecord.ginseng_buff.SubscribeToText (itemCountTexts[4]).DisposeLayoutWith (this);
            ModelManager.Instance.UserStatusRecord.ladderbonus_buff.SubscribeToText (itemCountTexts[5]).DisposeLayoutWith (this);
            ModelManager.Instance.UserStatusRecord.winnersteak_buff.SubscribeToText (itemCountTexts[6]).DisposeLayoutWith (this);
            ModelManager.Instance.UserStatusRecord.ladder_buff_gacha_id.Select(id => ModelManager.Instance.UserStatusRecord.ladder_buff_gacha_count.Value != 0 ? (id > 0 ? 1 : 0) : 0).SubscribeToText (itemCountTexts[BUFF_GACHA_INDEX]).DisposeLayoutWith (this);

            // Same owned test as the text binding: a zero count means no item, so the roller keeps
            // its default sprite.
            var activeGachaItemId = ModelManager.Instance.UserStatusRecord.ladder_active_gacha_count.Value != 0 ? ModelManager.Instance.UserStatusRecord.ladder_active_gacha_id.Value : 0;
            if (activeGachaItemId > 0)
            {
                activeGachaRollerView.SetSprite(_getItemImage(activeGachaItemId));
            }
           
            var buffGachaItemId = ModelManager.Instance.UserStatusRecord.ladder_buff_gacha_count.Value != 0 ? ModelManager.Instance.UserStatusRecord.ladder_buff_gacha_id.Value : 0;
            if (buffGachaItemId > 0)
            {
                buffGachaRollerView.SetSprite(_getItemImage(buffGachaItemId));
            }

            // ReactiveProperty emits its current value on subscribe, so slot 0 is focused at once
            // and its price and description are shown as the popup opens.
            selectingItemIndex.Subscribe(_onSelectingItemIndexChanged).DisposeLayoutWith(this);

            SubscribeItemSelect();
            // Purchase runs as a coroutine from the button click and reads the selection at the
            // moment of the click.
            UIPresenterExtension.AddOnClickCoroutine (this, purchaseButton, _onClickPurchase);

            if ( null != closeButton )
            { UIPresenterExtension.AddCloseButton(this, closeButton); }

            //  단어
            Title.text = I18N.Get("ITEM");
            itemPriceButtonText.text = I18N.Get("BUY");

            yield return MainThreadDispatcher.StartCoroutine ( base.OnLayoutBeforeOpen(asInstant) );
        }



        /// <summary>
        /// Wires all eight slot buttons. The click sound plays even while a roll is running,
        /// because the Do step comes before the rolling check.
        /// </summary>
        private void SubscribeItemSelect()
        {
            for (var _itemIndex = 0; _itemIndex < 8; _itemIndex++)
            {
                // Copies the loop counter so each closure keeps its own slot index instead of the
                // last value of the loop.
                var itemIndex = _itemIndex;
                itemButtons[_itemIndex].OnClickAsObservable()
                    .Do(_ => SoundManager.Instance.PlaySound("ef_001"))
                    .Subscribe(_ =>
                    {
                        if (m_IsGachaRolling)
                        {
                            return;
                        }
                        selectingItemIndex.Value = itemIndex;
                    })
                    .DisposeLayoutWith(this);
            }
        }

        /// <summary>
        /// Moves the focus frame onto the chosen button, or hides it for a negative index, then
        /// refreshes the text. A negative index passes item id 0 to both refresh methods.
        /// </summary>
        private void _onSelectingItemIndexChanged(int index)
        {
            if (index >= 0)
            {
                selectingFocus.transform.position = itemButtons[index].transform.position;
                selectingFocus.SetActive(true);
            }
            else
            {
                selectingFocus.SetActive(false);
            }
            int itemid=0;
            
            if (0 <= index)
            {
                itemid = SlotSellingItemId[index];
            }

            Reflash_ItmePrice(itemid);
            Reflash_ItmeDescription(itemid);
        }

        /// <summary>
        /// Takes the price of the first ladder-type shop entry whose reward matches the item. With
        /// no match the previous price text stays on screen.
        /// </summary>
        void Reflash_ItmePrice ( int itemid )
        {
            if (itemid < 0)
            { return; }

            var query = ModelManager.Instance.ShopsMaster.Where(pair => pair.Value.shop_type_enum == ShopMaster.ShopType.ladder && pair.Value.reward_id == itemid);
            if (query.Any())
                itemPriceText.text = query.First().Value.price.ToString();
        }

        /// <summary>
        /// Indexes ItemDescsMaster directly, so the id has to exist as a key there.
        /// </summary>
        void Reflash_ItmeDescription(int itemid)
        {
            if (itemid < 0)
            { return; }

            itemNameText.text = ModelManager.Instance.ItemDescsMaster[itemid].item_name;
            itemDescText.text = ModelManager.Instance.ItemDescsMaster[itemid].item_desc;
        }

        /// <summary>
        /// Splits on the selected slot: gacha slots call GachaShopBuy and animate the result, and
        /// every other slot calls ShopBuy on the shop entry found by order. Both paths play ef_032,
        /// log the exception and show the localized error message on failure.
        /// </summary>
        IEnumerator _onClickPurchase()
        {
            SoundManager.Instance.PlaySound("ef_001");
            var item_index = selectingItemIndex.Value;
            if (item_index == ACTIVE_GACHA_INDEX || item_index == BUFF_GACHA_INDEX)
            {
                yield return Observable.Create<SCGachaShopBuy>(ob => MonoSingleton<NetworkManager>.Instance.GachaShopBuy(new CSGachaShopBuy() { mode = ShopMaster.ShopType.ladder.ToString(), active = item_index == ACTIVE_GACHA_INDEX}, ob.OnNext, ob.OnError))  // actve == true -> 기대, false -> 강화
               .First()
               .SelectMany(ack =>
                {
                    // Chooses the roller by reading the selection again when the server reply
                    // arrives. Setting the rolling flag here blocks slot clicks until the roll
                    // observable completes, when the completion handler clears it.
                    if (selectingItemIndex.Value == ACTIVE_GACHA_INDEX)
                    {
                        m_IsGachaRolling = true;
                        return activeGachaRollerView.PlayGachaRoll(_getItemImage(ack.gacha_itemid), gachaItemCandidates);
                    }

                    if (selectingItemIndex.Value == BUFF_GACHA_INDEX)
                    {
                        m_IsGachaRolling = true;
                        return buffGachaRollerView.PlayGachaRoll(_getItemImage(ack.gacha_itemid), gachaItemCandidates);
                    }

                    SoundManager.Instance.PlaySound("ef_003");
                    
                    // Emits a single null sprite so the chain still completes; the later
                    // description step skips null sprites.
                    return new Sprite[1].ToObservable();
                })
               .Do((Sprite sprite) => { if (null != sprite) { int itemid; if (int.TryParse(sprite.name, out itemid)) { Reflash_ItmeDescription(itemid); } } })
               .StartAsCoroutine(_ => m_IsGachaRolling = false,
                    ex =>
                    {
                        // Clears nothing: m_IsGachaRolling stays as set, and it is reset on the
                        // next open.
                        Debug.LogError(ex.Message.ToString());
                        Debug.LogException(ex);
                        SoundManager.Instance.PlaySound("ef_032");
                        MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message)).Subscribe();
                    });
            }
            else
            {
                // Shop orders are 1-based while slots are 0-based, so slot 2 buys the ladder entry
                // with order 3. First() throws when no entry has that order.
                var order = selectingItemIndex.Value + 1;
                var query = ModelManager.Instance.ShopsMaster.Where(entity => entity.Value.shop_type_enum == ShopMaster.ShopType.ladder && entity.Value.order == order);
                var shop = query.First();
                // observable이 끝난후 코루틴 실행된다.
                yield return Observable.Create<SCShopBuy>(ob => MonoSingleton<NetworkManager>.Instance.ShopBuy(new CSShopBuy() { id = shop.Value.id }, ob.OnNext, ob.OnError))
                    .First()
                    .StartAsCoroutine(ack =>
                    {
                        SoundManager.Instance.PlaySound("ef_003");
                    }, ex =>
                    {
                        Debug.LogError(ex.Message.ToString());
                        Debug.LogException(ex);
                        SoundManager.Instance.PlaySound("ef_032");
                        MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())).Subscribe();
                    });
            }
        }

        /// <summary>
        /// Shared lookup for slot icons, roller sprites and roll results. The roll step later
        /// parses sprite names as item ids to refresh the description.
        /// </summary>
        Sprite _getItemImage ( int itemId )
        {
            return MItemSpriteManager.Instance.GetSpriteByItemId(itemId);
        }

        void _onClickClose()
        {
            MonoSingleton<UIManager>.Instance.RemoveAsync(this).Subscribe();
        }

        /// <summary>
        /// Selected slot index, starting at 0; negative values hide the focus frame.
        /// </summary>
        public ReactiveProperty<int> selectingItemIndex = new ReactiveProperty<int>(0);
    }
}
