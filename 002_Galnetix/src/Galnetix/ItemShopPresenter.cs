/*
 * Runs the treasure gacha shop's purchase flow on top of the shared shop-list presenter, whose
 * five goods-box buttons are bound by path. A purchase first asks the player to confirm, then
 * sends a buy request for the product id, and on success plays a sound. For the two set product
 * ids it then opens the direct equip item popup with the server reply.
 */
using MVP;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Galnetix
{
	public class ItemShopPresenter : ShopListPresenterBase
	{
		public override ShopMaster.ShopType ShopType { get{return ShopMaster.ShopType.treasure_gacha;} }

		/// <summary>
		/// Values are product ids, compared directly against the purchased id.
		/// </summary>
		private enum BoxBtnType
		{
			HIGHSET = 10,
			NORMALSET = 11,
			HIGH = 29,
			FRIENDSHIP = 32,
			NORMAL = 33,
		}

		[TransformPath (new string[] { 
		"ItemGroup/ScrollView/Panel/GoodsBox1",
		"ItemGroup/ScrollView/Panel/GoodsBox2",
		"ItemGroup/ScrollView/Panel/GoodsBox3",
		"ItemGroup/ScrollView/Panel/GoodsBox4",
		"ItemGroup/ScrollView/Panel/GoodsBox5"})] 
		public Button[] buttons;
		public override Button[] Buttons { get { return buttons; } }

		protected override IEnumerator _onClickPurchase(int id)
		{
			yield return MonoSingleton<UIManager>.Instance.ObserveConfirm (string.Format(I18N.Get ("SHOP:ARE_YOU_SURE_TO_PURCHASE?")))
				.StartAsCoroutine(
					isAccepted =>
					{
					if (isAccepted)
					{
						MonoSingleton<NetworkManager>.Instance.ShopBuy(new ixtaro.CSShopBuy
							{
								id = id,
							},
							ack =>
							{
								SoundManager.Instance.PlaySound ("ef_003");

								if (id == (int) BoxBtnType.HIGHSET || id == (int) BoxBtnType.NORMALSET)
								{
									OpenEquipItemDirectPopUpPresenter(id, ack);
								}
							},
							ex =>
							{
								Debug.LogError (ex);
								Debug.LogException (ex);
							});
					}
					// Control is released as soon as the buy request is sent or the dialog is
					// declined, without waiting for the server reply.
					UnholdControl ();
					},
					ex =>
					{
						// A failing confirmation plays an error sound, shows the localized
						// exception message and also releases control.
						SoundManager.Instance.PlaySound ("ef_032");
						MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted (I18N.Get (ex.Message.ToString ())).Subscribe();
						UnholdControl ();
					}
				);

		}

		private void OpenEquipItemDirectPopUpPresenter(int id, ixtaro.SCShopBuy ack)
		{
			MonoSingleton<UIManager>.Instance.GetAsync<EquipItemDirectPopUpPresenter>
			(
				UIManager.UILayer.MODAL_WINDOW
			)
				.Subscribe(popup => 
					{
						popup.SetCardIcon(GetCardOrderValue(id), ack);
					}, 
						ex =>
					   	{
							Debug.LogError (ex);
							Debug.LogException (ex);
					   	});
		}

		private int GetCardOrderValue(int num)
		{
			// HIGHSET (10) maps to card order 0; every other id, including NORMALSET (11), maps to
			// 1.
			return (num == (int) BoxBtnType.HIGHSET)? 0 : 1;
		}
	}
}
