/*
 * Shop list view for the vip shop type; it binds six item buttons by path and supplies them and
 * ShopType through the ShopListPresenterBase overrides.
 */
using MVP;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Galnetix
{
	public class VIPShopPresenter : ShopListPresenterBase
	{
        /// <summary>
        /// Six paths fill the buttons array that the Buttons override returns.
        /// </summary>
        [TransformPath("ItemGroup/btnItem1/button_Item1",
                       "ItemGroup/btnItem2/button_Item2",
                       "ItemGroup/btnItem3/button_Item3",
                       "ItemGroup/btnItem4/button_Item4",
                       "ItemGroup/btnItem5/button_Item5",
                       "ItemGroup/btnItem6/button_Item6")]
        public Button[] buttons;

        public override ShopMaster.ShopType ShopType { get { return ShopMaster.ShopType.vip; } }
        public override Button[] Buttons { get { return this.buttons; } }
    }
}
