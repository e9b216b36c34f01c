/*
 * Binds the SNS friends collection to the sibling grid controller on first open and sets the row
 * mode to the SNS heart-sendable form. The grid is marked for refresh whenever the game-friends
 * collection's count changes, through a subscription that is disposed with the layout.
 */
using UnityEngine;

using System;
using System.Collections;

using MVP;
using UniRx;
using UniRx.Triggers;

namespace Galnetix {
	[RequireComponent(typeof(FriendEntityGridController))]
	public class FriendSnsFriendListPresenter : MonoPresenter {

		FriendEntityGridController _gridController; // Y座標制御のためのグリッド管理クラス

#region UIPresenter implementation.

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant) {
			if(_gridController == null) {
				_gridController = GetComponent<FriendEntityGridController>();
				_gridController.List = ModelManager.Instance.SNSFriends;
			}
			// This is set outside the first-open check, so it is reapplied on every open.
			_gridController.EntityMode = FriendEntityPresenter.EntityViewMode.SNS_FRIEND_HEART_SENDABLE_FORM;

			ModelManager.Instance.GameFriends
				.ObserveCountChanged()
				.Subscribe(_ => {
					_gridController.MarkAsRefresh();
				})
				.DisposeLayoutWith(this)
				;

			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
		}

#endregion
	} // @end class
} // @end namespace
