/*
 * Base for shop list screens. Subclasses supply the shop type and the purchase buttons. On
 * opening, the class loads that type's ShopMaster entries keyed by order and binds the top bar's
 * currency counters to the user's status record. It also wires the close and shop-switch buttons
 * and gives each purchase button a ShopBuy request. Subscriptions are tied to this presenter's
 * layout through DisposeLayoutWith.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MVP;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using ixtaro;
using UniLinq;

namespace Galnetix
{
    public abstract class ShopListPresenterBase
        : AnimatorPresenterBase<ShopPresenter>
    {
        /// <summary>
        /// Selects which ShopMaster entries are loaded into items when the layout opens.
        /// </summary>
        public abstract ShopMaster.ShopType ShopType { get; }

        /// <summary>
        /// Position i in this array buys the entry whose order is i + 1.
        /// </summary>
        public abstract Button[] Buttons { get; }

        #region 상단바

        // 정보가 들어갈 상단바

        [TransformPath("TitleTable_Top/InfoBar_Clover/btnClover")]
        public Button bottomCloverShopButton;
        [TransformPath("TitleTable_Top/InfoBar_Lujji/btnLucci")]
        public Button bottomLucciShopButton;

        [TransformPath("TitleTable_Top/InfoBar_Cache/btnCash")]
        public Button bottomCashShopButton;

        [TransformPath("TitleTable_Top/InfoBar_Clover/ValueBase")]
        public Image_Number cloverMaxImageNumber;

        [TransformPath("TitleTable_Top/InfoBar_Clover/Value")]
        public Image_Number cloverCurrentImageNumber;

        [TransformPath("TitleTable_Top/InfoBar_Cache/Value")]
        public Image_Number cashCurrentImageNumber;

        [TransformPath("TitleTable_Top/InfoBar_Lujji/Value")]
        public Image_Number lucciCurrentImageNumber;

        [TransformPath("TitleTable_Top/InfoBar_Friendship/Value")]
        public Image_Number friendshipPointImageNumber;

        [PlayAudioOnClick("ef_002")]
        [TransformPath("TitleTable_Top/btnClose")]
        public Button closeButton;

        #endregion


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
        /// 이 프리젠터가 레이아웃 상에서 열리는 시점.
        /// </summary>
        /// <param name="asInstant">애니메이션 없이 즉시 열리도록 할 것인지에 대한 여부.</param>
        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // Rebuilt on every open. Two entries of this shop type with the same order would make
            // ToDictionary throw.
            items = MVP.Singleton<ModelManager>.Instance.ShopsMaster
                .AsSafeEnumerable()
                .Where(stuff => stuff.Value.shop_type_enum == ShopType)
                .ToDictionary(stuff => stuff.Value.order, stuff => stuff.Value);

            var userRecord = MVP.Singleton<ModelManager>.Instance.UserStatusRecord;

            // The lucci, cash and friend_coin values are cast to int before being shown; clover
            // and max_clover are assigned directly.
            userRecord.lucci.Subscribe(val => { this.lucciCurrentImageNumber.m_Number = (int) val; }).DisposeLayoutWith(this);
            userRecord.cash.Subscribe(val => { this.cashCurrentImageNumber.m_Number = (int) val; }).DisposeLayoutWith(this);

            userRecord.friend_coin.Subscribe(val => { this.friendshipPointImageNumber.m_Number = (int) val; }).DisposeLayoutWith(this);

            userRecord.clover.Subscribe(val => { this.cloverCurrentImageNumber.m_Number = val; }).DisposeLayoutWith(this);
            userRecord.max_clover.Subscribe(val => { this.cloverMaxImageNumber.m_Number = val; }).DisposeLayoutWith(this);

            // 최초의 화면에서 나가면 상위의 메시지 상점 창도 닫히게 조건을 설정
            if (this.Parent == null)
                throw new InvalidOperationException("this.Parent");

            // When the shop was first entered from MAIN, close returns to the main view. Otherwise
            // close shuts both this list and the parent shop window.
            if (this.Parent.m_firstView == ShopPresenter.ShopViewType.MAIN)
            {
                this.closeButton.OnClickAsObservableUntilOn(this).Subscribe((a) =>
                {
                    this.Parent.Show(ShopPresenter.ShopViewType.MAIN);
                }).DisposeLayoutWith(this);
            }
            else
            {
                this.closeButton.OnClickAsObservableUntilOn(this).Subscribe((a) =>
                {
                    this.Close();
                    this.Parent.Close();
                }).DisposeLayoutWith(this);
            }
            // The top-bar buttons switch the parent to another shop view instead of closing.
            this.bottomCashShopButton.OnClickAsObservableUntilOn(this).Subscribe(a => this.Parent.Show(ShopPresenter.ShopViewType.CASH_SHOP)).DisposeLayoutWith(this);
            this.bottomCloverShopButton.OnClickAsObservableUntilOn(this).Subscribe(a => this.Parent.Show(ShopPresenter.ShopViewType.CLOVER_SHOP)).DisposeLayoutWith(this);
            this.bottomLucciShopButton.OnClickAsObservableUntilOn(this).Subscribe(a => this.Parent.Show(ShopPresenter.ShopViewType.LUCCI_SHOP)).DisposeLayoutWith(this);

            for (int i = 0; i < this.Buttons.Length; i++)
            {
                // A per-iteration copy, so each click lambda keeps its own order. Capturing i
                // would give every button the value after the loop ends.
                int index = i + 1;

                Button el = this.Buttons[i];
                // items is looked up at click time, so a button whose order has no entry throws
                // KeyNotFoundException when pressed rather than when the layout opens.
                this.AddOnClickCoroutine(el, () => _onClickPurchase(items[index].id));
            }
            // The base opening runs after all bindings, so the buttons are live before the open
            // animation.
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }

        /// <summary>
        /// Sends ShopBuy with the shop id and takes only the first response. Success plays a sound
        /// and releases control. Failure shows the localized error and releases control after the
        /// message window closes.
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
