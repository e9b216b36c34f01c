/*
 * Shows one shop slot and runs its purchase flow. A list presenter fills the slot through
 * OnEntityChanged, which stores the ShopMaster entry and view type and switches the box, amount,
 * image and currency objects to match. The button handler wired in Awake later reads those two
 * stored fields. _onClickPurchase asks for confirmation and then sends ShopBuy for the stored id.
 * On success it opens the equipment result popups for the item shop, or a purchase notice for the
 * other shops. CharacterObtainingReactor.IsAbleToShow is cleared before the request and set back
 * on most result paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ixtaro;
using MVP;
using TMPro;
using UniRx;


namespace Galnetix
{
    public class ShopEntityPresenter : UIPresenter {
        /// <summary>
        /// OnEntityChanged shows index 0 for every view except ITEM_SHOP, which shows index 1
        /// instead.
        /// </summary>
        [TransformPath("BoxType01", "BoxType02")]
        public GameObject[] boxType;

        [TransformPath("Goods")]
        public Image goodsImage;

        [TransformPath("GoodsItem")]
        public GameObject goodsItem;

        [TransformPath("NameTag")]
        public GameObject nametagObejct;

        [TransformPath("BoxItem")]
        public Button button;

        [TransformPath("NameLabel")]
        public TextMeshProUGUI nameLabel;

        [TransformPath("AmountObject/AmountLabel")]
        public TextMeshProUGUI amountLabel;

        [TransformPath("AmountObject/CountLabel")]
        public TextMeshProUGUI countLabel;

        [TransformPath("PriceObject/PriceLabel")]
        public TextMeshProUGUI priceLabel;

        /// <summary>
        /// Indexes used by OnEntityChanged: 0 for "cash", 1 for "friend_coin", 2 for "krw" and 3
        /// for "lucci".
        /// </summary>
        [TransformPath("PriceObject/CashImage",
                        "PriceObject/FriendshipImage",
                        "PriceObject/WonLabel",
                        "PriceObject/LucciImage")]
        public GameObject[] priceType;

        [TransformPath("PriceObject")]
        public RectTransform priceObject;

        /// <summary>
        /// Both fields are written only by OnEntityChanged and read by _onClickPurchase, so
        /// OnEntityChanged must run before the button can be clicked.
        /// </summary>
        private ShopPresenter.ShopViewType shopView;
        private ShopMaster shopMaster;

        private void Awake()
        {
            // The listener runs the purchase as a coroutine on MainThreadDispatcher, not on this
            // behaviour.
            button.onClick.AddListener(() => MainThreadDispatcher.StartCoroutine(_onClickPurchase()));
        }
        protected IEnumerator _onClickPurchase()
        {
            SoundManager.Instance.PlaySound("ef_001");
 
            // The id is copied before the dialog opens, so the request buys the entry that was
            // shown at click time even if OnEntityChanged replaces shopMaster while the dialog is
            // open.
            var id = shopMaster.id;
            yield return UI.ObserveConfirm(string.Format(I18N.Get("SHOP:ARE_YOU_SURE_TO_PURCHASE?")))
                .StartAsCoroutine(isAccepted =>
                {
                    if (isAccepted)
                    {
                        // The flag is cleared while the purchase is in flight; the notice path,
                        // the error path and the single-treasure popup path set it back to true.
                        CharacterObtainingReactor.IsAbleToShow.Value = false;
                        NetAPI.ShopBuy(new CSShopBuy() { id = id },
                            ack =>
                            {
                                // The result is handled by the view type stored at the last
                                // OnEntityChanged, not by the ShopMaster's own type.
                                switch (shopView)
                                {
                                    case ShopPresenter.ShopViewType.ITEM_SHOP:
                                        SoundManager.Instance.PlaySound("ef_003");
                                        OpenEquipItemDirectPopUpPresenter(id, ack);
                                        break;
                                    case ShopPresenter.ShopViewType.CLOVER_SHOP:
                                    case ShopPresenter.ShopViewType.LUCCI_SHOP:
                                    default:
                                        SoundManager.Instance.PlaySound("ef_003");
                                        // Only the first reward is announced, and only when the
                                        // list is non-empty. Its count is formatted with N0, so
                                        // 1500 prints as 1,500 under an English culture.
                                        if (ack.reward_items != null && ack.reward_items.Count > 0)
                                        {
                                            var item = ItemMasterController.Get(Models.ItemsMaster, ack.reward_items[0].item_id);
                                            var itemCount = ack.reward_items[0].item_count;
                                            string message = string.Format(I18N.Get("SHOP:YOU_HAVE_PURCHASED_{1}_OF_{0}"), item.name, itemCount.ToString("N0"));
                                            UI.ObserveNotificationAccepted(message).Subscribe();
                                        }
                                        CharacterObtainingReactor.IsAbleToShow.Value = true;
                                        break;
                                }
                            },ex =>
                            {
                                CharacterObtainingReactor.IsAbleToShow.Value = true;
                                SoundManager.Instance.PlaySound("ef_032");
                                UI.ObserveNotificationAccepted(I18N.Get(ex.Message)).Subscribe();
                            }, true);
                    }
                    // This runs as soon as the dialog is answered, accepted or not, and does not
                    // wait for the ShopBuy callbacks.
                    UnholdControl();
                },
                ex =>
                {
                    // This branch handles an error from the confirmation observable itself, so no
                    // purchase request was sent.
                    SoundManager.Instance.PlaySound("ef_032");
                    UI.ObserveNotificationAccepted(I18N.Get(ex.Message)).Subscribe();
                    UnholdControl();
                });
        }

        /// <summary>
        /// 확률업 뽑기일 경우, 솜뭉치 상점에서 뽑았을 때 아이템들의 정보를 보여주도록 합니다.
        /// </summary>
        /// <param name="id"> Shop ID를 확인하고 확률업 뽑기일 경우 아이템 정보를 보여줍니다. </param>
        /// <param name="ack"> 해당 아이템에 대한 정보를 담고 있습니다. </param>
        private void OpenEquipItemDirectPopUpPresenter(int id,SCShopBuy ack)
        {
            // When a purchase yields more than one treasure, it opens the modal popup and passes
            // it the shop id, its card order value and the full response.
            if (ack.treasures.Count > 1)
            {
                UI.GetAsync<EquipItemDirectPopUpPresenter>(UIManager.UILayer.MODAL_WINDOW)
                    .Subscribe(popup =>
                    {
                        popup.SetCardIcon(id, GetCardOrderValue(id), ack);
                    }
                    , (ex) =>
                    {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                    });
            }
            else
            {
                // With exactly one treasure, a single-item window is shown. With none, nothing is
                // shown and only the flag is reset.
                if (ack.treasures.Count > 0)
                {
                    GetItemPopupData[] items = new GetItemPopupData[]
                    {
                        new GetItemPopupData(ack.treasures[0].item.item_id,ack.treasures[0].item.item_count,ack.treasures[0].item.class_id)
                    };

                    UI.GetItemWindow(items, delegate ()
                    {
                        // The inventory-full notice appears after the item window closes. It shows
                        // when the item's item_idx is 0 and its item_id is not a defined
                        // BnbItemType value.
                        if ((ack.treasures[0].item.item_idx == 0) && (!Enum.IsDefined(typeof(BnbItemType), ack.treasures[0].item.item_id)))
                        {
                            UI.MessageWindow(I18N.Get("SHOP:ITEM_INVENTORY_IS_FULL_SOME_OF_ITEM_HAS_BEEN_REDIRECTED_INTO_MAILBOX"), null);
                        }
                    }, string.Empty, string.Empty, GET_ITEM_SOUND_TYPE.NORMAL);
                }
                CharacterObtainingReactor.IsAbleToShow.Value = true;
            }
        }

        /// <summary>
        /// 숫자에 따라 호출할 수 있는 값을 반환합니다.
        /// </summary>
        /// <param name="num"> 해당 field에 존재하는 shop_id </param>
        /// <returns> 0 or 1 </returns>
        private int GetCardOrderValue(int num)
        {
            // Only id 10 maps to 0; any other id, such as 11, maps to 1.
            if (num == 10)
                return 0;
            else
                return 1;
        }

        /// <summary>
        /// 상점 오브젝트 엔트리가 변경되었을 때 호출되는 이벤트 메소드
        /// </summary>
        /// <param name="goodsSprite">변경된 아이템 스프라이트</param>
        /// <param name="_shopMaster">각 아이템별 세분화된 정보</param>
        public void OnEntityChanged(ShopPresenter.ShopViewType _shopView, Sprite goodsSprite, ShopMaster _shopMaster)
        {
            shopMaster = _shopMaster;
            shopView = _shopView;

            switch (shopView)
            {
                case ShopPresenter.ShopViewType.ITEM_SHOP:
                    boxType[0].SetActive(false);
                    boxType[1].SetActive(true);
                    nametagObejct.SetActive(true);
                    // A set_type of 0 shows "1 " and any other value shows "10".
                    if (shopMaster.set_type == 0)
                        amountLabel.text = "1 ";
                    else
                        amountLabel.text = "10";
                    countLabel.gameObject.SetActive(true);
                    countLabel.text = string.Format(I18N.Get("{0}X(1}"), "", "");
                    break;
                default:
                    boxType[0].SetActive(true);
                    boxType[1].SetActive(false);
                    nametagObejct.SetActive(false);
                    countLabel.gameObject.SetActive(false);
                    // For example, a reward_count of 30000 shows as "x 30,000" under an English
                    // culture.
                    amountLabel.text = "x " + shopMaster.reward_count.ToString("N0");
                    break;
            }

            // A sprite shows goodsImage and hides goodsItem. A null sprite does the reverse, which
            // lets a reused slot switch between the two.
            if (goodsSprite != null)
            {
                if (goodsItem != null && goodsItem.activeSelf)
                {
                    goodsItem.SetActive(false);
                }

                if (!goodsImage.gameObject.activeSelf)
                {
                    goodsImage.gameObject.SetActive(true);
                }
                goodsImage.sprite = goodsSprite;
                // Any sprite whose name contains "Clover7" gets a fixed 214x157 size. All others
                // take the sprite's native size.
                if (goodsSprite.name.Contains("Clover7"))
                {
                    goodsImage.rectTransform.sizeDelta = new Vector2(214, 157);
                }
                else
                {
                    goodsImage.SetNativeSize();
                }

            }
            else
            {
                goodsImage.gameObject.SetActive(false);
                if (goodsItem != null)
                {
                    goodsItem.SetActive(true);
                }
            }
            nameLabel.text = shopMaster.shop_name;
            priceLabel.text = shopMaster.price.ToString("N0");

            // Every currency object is hidden first so that a reused slot keeps none from its
            // previous entry. A price_type outside the four cases leaves all of them hidden.
            for(int i=0, len = priceType.Length; i < len; i++)
            {
                priceType[i].SetActive(false);
            }
            
            switch (shopMaster.price_type)
            {
                case "krw":
                    priceType[2].SetActive(true);
                    break;
                case "cash":
                    priceType[0].SetActive(true);
                    break;
                case "lucci":
                    priceType[3].SetActive(true);
                    break;
                case "friend_coin":
                    priceType[1].SetActive(true);
                    break;
            }      
        }
    }
}
