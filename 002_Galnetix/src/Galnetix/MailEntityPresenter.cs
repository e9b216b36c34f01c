/*
 * Renders one pooled row of a mail list. On each entity change it reads the MailRecord at its grid
 * Index to fill in the sender, the message and the item icon. While its layout is open, a
 * once-per-second tick recomputes the remaining store time from the record's expiry and the
 * server's UTC time. Pressing receive sends a request for that one mail, refreshes the grid on
 * success and shows the obtained items, holding back character-obtaining popups until the item
 * window closes. The grid list and Index are shared with the owning grid controller and are read
 * again at every tick and click.
 */
namespace Galnetix
{
    using ixtaro;
    using MVP;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using TMPro;
    using UniLinq;
    using UniRx;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class MailEntityPresenter : UIPresenterPoolingGridEntityBase
    {
        [TransformPath("UserImage/Icon")]
        public UnityEngine.UI.Image iconImage;
        [TransformPath("RightBack/Mail_Image/Image")]
        public UnityEngine.UI.Image itemIconImage;
        [TransformPath("RightBack/StoreTimeText")]
        public UnityEngine.UI.Text storeTimeText;
        [TransformPath("Name")]
        public UnityEngine.UI.Text userNameText;
        [TransformPath("RightBack/StoreTimeLabel"), I18NFixture("STORE_TIME")]
        public TextMeshProUGUI storeTimeLabel;
        [TransformPath("RightBack/StoreTimeText")]
        public UnityEngine.UI.Text storeTimeValueText;
        [TransformPath("Message")]
        public TextMeshProUGUI messageText;
        [TransformPath("RightBack/ReceiveButton"), PlayAudioOnClick("ef_001")]
        public UnityEngine.UI.Button receiveButton;
        [TransformPath(new string[] { "RightBack/ReceiveButton/Disabled/Label", "RightBack/ReceiveButton/Nomal/Label" }), I18NFixture("RECEIVE")]
        public TextMeshProUGUI[] receiveButtonLabel;

        /// <summary>
        /// Registers the receive click handler before running the base open sequence. The timer is
        /// started only if the Unity object still exists when the base coroutine returns, because
        /// `this != null` is false for a destroyed component.
        /// </summary>
        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            this.AddOnClickCoroutine(this.receiveButton, this._onClickReceive);
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
            if (this != null)
            {
                // StartWith emits one Unit at once, so the countdown text is filled as soon as the
                // row opens rather than after the first second; the subscription is released
                // through DisposeLayoutWith(this).
                Observable.StartWith<Unit>(Observable.Interval(TimeSpan.FromSeconds(1.0)).AsUnitObservable<long>(), Unit.Default).Subscribe<Unit>(delegate (Unit _) {
                    this._onTimeTick();
                }).DisposeLayoutWith(this);
            }
        }

        public void _onTimeTick()
        {
            // The pooled entity's Index can be past the end of a list that has shrunk or is unset,
            // so the tick does nothing then instead of indexing out of range.
            if ((base.GridController.List != null) && (base.GridController.List.Count > base.Index))
            {
                protocolib.MailRecord record = base.GridController.List[base.Index] as protocolib.MailRecord;
                // Once the expiry has passed the difference is negative, so every branch of
                // _formatTheTime is skipped and the text becomes the soon label.
                this.storeTimeValueText.text = this._formatTheTime(record.dt_expire_date - ServerTime.UtcNow, "REMAINDER", "SOON");
            }
        }

        /// <summary>
        /// Only the largest positive unit is shown: 2 days 5 hours gives the day string for 2, and
        /// 0 days 3 hours 10 minutes gives the hour string for 3. When a unit is chosen, the means
        /// label is appended. Otherwise str stays empty and the result is a leading space followed
        /// by the soon label.
        /// </summary>
        private string _formatTheTime(TimeSpan timeSpan, string means = "REMAINDER", string soon = "SOON")
        {
            string str = string.Empty;
            bool hasTimeLeft = false;
            if ((hasTimeLeft = timeSpan.Days > 0))
            {
                str = string.Format(I18N.Get("{0}_DAY"), timeSpan.Days);
            }
            else if (hasTimeLeft || (hasTimeLeft = timeSpan.Hours > 0))
            {
                str = string.Format(I18N.Get("{0}_HOUR"), timeSpan.Hours);
            }
            else if (hasTimeLeft || (hasTimeLeft = timeSpan.Minutes > 0))
            {
                str = string.Format(I18N.Get("{0}_MINUTE"), timeSpan.Minutes);
            }
            else if (hasTimeLeft || (hasTimeLeft = timeSpan.Seconds > 0))
            {
                str = string.Format(I18N.Get("{0}_MINUTE"), timeSpan.Minutes);
            }
            str = string.Format("{0} {1}", str, !hasTimeLeft ? I18N.Get(soon) : I18N.Get(means));
            return str;
        }

        /// <summary>
        /// The record at Index is read when the click runs, so the request is for whichever mail
        /// this pooled entity shows at that moment.
        /// </summary>
        public IEnumerator _onClickReceive()
        {
            protocolib.MailRecord item_info = base.GridController.List[base.Index] as protocolib.MailRecord;
            // Character obtaining popups are held back until the item window closes; on error this
            // flag is restored at once.
            CharacterObtainingReactor.IsAbleToShow.Value = false;
            CSMailReceive cs = new CSMailReceive {
                mailbox_type = MailBoxType.MBT_ALL
            };
            cs.mail_id_list.Add(item_info.mail_id);
            // Observable.Create turns the callback-based ReceiveMail into an observable, and First
            // takes its first value, so the coroutine resumes after one success or error callback.
            yield return Observable.Create<SCMailReceive>(ob => MonoSingleton<NetworkManager>.Instance.ReceiveMail(cs, ob.OnNext, ob.OnError, true)).First<SCMailReceive>().StartAsCoroutine<SCMailReceive>(delegate (SCMailReceive ack) {
                this.GridController.MarkAsRefresh();
                // Each entry of ack.mail_list becomes one popup item, so a reply that lists
                // several mails shows them all in one window. The window's close callback sets
                // IsAbleToShow back to true.
                GetItemPopupData[] datas = (from mail in ack.mail_list select new GetItemPopupData(mail.item.item_id, mail.item.item_count, mail.item.class_id)).ToArray<GetItemPopupData>();
                UIPresenter.UI.GetItemWindow(datas, delegate {
                    CharacterObtainingReactor.IsAbleToShow.Value = true;
                }, string.Empty, string.Empty, GET_ITEM_SOUND_TYPE.NORMAL);
            }, delegate (Exception ex) {
                Debug.LogException(ex);
                Debug.LogError(ex);
                // The flag is restored here because no item window opens on failure. The exception
                // message is used as an I18N key for the text shown to the player.
                CharacterObtainingReactor.IsAbleToShow.Value = true;
                UIPresenter.UI.MessageWindow(I18N.Get(ex.Message), null, null);
            }, default);
        }

        public override void OnEntityChanged(int index)
        {
            base.OnEntityChanged(index);
            // Only a ReactiveCollection of MailRecord is read; with any other list type the row
            // keeps its previous texts and sprite.
            if (base.GridController.List is ReactiveCollection<protocolib.MailRecord>)
            {
                protocolib.MailRecord record = base.GridController.List[index] as protocolib.MailRecord;
                int item_id = record.item_id;
                int item_count = record.item_count;
                ItemMaster master = ItemMasterController.Get(Models.ItemsMaster, item_id);
                // The arguments are passed as name, then count, and the key's placeholders decide
                // where each appears in the localized sentence.
                this.messageText.text = string.Format(I18N.Get("MAIL:YOU_HAVE_RECEIVED_{1}_OF_{0}"), master.name, item_count);
                this.userNameText.text = record.from;
                this.itemIconImage.sprite = null;
                if (record != null)
                {
                    this.itemIconImage.sprite = MonoSingleton<MItemSpriteManager>.Instance.GetSpriteByItemId(record.item_id);
                }
            }
        }

        public override string PauserHandle =>
            "MODAL";
    }
}
