/*
 * Lists friends awaiting acceptance through a required FriendEntityGridController bound to
 * ModelManager's AwaitingAcceptionFriends.
 */
using System.Collections;
using MVP;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Galnetix
{
    [RequireComponent(typeof(FriendEntityGridController))]
    public class FriendAwaitingAcceptionListPresenter : UIPresenter
    {
        FriendEntityGridController _gridController = null;

        public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
        {
            // Only the first open looks up the controller and binds the list; later opens reuse
            // the binding.
            if (_gridController == null)
            {
                _gridController = GetComponent<FriendEntityGridController>();
                _gridController.List = Singleton<ModelManager>.Instance.AwaitingAcceptionFriends;
            }
            _gridController.EntityMode = FriendEntityPresenter.EntityViewMode.AWAITING_FORM;
            // Any change in the list's count marks the grid for refresh, and this subscription
            // lives only as long as the layout.
            Singleton<ModelManager>.Instance.AwaitingAcceptionFriends.ObserveCountChanged().Subscribe(_ =>
            {
                _gridController.MarkAsRefresh();
            }).DisposeLayoutWith(this);

            yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
        }
    }
}
