/*
 * Clover shop: binds seven goods-box buttons by transform path and exposes them, with the clover
 * shop type, to the shared shop-list base presenter.
 */
using MVP;
using UnityEngine;
using UnityEngine.UI;

namespace Galnetix
{
	public class CloverShopPresenter : ShopListPresenterBase
	{
		public override ShopMaster.ShopType ShopType { get { return ShopMaster.ShopType.clover; } }


		/// <summary>
		/// The order of these paths fixes each button's index in the array.
		/// </summary>
		[TransformPath(new string[]{
			"ItemGroup/ScrollView/Panel/GoodsBox1/BoxItem1",
			"ItemGroup/ScrollView/Panel/GoodsBox2/BoxItem2",
			"ItemGroup/ScrollView/Panel/GoodsBox3/BoxItem3",
			"ItemGroup/ScrollView/Panel/GoodsBox4/BoxItem4",
			"ItemGroup/ScrollView/Panel/GoodsBox5/BoxItem5",
			"ItemGroup/ScrollView/Panel/GoodsBox6/BoxItem6",
			"ItemGroup/ScrollView/Panel/GoodsBox7/BoxItem7"
		})] public Button[] buttons;
		public override Button[] Buttons { get { return buttons; } }
	}
}
