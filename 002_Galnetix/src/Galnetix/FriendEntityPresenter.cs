/*
 * A pooled grid row that shows one friend-list entry and wires its buttons to friend actions. Each
 * time the layout opens, a change of mode or of the row's _index triggers _onTargetChanged. That
 * method drops the old model and button subscriptions, picks the ModelManager collection for the
 * mode, binds the entry at Index to the name, heart and elapsed-time widgets, and shows only the
 * buttons of that mode. Both subscription groups are also held in _disposables. Click handlers
 * re-read the collection at Index when clicked, ask for confirmation, then send the matching
 * NetworkManager request and show any error message.
 */
using MVP;
using ixtaro;
using protocolib;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Galnetix
{
    public class FriendEntityPresenter : UIPresenterPoolingGridEntityBase
    {
        [TransformPath("UserImageBack/UserImage")] public Image userIconImage;
        [TransformPath("NameText")] public Text userNameText;
        [TransformPath("ElapsedTimeFromActiveText")] public Text elapsedTimeFromActiveText;

        [TransformPath("RemoveButton")][PlayAudioOnClick("ef_001")] public Button removeButton;
        [TransformPath("RemoveButton/Nomal/Text")][I18NFixture("REMOVE")] public TextMeshProUGUI removeButtonText;

        [TransformPath("CancelButton")][PlayAudioOnClick("ef_001")] public Button cancelButton;
        [TransformPath("CancelButton/Nomal/Text")][I18NFixture("CANCEL")] public TextMeshProUGUI cancelButtonText;

        [TransformPath("HeartButton")][PlayAudioOnClick("ef_001")] public Button heartButton;

        [TransformPath("DenyButton")][PlayAudioOnClick("ef_001")] public Button denyButton;
        [TransformPath("DenyButton/Nomal/Text")][I18NFixture("DENY")] public TextMeshProUGUI denyButtonText;

        [TransformPath("AcceptButton")][PlayAudioOnClick("ef_001")] public Button acceptButton;
        [TransformPath("AcceptButton/Nomal/Text")][I18NFixture("ACCEPT")] public TextMeshProUGUI acceptButtonText;

        [TransformPath("RequestButton")][PlayAudioOnClick("ef_001")] public Button requestButton;
        [TransformPath("RequestButton/Nomal/Text")][I18NFixture("REQUEST")] public TextMeshProUGUI requestButtonText;

        /// <summary>
        /// Selects which collection a row reads and which buttons it shows and handles; UNDEFINED
        /// binds no model, and both SNS modes have no collection in _subscribeModels.
        /// </summary>
        public enum EntityViewMode
        {
            UNDEFINED,
            GAME_FRIEND_HEART_SENDABLE_FORM,
            SNS_FRIEND_HEART_SENDABLE_FORM,
            SNS_FRIEND_INVITABLE_FORM,
            ACCEPTABLE_FORM,
            AWAITING_FORM,
            RECOMMENDATION_FORM,
        }

        /// <summary>
        /// Public so the owner can set it; once OnLayoutBeforeOpen has subscribed, a new Value that
        /// changes the combined key re-binds the row.
        /// </summary>
        public ReactiveProperty<EntityViewMode> mode = new ReactiveProperty<EntityViewMode>();

        /// <summary>
        /// Parent container that also holds the current model and button groups, so disposing it
        /// tears down both.
        /// </summary>
        CompositeDisposable _disposables = new CompositeDisposable();
        CompositeDisposable _buttonDisposables;
        /// <summary>
        /// Rebuilt on every target change; _modelDisposables stays null when the mode has no
        /// collection.
        /// </summary>
        CompositeDisposable _modelDisposables;

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // Keys on the XOR of the two hash codes, so a change of either value normally yields a
            // new key; for example ACCEPTABLE_FORM (underlying 4) with index 2 gives 4 ^ 2 = 6.
            // DistinctUntilChanged suppresses a repeat of the same key, so an unchanged row is not
            // rebuilt, and the subscription lasts only as long as the layout.
            mode
                .CombineLatest(_index, (l, r) => l.GetHashCode() ^ r.GetHashCode())
                .DistinctUntilChanged()
                .Subscribe(_ => _onTargetChanged())
                .DisposeLayoutWith(this);
            // Subscribes before the base open coroutine runs, then waits for that coroutine to
            // finish.
            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }

        void _onTargetChanged()
        {
            // Old model subscriptions go first, so the previous target stops writing to these
            // widgets before the new ones bind.
            _unsubscribeModels();
            _subscribeModels();

            // Buttons must be unsubscribed before re-subscribing; otherwise a reused row would
            // keep its previous handlers and one click would fire several actions.
            _unsubscribeButtons();
            _subscribeButtons();

            // Visibility follows mode alone: each button is shown in one mode only, so in
            // UNDEFINED and both SNS modes all six are hidden.
            removeButton.gameObject.SetActive(mode.Value == EntityViewMode.GAME_FRIEND_HEART_SENDABLE_FORM);
            heartButton.gameObject.SetActive(mode.Value == EntityViewMode.GAME_FRIEND_HEART_SENDABLE_FORM);

            denyButton.gameObject.SetActive(mode.Value == EntityViewMode.ACCEPTABLE_FORM);
            acceptButton.gameObject.SetActive(mode.Value == EntityViewMode.ACCEPTABLE_FORM);

            cancelButton.gameObject.SetActive(mode.Value == EntityViewMode.AWAITING_FORM);

            requestButton.gameObject.SetActive(mode.Value == EntityViewMode.RECOMMENDATION_FORM);
        }

        void _subscribeModels()
        {
            // With no mode there is nothing to bind, and _modelDisposables stays null from the
            // preceding unsubscribe.
            if (mode.Value == EntityViewMode.UNDEFINED) return;

            ReactiveCollection<ReactiveFriendInfo> collection = null;

            switch(mode.Value)
            {
            case EntityViewMode.ACCEPTABLE_FORM:
                collection = ModelManager.Instance.AcceptableFriends;
                break;
            case EntityViewMode.AWAITING_FORM:
                collection = ModelManager.Instance.AwaitingAcceptionFriends;
                break;
            case EntityViewMode.RECOMMENDATION_FORM:
                collection = ModelManager.Instance.FriendCandidates;
                break;
            case EntityViewMode.GAME_FRIEND_HEART_SENDABLE_FORM:
                collection = ModelManager.Instance.GameFriends;
                break;
            }

            // Modes without a case, the SNS ones, leave collection null and bind nothing.
            if (collection == null) return;

            _modelDisposables = new CompositeDisposable();

            // Seeds the stream with the current entry, or with null when Index is past the end
            // (Index 5 in a 3-item collection), then follows ObserveTouch for that Index.
            var observeInfo = collection
                .ObserveTouch(Index)
                .StartWith(Index < collection.Count ? collection[Index] : null);

            // The null filter skips an out-of-range seed; SelectMany follows the entry's reactive
            // nickname, so later renames also update the text.
            _modelDisposables.Add(
                observeInfo
                    .Where(info => info != null)
                    .SelectMany(info => info.nickname)
                    .Subscribe(name => { userNameText.text = name; })
            );

            // heartButton stays clickable only while the entry's can_send_coin value is true.
            _modelDisposables.Add(
                observeInfo
                    .Where(info => info != null)
                    .SelectMany(info => info.can_send_coin)
                    .Subscribe(isSendable => { heartButton.interactable = isSendable; })
            );

            // Polls every 0.2 seconds rather than waiting for a model event, because elapsed time
            // grows without one; ticks are skipped while Index is out of range.
            _modelDisposables.Add(
                Observable
                    .Interval(TimeSpan.FromSeconds(0.2f))
                    .Where(_ => collection.Count > Index)
                    .Subscribe(_ =>
                    {
                        ReactiveFriendInfo info = collection[Index];
                        // last_play_time holds a UTC timestamp, and subtracting it from server
                        // time gives the idle span; 3725 seconds, for example, formats as 1 hour,
                        // 2 minutes and 5 seconds.
                        var timespan = ServerTime.UtcNow - info.last_play_time.Value.FromUtcTimestamp();
                        elapsedTimeFromActiveText.text = _formatTheTime(timespan, "ELAPSED", "RIGHTNOW");
                    })
            );

            // Registering with the parent lets disposal of _disposables also end these streams.
            _disposables.Add(_modelDisposables);
        }

        /// <summary>
        /// Builds a localized span from the largest non-zero unit down: once a unit is non-zero,
        /// every smaller unit is printed even when zero, so 1 day 0 h 5 min 0 s gives day, hour,
        /// minute and second parts followed by the means text. Each unit key is looked up via I18N
        /// and filled with its count. A zero span, or a negative one whose components are all
        /// non-positive, prints only the rightNow text.
        /// </summary>
        string _formatTheTime(TimeSpan timeSpan, string means = "ELAPSED", string rightNow = "RIGHTNOW")
        {
            bool isFiltered = false;
            // isFiltered latches true; the isFiltered || short-circuit keeps it true and skips the
            // comparison for each smaller unit.
            string result = (isFiltered = timeSpan.Days > 0) ? string.Format(I18N.Get("{0}_DAY") , timeSpan.Days) + " " : string.Empty;
            result += (isFiltered || (isFiltered = timeSpan.Hours > 0)) ? string.Format(I18N.Get("{0}_HOUR" ), timeSpan.Hours) + " " : string.Empty;
            result += (isFiltered || (isFiltered = timeSpan.Minutes > 0)) ? string.Format(I18N.Get("{0}_MINUTE"), timeSpan.Minutes) + " " : string.Empty;
            result += (isFiltered || (isFiltered = timeSpan.Seconds > 0)) ? string.Format(I18N.Get("{0}_SECOND"), timeSpan.Seconds) + " " : string.Empty;
            result += (isFiltered) ? I18N.Get(means) : I18N.Get(rightNow);
            return result;
        }

        void _unsubscribeModels()
        {
            // Null means nothing is bound, either on the first call or after a mode without a
            // collection.
            if (_modelDisposables != null)
            {
                _modelDisposables.Dispose();
                _disposables.Remove(_modelDisposables);
                // Clearing the field keeps a later call from disposing the same group again.
                _modelDisposables = null;
            }
        }

        void _subscribeButtons()
        {
            // A fresh group is created for every mode; it stays empty for UNDEFINED and
            // SNS_FRIEND_INVITABLE_FORM.
            _buttonDisposables = new CompositeDisposable();
            switch (mode.Value)
            {
            // Both heart-sendable modes wire remove and heart identically, and the handlers read
            // GameFriends in either case.
            case EntityViewMode.SNS_FRIEND_HEART_SENDABLE_FORM:
                _buttonDisposables.Add(removeButton.OnClickAsObservable().Subscribe(_ => _onClickRemove()));
                _buttonDisposables.Add(heartButton.OnClickAsObservable().Subscribe(_ => _onClickHeart()));
                break;

            case EntityViewMode.GAME_FRIEND_HEART_SENDABLE_FORM:
                _buttonDisposables.Add(removeButton.OnClickAsObservable().Subscribe(_ => _onClickRemove()));
                _buttonDisposables.Add(heartButton.OnClickAsObservable().Subscribe(_ => _onClickHeart()));
                break;

            case EntityViewMode.ACCEPTABLE_FORM:
                _buttonDisposables.Add(denyButton.OnClickAsObservable().Subscribe(_ => _onClickDeny()));
                _buttonDisposables.Add(acceptButton.OnClickAsObservable().Subscribe(_ => _onClickAccept()));
                break;

            case EntityViewMode.AWAITING_FORM:
                _buttonDisposables.Add(cancelButton.OnClickAsObservable().Subscribe(_ => _onClickCancel()));
                break;

            case EntityViewMode.RECOMMENDATION_FORM:
                _buttonDisposables.Add(requestButton.OnClickAsObservable().Subscribe(_ => _onClickRequest()));
                break;
            }

            _disposables.Add(_buttonDisposables);
        }

        void _unsubscribeButtons()
        {
            if (_buttonDisposables != null)
            {
                // Unlike _unsubscribeModels, this leaves the field set; the next _subscribeButtons
                // overwrites it.
                _buttonDisposables.Dispose();
                _disposables.Remove(_buttonDisposables);
            }
        }

        /// <summary>
        /// The bound check runs at click time because the collection may have shrunk since the row
        /// was bound; an out-of-range Index does nothing.
        /// </summary>
        void _onClickRemove()
        {
            if (Index < ModelManager.Instance.GameFriends.Count)
            {
                var info = ModelManager.Instance.GameFriends[Index];
                // The entry is captured before the dialog, so the request targets it even if the
                // collection changes while confirmation is open.
                UIManager.Instance.ObserveConfirm(string.Format(I18N.Get("WOULD_YOU_REMOVE_FRIEND_{0}?"), info.nickname))
                    .Subscribe(isConfirmed => {
                        if(isConfirmed)
                        {
                            // Requests identify the friend by login_id, and success needs no local
                            // handling here.
                            FriendRemoveReq req = new FriendRemoveReq(info.login_id);
                            NetworkManager.Instance.RemoveFriend(
                                req,
                                ack => {},
                                ex => {
                                    Debug.LogError(ex);
                                    Debug.LogException(ex);
                                    // The exception message is used as an I18N key, and the
                                    // notification stream is subscribed with no callback.
                                    UIManager.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())).Subscribe();
                                },
                                true
                            );
                        }
                    });
            }
        }

        /// <summary>
        /// Same confirm-then-request flow as _onClickRemove, sending a friend coin to the
        /// GameFriends entry at Index.
        /// </summary>
        void _onClickHeart()
        {
            if (Index < ModelManager.Instance.GameFriends.Count)
            {
                var info = ModelManager.Instance.GameFriends[Index];
                UIManager.Instance.ObserveConfirm(string.Format(I18N.Get("WOULD_YOU_SEND_FRIENDCOIN_TO_{0}"), info.nickname))
                    .Subscribe(isConfirmed => {
                        if(isConfirmed)
                        {
                            SendFriendCoinReq req = new SendFriendCoinReq(info.login_id);
                            NetworkManager.Instance.SendFriendCoin(
                                req,
                                ack => {},
                                ex => {
                                    Debug.LogError(ex);
                                    Debug.LogException(ex);
                                    UIManager.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())).Subscribe();
                                },
                                true
                            );
                        }
                    });
            }
        }

        /// <summary>
        /// Same flow over AcceptableFriends, declining that sender's request.
        /// </summary>
        void _onClickDeny()
        {
            if (Index < ModelManager.Instance.AcceptableFriends.Count)
            {
                var info = ModelManager.Instance.AcceptableFriends[Index];
                UIManager.Instance.ObserveConfirm(string.Format(I18N.Get("WOULD_YOU_DENY_{0}'S_FRIEND_REQUEST?"), info.nickname))
                    .Subscribe(isConfirmed => {
                        if(isConfirmed)
                        {
                            FriendRequestDenyReq req = new FriendRequestDenyReq(info.login_id);
                            NetworkManager.Instance.FriendRequestDeny(
                                req,
                                ack => {},
                                ex => {
                                    Debug.LogError(ex);
                                    Debug.LogException(ex);
                                    UIManager.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())).Subscribe();
                                },
                                true
                            );
                        }
                    });
            }
        }

        /// <summary>
        /// Same flow over AwaitingAcceptionFriends, withdrawing the user's outgoing request.
        /// </summary>
        void _onClickCancel()
        {
            if (Index < ModelManager.Instance.AwaitingAcceptionFriends.Count)
            {
                var info = ModelManager.Instance.AwaitingAcceptionFriends[Index];
                UIManager.Instance.ObserveConfirm(string.Format(I18N.Get("WOULD_YOU_CANCEL_FRIEND_REQUEST_TO_{0}?"), info.nickname))
                    .Subscribe(isConfirmed => {
                        if(isConfirmed)
                        {
                            FriendRequestCancelReq req = new FriendRequestCancelReq(info.login_id);
                            NetworkManager.Instance.FriendRequestCancel(
                                req,
                                ack => {},
                                ex => {
                                    Debug.LogError(ex);
                                    Debug.LogException(ex);
                                    UIManager.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())).Subscribe();
                                },
                                true
                            );
                        }
                    });
            }
        }

        /// <summary>
        /// Same flow as _onClickDeny on the same collection, accepting the request instead.
        /// </summary>
        void _onClickAccept()
        {
            if (Index < ModelManager.Instance.AcceptableFriends.Count)
            {
                var info = ModelManager.Instance.AcceptableFriends[Index];
                UIManager.Instance.ObserveConfirm(string.Format(I18N.Get("WOULD_YOU_ACCEPT_{0}'S_FRIEND_REQUEST?"), info.nickname))
                    .Subscribe(isConfirmed => {
                        if(isConfirmed)
                        {
                            FriendRequestAcceptReq req = new FriendRequestAcceptReq(info.login_id);
                            NetworkManager.Instance.FriendRequestAccept(
                                req,
                                ack => {},
                                ex => {
                                    Debug.LogError(ex);
                                    Debug.LogException(ex);
                                    UIManager.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())).Subscribe();
                                },
                                true
                            );
                        }
                    });
            }
        }

        /// <summary>
        /// Same flow over FriendCandidates, sending a new friend request.
        /// </summary>
        void _onClickRequest()
        {
            if (Index < ModelManager.Instance.FriendCandidates.Count)
            {
                var info = ModelManager.Instance.FriendCandidates[Index];
                UIManager.Instance.ObserveConfirm(string.Format(I18N.Get("WOULD_YOU_REQUEST_FRIEND_REGISTER_TO_{0}?"), info.nickname))
                    .Subscribe(isConfirmed => {
                        if(isConfirmed)
                        {
                            FriendRequestReq req = new FriendRequestReq(info.login_id);
                            NetworkManager.Instance.FriendRequest(
                                req,
                                ack => {},
                                ex => {
                                    Debug.LogError(ex);
                                    Debug.LogException(ex);
                                    UIManager.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString())).Subscribe();
                                },
                                true
                            );
                        }
                    });
            }
        }
    }
}
