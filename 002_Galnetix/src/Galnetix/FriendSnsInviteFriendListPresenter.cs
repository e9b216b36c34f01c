/*
 * Binds the game-friends collection to the sibling grid controller on first open, sets the row
 * mode to the SNS heart-sendable form on every open, and marks the grid for refresh whenever that
 * collection's count changes, until the layout is disposed.
 */
using UnityEngine;

using System;
using System.Collections;

using MVP;
using UniRx;
using UniRx.Triggers;

namespace Galnetix {
	[RequireComponent(typeof(FriendEntityGridController))]
	public class FriendSnsInviteFriendListPresenter : MonoPresenter {

		FriendEntityGridController _gridController; // Y座標制御のためのグリッド管理クラス

#region UIPresenter implementation.

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant) {
			if(_gridController == null) {
				_gridController = GetComponent<FriendEntityGridController>();
				_gridController.List = ModelManager.Instance.GameFriends;
			}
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
