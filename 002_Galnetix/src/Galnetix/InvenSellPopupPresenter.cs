/*
 * Confirmation popup for selling a single inventory item. The caller runs Init to show the item's
 * name, image, price and type-specific badges, and opening the layout localizes the texts and
 * connects the two buttons. Okay sends a sell request through NetworkManager and closes the popup
 * once the reply confirms it, setting isSellComplete for the caller to read. Cancel plays a sound
 * and closes the popup.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

using ixtaro;


using MVP;
using GalvaTor;

using Text = TMPro.TextMeshProUGUI;

namespace Galnetix
{
    public class InvenSellPopupPresenter : AnimatorPresenterBase
    {
        #region Override Pauser
        /// <summary>
        /// Returns the fixed handle "SECOND" in place of the base class pauser handle.
        /// </summary>
        public override string PauserHandle
        {
            get { return "SECOND"; }
        }
        #endregion

        #region UI variables

        //! 노티피케이션 타이틀 라벨 핸들
        [TransformPath("AniRoot/Top/TitleLabel")]
        public Text titleLabel;

        //! 본문 내용 라벨 핸들
        [TransformPath("AniRoot/Body/DescriptionLabel")]
        public Text descriptionLabel;

        //! 가격 글자 라벨 핸들
        [TransformPath("AniRoot/Body/PriceValueLabel")]
        public Text priceValueLabel;

        //! 확인 버튼 글자 라벨 핸들
        [TransformPath("AniRoot/Bottom/OkayButton/Nomal/Label")]
        public Text okayButtonLabel;

        //! 취소 버튼 글자 라벨 핸들
        [TransformPath("AniRoot/Bottom/CancelButton/Nomal/Label")]
        public Text cancelButtonLabel;

        //! 아이템 강화 단계 라벨 핸들
		[TransformPath("AniRoot/Body/ItemImage/ReinforceLvLabel")]
		public Text reinforceLvValueLabel;

        [TransformPath("AniRoot/Body/ItemImage/CountLabel")]
        public UnityEngine.UI.Text countValueLabel;

        [TransformPath("AniRoot/Body/ItemImage")]
        public Image itemImage;

        [TransformPath("AniRoot/Body/ItemImage/MaterialClass")]
        public Image materialClassImage;

        [TransformPath("AniRoot/Body/ItemImage/ItemClass")]
        public GameObject classParent;

        [TransformPath("AniRoot/Body/ItemImage/ItemClass/StarImage")]
        public RectTransform classObject;


        //! 팝업 하단 확인 버튼
        [TransformPath("AniRoot/Bottom/OkayButton")]
		public Button okayButton;

        //! 팝업 하단 취소 버튼
        [TransformPath("AniRoot/Bottom/CancelButton")]
		public Button cancelButton;

        #endregion

        #region variables

        /// <summary>
        /// Reset to false on every open and set to true only when the server reply confirms the
        /// sale, so callers can tell a sale from a cancel.
        /// </summary>
        public bool isSellComplete = false;

        /// <summary>
        /// 중복 터치 방지
        /// </summary>
        private bool isSelling;

        /// <summary>
        /// The item passed to Init; its item_idx is what the okay button sends to the server.
        /// </summary>
        private ReactivePbItem shownItem;

        #endregion


        /// <summary>
        /// Has to be called before okay is pressed, because _onButtonOkay reads shownItem. The
        /// price comes in as a string that is already formatted and is shown unchanged.
        /// </summary>
        public void Init(ReactivePbItem _item, string _price,  Sprite _itemSprite, Sprite _materialClassSprite)
        {
            shownItem = _item;

            titleLabel.text = string.Format("{0}", ReactivePbItemController.GetMaster(_item).name);

            itemImage.sprite = _itemSprite;

            priceValueLabel.text = string.Format("{0}", _price);

            // Bubble, hat and wing fall through to one branch that shows the class stars; sha
            // hides all badges; material shows its class sprite and count text. Other types leave
            // the badges in their current state.
            switch (ReactivePbItemController.GetMaster(_item).type_enum)
            {
                case ItemType.bubble:

                case ItemType.hat:

                case ItemType.wing:

                    if (!classParent.activeSelf)
                        classParent.SetActive(true);

                    if( materialClassImage.gameObject.activeSelf)
                        materialClassImage.gameObject.SetActive(false);

                    if (countValueLabel.gameObject.activeSelf)
                        countValueLabel.gameObject.SetActive(false);

                    // Star bar width is 32 pixels per class; for example, class 3 gives 96 pixels
                    // wide with the current height.
                    classObject.sizeDelta = new Vector2(32 * _item.class_id, classObject.sizeDelta.y);
            
                break;

                case ItemType.sha:

                    if (classParent.activeSelf)
                        classParent.SetActive(false);

                    if (materialClassImage.gameObject.activeSelf)
                        materialClassImage.gameObject.SetActive(false);

                    if (countValueLabel.gameObject.activeSelf)
                        countValueLabel.gameObject.SetActive(false);

                break;

                case ItemType.material:

                    if (classParent.activeSelf)
                        classParent.SetActive(false);

                    if (!materialClassImage.gameObject.activeSelf)
                        materialClassImage.gameObject.SetActive(true);

                    materialClassImage.sprite = _materialClassSprite;

                    countValueLabel.text = string.Format("{0}", _item.item_count);

                break;
            }

        }

        #region InvenSellPopupPresenter func

        /// <summary>
        /// Because the popup object can be reused, the completion flag and button handlers are set
        /// again on each open.
        /// </summary>
        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            isSellComplete = false;

            descriptionLabel.text = I18N.Get("INVENTORY:SELL_POPUP_EXPLANATION");
            okayButtonLabel.text = I18N.Get("BUTTON_OK");
            cancelButtonLabel.text = I18N.Get("BUTTON_CANCEL");

            this.AddOnClickCoroutine(okayButton, _onButtonOkay);
            this.AddOnClickCoroutine(cancelButton, _onButtonCancel);

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }

        #endregion

        #region Button events

        /// <summary>
        /// 확인 버튼 클릭 이벤트
        /// </summary>
        /// <returns></returns>
        private IEnumerator _onButtonOkay()
        {

            // Taps made while a request is pending are ignored, and each callback clears the flag.
            if (isSelling)
            {
                yield break;
            }

            isSelling = true;
            SoundManager.Instance.PlaySound("ef_003");

			yield return NetworkManager.Instance.SellItem(new CSItemSell { item_idx = shownItem.item_idx },

				ack => {

                    // The popup closes only when the reply has sell_item_idx set; otherwise it
                    // stays open and the button can be used again.
                    if(ack.sell_item_idxSpecified)
                    {
                        isSellComplete = true;
                        Close();
                    }

                    isSelling = false;
                    // Runs after every reply, whether or not the sale was confirmed.
                    InventoryManager.Instance.Check();
                    
				},
				ex => {
                    // On failure, plays the error sound and shows the exception message as a
                    // localization key in a notification, leaving the popup open.
                    SoundManager.Instance.PlaySound("ef_032");
                    //! 처리 도중 에러 발생시 알림을 띄운다
                    UIManager.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())).Subscribe();

                    isSelling = false;
				}
			);
        }

        /// <summary>
        /// 취소 버튼 클릭 이벤트
        /// </summary>
        /// <returns></returns>
        private IEnumerator _onButtonCancel()
        {
            // Closes the popup without touching isSellComplete, which stays false from the open.
            SoundManager.Instance.PlaySound("ef_002");
            Close();
            yield return null;
        }

        #endregion
    }
}
