/*
 * Main shop menu. It lets the player choose the lucci, clover or item shop. The base opening
 * completes first, and only then are the three buttons wired. Each button tells the parent
 * ShopPresenter to show the matching view.
 */
using System.Collections;
using System.Collections.Generic;
using MVP;
using UnityEngine.UI;
using TMPro;
using UniRx;

namespace Galnetix
{
    public class ShopMainPresenter
        : AnimatorPresenterBase<ShopPresenter>
    {
        #region Main View 버튼들.

        [PlayAudioOnClick("ef_001")]
        [TransformPath("ItemGroup/btnItem2")]
        public Button equipmentShopButton;

        [I18NFixture("SHOP:ITEM_SHOP")]
        [TransformPath("ItemGroup/btnItem2/Label")]
        public TextMeshProUGUI equipmentShopLabel;

        [PlayAudioOnClick("ef_001")]
        [TransformPath("ItemGroup/btnItem4")]
        public Button cloverShopButton;

        [I18NFixture("SHOP:CLOVER_SHOP")]
        [TransformPath("ItemGroup/btnItem4/Label")]
        public TextMeshProUGUI cloverShopLabel;

        [PlayAudioOnClick("ef_001")]
        [TransformPath("ItemGroup/btnItem5")]
        public Button lucciShopButton;

        [TransformPath("ItemGroup/btnItem5/Label")]
        [I18NFixture("SHOP:LUCCI_SHOP")]
        public TextMeshProUGUI lucciShopLabel;

        #endregion Main View 버튼들.

        /// <summary>
        /// Buttons are bound after the base open coroutine finishes, so clicks during the open
        /// animation do nothing.
        /// </summary>
        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));

            this.AddOnClickCoroutine(lucciShopButton, () => _onClickShop(ShopPresenter.ShopViewType.LUCCI_SHOP));
            this.AddOnClickCoroutine(cloverShopButton, () => _onClickShop(ShopPresenter.ShopViewType.CLOVER_SHOP));
            this.AddOnClickCoroutine(equipmentShopButton, () => _onClickShop(ShopPresenter.ShopViewType.ITEM_SHOP));
        }

        /// <summary>
        /// Completes immediately after asking the parent to switch views. It is a coroutine only to
        /// fit AddOnClickCoroutine.
        /// </summary>
        private IEnumerator _onClickShop(ShopPresenter.ShopViewType type)
        {
            Parent.Show(type);
            yield break;
        }
    }
}
