/*
 * Binds the game-friends collection to the sibling grid controller the first time the layout
 * opens, then on every open subscribes so that each change in that collection's count marks the
 * grid for refresh; the subscription is disposed together with the layout.
 */
using UnityEngine;

using System;
using System.Collections;

using MVP;
using UniRx;
using UniRx.Triggers;

namespace Galnetix {
	[RequireComponent(typeof(FriendEntityGridController))]
	[RequirePresenter(typeof(FriendEntityPresenter))]
	public class FriendListPresenter : UIPresenter {

		FriendEntityGridController _gridController; // Y座標制御のためのグリッド管理クラス
		CompositeDisposable _disposable;

#region UIPresenter implementation.

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant) {
			if(_gridController == null) {
				_gridController = GetComponent<FriendEntityGridController>();
				_gridController.List = ModelManager.Instance.GameFriends;
			}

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
