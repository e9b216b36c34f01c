/*
 * Confirmation popup for buying more inventory slots, opened when a tapped slot is past the
 * current capacity. OnLayoutBeforeOpen sets the localized text and wires both buttons before the
 * base opening runs. The okay handler checks a capacity cap and the cash balance on the client
 * first. Only when both checks pass does it send the purchase request. On success it writes the
 * capacity returned by the server into the user record, updates the floating inventory presenter
 * and closes.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using MVP;
using Galnetix;
using System;
using UniRx;
using ixtaro;

namespace Galnetix
{
    public class InventorySlotPopUp : AnimatorPresenterBase
    {

        [TransformPath(new string[] { "AniRoot/TextArea/Message" })] public TextMeshProUGUI messageTextView;
        [TransformPath(new string[] { "AniRoot/TwoButton/TwoOk" })] public Button OkayButtonView;
        [TransformPath(new string[] { "AniRoot/TwoButton/TwoCancel" })] public Button CancelButtonView;

        [TransformPath(new string[] { "AniRoot/TwoButton/TwoOk/Nomal/Text" })] public TextMeshProUGUI okayButtonLabel;
        [TransformPath(new string[] { "AniRoot/TwoButton/TwoCancel/Nomal/Text" })] public TextMeshProUGUI cancelButtonLabel;

        public override System.Collections.IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            messageTextView.text = I18N.Get("INVENTORY:SLOTEXTEND_POPUP_EXPLANATION");
            okayButtonLabel.text = I18N.Get("BUTTON_OK");
            cancelButtonLabel.text = I18N.Get("BUTTON_CANCEL");
            this.AddOnClickCoroutine(OkayButtonView, _onClickOkay);
            this.AddOnClickCoroutine(CancelButtonView, _onClickCancel);

            // The base opening runs last, so the popup appears with its labels and button handlers
            // already in place.
            yield return UniRx.MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }
        IEnumerator _onClickCancel()
        {
            SoundManager.Instance.PlaySound("ef_002");

            Close();
            yield return null;
        }
        IEnumerator _onClickOkay()
        {
            // At 300 or more no request is sent and a notice is shown instead; for example,
            // capacity 300 is refused, while capacity 290 with cash 9 falls to the cash notice
            // below.
            if (Singleton<ModelManager>.Instance.UserStatusRecord.inventory_capacity.Value >= 300)
            {
                SoundManager.Instance.PlaySound("ef_001");
                MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get("INVENTORY:SLOTISIZE_EXCESS"),default, null).Subscribe();
            }
            else if (Singleton<ModelManager>.Instance.UserStatusRecord.cash.Value < 10)
            {
                SoundManager.Instance.PlaySound("ef_001");
                MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get("NOT_ENOUGH_CASH"), default, null).Subscribe();
            }
            else
            {
                yield return MonoSingleton<NetworkManager>.Instance.InvenSize(new CSShopBuyInvenSize(),
                    ack =>
                    {
                        SoundManager.Instance.PlaySound("ef_003");                    
                        // The new capacity is stored before the presenter update, so the
                        // SetInvenCount call below reads the new value.
                        Singleton<ModelManager>.Instance.UserStatusRecord.inventory_capacity.Value = ack.capacity;
                        InvenPresenter _invenPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<InvenPresenter>(UIManager.UILayer.MODAL_WINDOW);
                        _invenPresenter.ListRefresh();
                        _invenPresenter.SetInvenCount(Singleton<ModelManager>.Instance.InventoryRecords.Count, Singleton<ModelManager>.Instance.UserStatusRecord.inventory_capacity.Value);
                        Close();
                    },
                    ex =>
                    {
                        // The exception message is used as a localization key; the popup is not
                        // closed, so the player can try again or cancel.
                        SoundManager.Instance.PlaySound("ef_032");
                        MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())      
                                    , default, null).Subscribe();
                    },
                    true
                    );
            }
        }
    }
}
