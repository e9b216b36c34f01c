/*
 * Runs the mailbox screen opened over the lobby: a tab toggle picks which mail list feeds the
 * pooled grid, a counter shows the list size, and a button receives all mail in the current box.
 * Before deploy, the presenter waits for login and then follows tab changes, swapping the grid's
 * list and its count subscription each time. Opening takes over the parent's header and footer and
 * saves the previous header layout, which closing restores. The back button removes the screen and
 * shows the lobby views again. After close, pooled mail entry presenters are truncated one frame
 * later.
 */
using ixtaro;
using protocolib;
using System;
using System.Collections;
using System.Linq;
using MVP;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Galnetix
{
    [RequirePresenter(typeof(MailEntityPresenter))]
    public class MailboxPresenter : AnimatorPresenterBase<LobbyScene>, ILayoutBeforeDeployHandler
    {
        [Watch][TransformPath("AniRoot/TabButtons")] public UIToggleGroup mailboxToggleGroup;
        [Watch][TransformPath("AniRoot/MailCount")] public TMPro.TextMeshProUGUI mailCountText;
        [Watch][TransformPath("AniRoot/TabButtons/SystemMail"), PlayAudioOnClick("ef_001")] public UIToggle systemMailToggle;
        [Watch][TransformPath("AniRoot/TabButtons/FriendsMail"), PlayAudioOnClick("ef_001")] public UIToggle friendMailToggle;
        [Watch][TransformPath("AniRoot/ReceiveAllButton"), PlayAudioOnClick("ef_001")] public Button receiveAllButton;

        [I18NFixture("MAIL:SYSTEM_MAILS")][TransformPath("AniRoot/TabButtons/SystemMail/MText_FriendsMail_Off", "AniRoot/TabButtons/SystemMail/MText_FriendsMail_On")] public TMPro.TextMeshProUGUI[] systemMailTabLabels;
        [I18NFixture("MAIL:FRIEND_MAILS")][TransformPath("AniRoot/TabButtons/FriendsMail/MText_SystemMail_Off", "AniRoot/TabButtons/FriendsMail/MText_SystemMail_On")] public TMPro.TextMeshProUGUI[] friendMailTabLabels;
        [I18NFixture("MAIL:RECEIVE_ALL")][TransformPath("AniRoot/ReceiveAllButton/Nomal/Label")] public TMPro.TextMeshProUGUI receiveAllButtonLabel;

        [Watch][TransformPath(".")] public MailboxGridController gridController;
        [Watch][TransformPath("AniRoot/TabButtons")] public GridLayoutGroup tabLayoutGroup;

        /// <summary>
        /// Count subscription for the list currently shown; it is replaced on every tab change so
        /// only one stays live.
        /// </summary>
        IDisposable _subscribingList = null;

        /// <summary>
        /// Header layout captured in OnLayoutBeforeOpen and reapplied in OnLayoutBeforeClose.
        /// </summary>
        HeaderPresenter.HeaderPartsType[] _restoreHeaderConfigureOnClose;

        public override string PauserHandle
        {
            get
            {
                return "MODAL";
            }
        }
        
        public override IEnumerator OnLayoutBeforeDeploy()
        {
            // Base deploy runs first. The subscription that follows takes only the first true
            // IsLogin value, then switches to tab changes with repeats of the same toggle dropped,
            // and is tied to the layout's lifetime.
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeDeploy());

            // ToggleのOn/OffでGrid描画データを切り替える
            MVP.Singleton<ModelManager>.Instance.IsLogin
                .Where(isLogin => isLogin)
                .First()
                .SelectMany(_ => mailboxToggleGroup.ObserveToggleChanged().DistinctUntilChanged())
                .Subscribe(toggle => _onListChanged(toggle))
                .DisposeLayoutWith(this)
                ;

        }

        public void OnLayoutClose()
        {
            // Truncation of MailEntityPresenter instances is deferred to the next Update frame
            // rather than run inside this close callback.
            Observable.NextFrame(FrameCountType.Update)
                    .Subscribe(_ =>
                    {
                        MonoSingleton<PresenterManager>.Instance.TruncateSpecifiedType(typeof(MailEntityPresenter));
                    }
                );
        }

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // Header, footer and background changes are made only when a parent exists; without
            // one, only the receive-all button is wired.
            if (Parent != null)
            {
                // 親のHeaderの見た目を保存し変更する
                _restoreHeaderConfigureOnClose = Parent.headerPresenter.GetCurrentConfigure();
                Parent.headerPresenter.UpdateLayout(new[] {
                    HeaderPresenter.HeaderPartsType.BACK_BUTTON,
                    HeaderPresenter.HeaderPartsType.TITLE,
                    HeaderPresenter.HeaderPartsType.CLOVER,
                    HeaderPresenter.HeaderPartsType.LUCCI,
                    HeaderPresenter.HeaderPartsType.CASH,
                    HeaderPresenter.HeaderPartsType.FRIENDSHIP
                });
                Parent.headerPresenter.titleLabel.text = I18N.Get("MAILBOX");

                // Header UIとしてBackButtonを設定しておく
                Parent.headerPresenter.AddBackButtonCoroutineEventListener(Parent, _closeAction())
                    .DisposeLayoutWith(this);

                // Lobby Footerを非表示にする
                Parent.footerPresenter.gameObject.SetActive(false);

                Parent.headerPresenter.SetTitleWidth(300);
                Parent.SetBackground(true);
            }

            // ReceiveAllButtonに押した時の処理を実装
            this.AddOnClickCoroutine(this.receiveAllButton, this._onClickReceiveAll);

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }

        /// <summary>
        /// Reads Parent directly and reuses the header layout saved on open, so it expects
        /// OnLayoutBeforeOpen to have run with a parent.
        /// </summary>
        public override IEnumerator OnLayoutBeforeClose(bool asInstant, bool asDestroyImmediate)
        {
            // 親のを戻す
            Parent.headerPresenter.UpdateLayout(_restoreHeaderConfigureOnClose);

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));
        }

        IEnumerator _closeAction()
        {
            // Waits until this screen is removed before reactivating the lobby views. Each lookup
            // is optional and is skipped when no presenter is returned for its layer.
            yield return UI.RemoveAsync(this).StartAsCoroutine();

            // Lobby Footerを再表示する
            Parent.footerPresenter.gameObject.SetActive(true);

            var lobbyPresenter = UI.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND);
            if (lobbyPresenter != null)
            {
                lobbyPresenter.gameObject.SetActive(true);
                lobbyPresenter._updateConnectionTimeRewardAnimation(true);
                lobbyPresenter._updateConnectionTimeRewardAnimation(false);
            }
            var characterStandPresenter = UI.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND);
            if (characterStandPresenter != null)
            {
                characterStandPresenter.gameObject.SetActive(true);
                characterStandPresenter.Refresh(true);
            }
            var rankPresenter = UI.GetFloatingPresenter<RankPresenter>(UIManager.UILayer.MODAL_WINDOW);
            if(rankPresenter != null)
            {
                rankPresenter.gameObject.SetActive(true);
            }

        }

        public void _onListChanged(UIToggle toggle)
        {
            ReactiveCollection<MailRecord> reactiveCollection = null;
            // Only friendMailToggle is tested, so any other toggle, including systemMailToggle,
            // selects the system mail list.
            if (toggle == friendMailToggle)
            {
                // 未実装の為nullを指定
                reactiveCollection = null;
            }
            else
            {
                reactiveCollection = MonoPresenter.Models.MailsRecord;
            }


            // The previous count subscription is detached from the layout and disposed before the
            // list is swapped, so counts from the old list stop updating the text.
            if(_subscribingList != null)
            {
                _subscribingList.CancelDisposeLayoutWith(this);
                _subscribingList.Dispose();
            }
            gridController.List = reactiveCollection;
            gridController.MarkAsRefresh();
            
            if(reactiveCollection != null)
            {
                // StartWith pushes the current count at once, so the counter is correct before any
                // change: a list of 37 mails shows "37 / 100". With a null list no subscription is
                // made, and the text keeps its last value.
                _subscribingList = reactiveCollection.ObserveCountChanged()
                    .StartWith(reactiveCollection.Count)
                    .Subscribe(count =>
                    {
                        gridController.MarkAsRefresh();
                        this.mailCountText.text = string.Format("{0} / 100", count);
                    }).DisposeLayoutWith(this);
            }
        }

        IEnumerator _onClickReceiveAll()
        {
            // The box type follows the focused tab, and any focus other than friendMailToggle
            // sends MBT_SYSTEM.
            var boxType = ixtaro.MailBoxType.MBT_SYSTEM;
            if(mailboxToggleGroup.Focus == friendMailToggle)
            {
                boxType = ixtaro.MailBoxType.MBT_USER;
            }

            // An empty or null list ends here with a message and no request. Because the friend
            // tab sets a null list, pressing the button on that tab always ends here.
            if (gridController.List == null || gridController.List.Count == 0)
            {
                // アイテムがないことを伝える
                UI.MessageWindow(
                    string.Format(I18N.Get("MAIL:YOU_DONT_HAVE_ANY_ITEMS_ON_MAILBOX")),
                    null);

                yield break;
            }
            // The character obtaining display is disabled for the request and is enabled again
            // only when the player closes the success or error message window.
            CharacterObtainingReactor.IsAbleToShow.Value = false;
            yield return Observable.Create<SCMailReceive>(observer =>
            {
                return MonoSingleton<NetworkManager>.Instance.ReceiveMailAll(boxType, observer.OnNext, observer.OnError);
            })
            .First()
            .StartAsCoroutine(ack =>
            {
                UI.MessageWindow(
                    string.Format(I18N.Get("MAIL:YOU_HAVE_RECEIVED_ALL_OF_THE_ITEMS")),
                    () => CharacterObtainingReactor.IsAbleToShow.Value = true);
            },
            ex =>
            {
                Debug.LogException(ex);
                Debug.LogError(ex);

                // The error message is used as an I18N key for the text shown.
                UI.MessageWindow(I18N.Get(ex.Message), () => CharacterObtainingReactor.IsAbleToShow.Value = true);
            });
        }
    }
}
