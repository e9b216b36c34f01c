using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using MVP;
using UniLinq;
using ixtaro;

namespace Galnetix
{
    /// <summary>
    /// 각 상점 아이템들의 집합을 다루는 프리젠터이다.
    /// </summary>
    public class PoolingShopPresenter : AnimatorPresenterBase<ShopPresenter>
    {
        [TransformPath("ScrollView")]
        public ScrollRect scrollRect;

        [TransformPath("ScrollView/Content")]
        public RectTransform content;

        public Sprite[] cloverSprite;

        public Sprite[] lucciSprite;

        public Sprite[] itemSprite;

        public ShopMaster.ShopType ShopType;

        /// <summary>
        /// 다섯개의 상점 물품정보들을 제어하기 위한 배열.
        /// </summary>
        [TransformPath("ScrollView/Content/GoodsBox1",
                "ScrollView/Content/GoodsBox2",
                "ScrollView/Content/GoodsBox3",
                "ScrollView/Content/GoodsBox4",
                "ScrollView/Content/GoodsBox5")]
        public ShopEntityPresenter[] shopEntityPresenter;

        /// <summary>
        /// 이 프리젠터의 생명주기 동안 사용되는 CompositeDisposable.
        /// </summary>
        private CompositeDisposable _disposables;

        /// <summary>
        /// 이 프리젠터의 버튼과 바인딩된 핸들러들만 Dispose할 때 사용하는 CompositeDisposable.
        /// </summary>
        private CompositeDisposable _buttonDisposables;

        /// <summary>
        /// 상점에 배치된 아이템을 병렬로 저장할 Dictionary 오브젝트
        /// </summary>
        private Dictionary<int, ShopMaster> items;

        /// <summary>
        /// 상점 아이템이 총 몇개가 있는지에 대한 변수
        /// </summary>
        private int itemLength;

        /// <summary>
        /// 이 프리젠터가 레이아웃 상에서 열리는 시점.
        /// </summary>
        /// <param name="asInstant">애니메이션 없이 즉시 열리도록 할 것인지에 대한 여부.</param>
        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            var shopView = Parent.m_currentType;
            Sprite[] slotSprites;
            switch (shopView)
            {
                case ShopPresenter.ShopViewType.CLOVER_SHOP:
                    ShopType = ShopMaster.ShopType.clover;
                    slotSprites = cloverSprite;
                    itemLength = 5;
                    break;
                case ShopPresenter.ShopViewType.ITEM_SHOP:
                    ShopType = ShopMaster.ShopType.treasure_gacha;
                    slotSprites = itemSprite;
                    itemLength = 4;
                    break;
                case ShopPresenter.ShopViewType.LUCCI_SHOP:
                    ShopType = ShopMaster.ShopType.lucci;
                    slotSprites = lucciSprite;
                    itemLength = 5;
                    break;
                default:
                    ShopType = ShopMaster.ShopType.clover;
                    slotSprites = cloverSprite;
                    itemLength = 5;
                    break;
            }
            // Keys are each entry's order field, so the slots below expect orders 1..itemLength
            // with no gaps; a missing order throws KeyNotFoundException, and two entries sharing
            // an order make ToDictionary throw.
            items = MVP.Singleton<ModelManager>.Instance.ShopsMaster
                .AsSafeEnumerable()
                .Where(stuff => stuff.Value.shop_type_enum == ShopType)
                .ToDictionary(stuff => stuff.Value.order, stuff => stuff.Value);

            if (this.Parent == null)
                throw new InvalidOperationException("this.Parent");

            // The fifth box only shows for five-slot shops: content is 1600 wide and scrolls,
            // while four slots fit in 1280 with scrolling off.
            if (itemLength > 4)
            {
                shopEntityPresenter[4].gameObject.SetActive(true);
                content.sizeDelta = new Vector2(1600, content.sizeDelta.y);
                scrollRect.enabled = true;
            }
            else
            {
                scrollRect.enabled = false;
                shopEntityPresenter[4].gameObject.SetActive(false);
                content.sizeDelta = new Vector2(1280, content.sizeDelta.y);
            }

            // Slot i reads sprite i and the entry with order i + 1, e.g. slot 0 shows order 1. The
            // sprite array needs at least itemLength entries, and shopEntityPresenter at least
            // five, since index 4 is always touched above.
            for(int i = 0; i < itemLength; i++)
            {
                shopEntityPresenter[i].OnEntityChanged(shopView, slotSprites[i], items[i + 1]);
            }

            for (int i = 0; i < itemLength; i++)
            {
                // Starts with x scale at 0 so each box springs open sideways to full size over 0.5
                // seconds.
                shopEntityPresenter[i].transform.localScale = new Vector3(0, 1, 1);
                var config = new GoTweenConfig()
                .scale(Vector3.one);
                config.easeType = GoEaseType.ElasticInOut;
                Go.to(shopEntityPresenter[i].transform, 0.5f, config);
            }

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }

        /// <summary>
        /// 이 프리젠터가 레이아웃 상에서 닫히기 직전의 시점.
        /// </summary>
        /// <remarks>기본적으로 이 시점에 아무 처리를 하지 않아도 Behaviour.enabled는 자식의 수준에서 처리하고 있지만,
        /// 이 메소드의 영향으로 버튼을 누를 수 없게 되는 등의 문제는 발생하지 않는다.</remarks>
        /// <param name="asInstant">애니메이션 없이 즉시 닫히도록 할 것인지에 대한 여부.</param>
        /// <param name="asDestroyImmediate">TRUE일 경우 Destroy를 통해 메모리에서 해제되지만 false일 경우 disable된 상태로 메모리 상에 유지된다.</param>
        public override IEnumerator OnLayoutBeforeClose(bool asInstant = false, bool asDestroyImmediate = false)
        {
            // Squeezes each box back to zero width. The 0.5 second wait below matches the tween
            // length so the base close runs after the boxes have shrunk.
            for(int i = 0; i < itemLength; i++)
            {
                var config = new GoTweenConfig()
                .scale(new Vector3(0, 1, 1));
                config.easeType = GoEaseType.ElasticInOut;
                Go.to(shopEntityPresenter[i].transform, 0.5f, config);
            }
            yield return new WaitForSeconds(0.5f);
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));
            // Resets the scroll position after closing so the next open starts at the first box.
            content.anchoredPosition = Vector2.zero;
        }
        /// <summary>
        /// Sends one buy request and takes its first reply. Control is released right away on
        /// success, but on failure only once the error window is dismissed.
        /// </summary>
        protected virtual IEnumerator _onClickPurchase(int id)
        {
            yield return Observable.Create<SCShopBuy>(ob =>
            {
                return NetAPI.ShopBuy(new CSShopBuy() { id = id }, ob.OnNext, ob.OnError, true);
            }).First().
                StartAsCoroutine(
                ack =>
                {
                    SoundManager.Instance.PlaySound("ef_003");
                    UnholdControl();
                },
                ex =>
                {
                    SoundManager.Instance.PlaySound("ef_032");
                    UI.MessageWindow(I18N.Get(ex.Message), () => UnholdControl());
                });
        }
    }
}
