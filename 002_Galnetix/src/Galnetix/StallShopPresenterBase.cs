/*
 * Base class for shop sub-views opened under ShopPresenter. On open it binds the user's lucci,
 * cash, friendship coins, clover and max clover to image-number widgets, and routes the close and
 * currency buttons back to the parent's Show. Each subscription is tied to this view's layout
 * lifetime through DisposeLayoutWith.
 */
using MVP;
using System.Collections;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Galnetix
{
    public abstract class StallShopPresenterBase : UIPresenter<ShopPresenter>
	{
		[TransformPath("ItemGroup/ScrollView/Content")]
		public Transform productContents;

        [TransformPath("TitleTable_Top/InfoBar_Clover/btnClover")]
		[PlayAudioOnClick("ef_001")]
		public Button bottomCloverShopButton;
		[TransformPath("TitleTable_Top/InfoBar_Lujji/btnLucci")]
		[PlayAudioOnClick("ef_001")]
		public Button bottomLucciShopButton;
		[TransformPath("TitleTable_Top/InfoBar_Cache/btnCash")]
		[PlayAudioOnClick("ef_001")]
		public Button bottomCashShopButton;

        // インフォバー相当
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

        [TransformPath("TitleTable_Top/btnClose")]
		[PlayAudioOnClick("ef_002")]
        public Button closeButton;


		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			// The base open runs to completion before the bindings are made.
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

            var userRecord = ModelManager.Instance.UserStatusRecord;

			userRecord.lucci.Subscribe(val =>
			{
				// Lucci, cash and friend_coin are cast to int for m_Number, while the clover
				// values are assigned without a cast.
				lucciCurrentImageNumber.m_Number = (int)val;
			}).DisposeLayoutWith(this);

			userRecord.cash.Subscribe(val =>
			{
				cashCurrentImageNumber.m_Number = (int)val;
			}).DisposeLayoutWith(this);

            userRecord.friend_coin.Subscribe(val =>
			{
				friendshipPointImageNumber.m_Number = (int)val;
            }).DisposeLayoutWith(this);

			userRecord.clover.Subscribe(val =>
			{
				cloverCurrentImageNumber.m_Number = val;
			}).DisposeLayoutWith(this);

			userRecord.max_clover.Subscribe(val =>
			{
				cloverMaxImageNumber.m_Number = val;
			}).DisposeLayoutWith(this);

			this.closeButton.OnClickAsObservableUntilOn(this).
				Subscribe(_ => {
					// Closing a sub-view switches the parent back to MAIN instead of closing the
					// shop; the parent's Show ignores the request while a switch is running.
					Parent.Show(ShopPresenter.ShopViewType.MAIN);
				}).DisposeLayoutWith(this);

			this.bottomCashShopButton.OnClickAsObservableUntilOn(this)
				.Subscribe(_ =>
				{
					// Each currency button asks the parent to switch to its shop; unlike the
					// header buttons, these do not check whether that shop is already current.
					Parent.Show(ShopPresenter.ShopViewType.CASH_SHOP);
				}).DisposeLayoutWith(this);

			this.bottomCloverShopButton.OnClickAsObservableUntilOn (this)
				.Subscribe (_ => {
					Parent.Show (ShopPresenter.ShopViewType.CLOVER_SHOP);
				}).DisposeLayoutWith (this);

			this.bottomLucciShopButton.OnClickAsObservableUntilOn (this)
				.Subscribe (_ => {
					Parent.Show (ShopPresenter.ShopViewType.LUCCI_SHOP);
				}).DisposeLayoutWith (this);

		}

		/// <summary>
		/// Holds products as a non-generic IList that callers can set.
		/// </summary>
		public IList ProductList { get; set; } 

	}

    
}
