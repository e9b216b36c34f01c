/*
 * Shows GameFriends in a FriendEntityGridController grid with every row in
 * GAME_FRIEND_HEART_SENDABLE_FORM, and refreshes the grid while the layout is open whenever the
 * collection's count changes.
 */
using MVP;
using System.Collections;
using UniRx;
using UnityEngine;

namespace Galnetix
{
    [RequireComponent(typeof(FriendEntityGridController))]
    public class FriendGameFriendListPresenter : UIPresenter
    {
        FriendEntityGridController _gridController = null;

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // The controller is looked up and given its list only on the first open; later opens
            // reuse it.
            if (_gridController == null)
            {
                _gridController = GetComponent<FriendEntityGridController>();
                _gridController.List = ModelManager.Instance.GameFriends;
            }

            _gridController.EntityMode = FriendEntityPresenter.EntityViewMode.GAME_FRIEND_HEART_SENDABLE_FORM;

            ModelManager.Instance.GameFriends.ObserveCountChanged().Subscribe(_ =>
            {
                _gridController.MarkAsRefresh();
            }).DisposeLayoutWith(this);

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }
    }
}
