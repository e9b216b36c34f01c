/*
 * Binds the friend-candidates collection to the sibling grid controller on first open, sets the
 * row mode to the recommendation form, and marks the grid for refresh whenever the candidates
 * count changes, for as long as the layout lives.
 */
using UnityEngine;

using System;
using System.Collections;

using MVP;
using UniRx;
using UniRx.Triggers;

namespace Galnetix {
	[RequireComponent(typeof(FriendEntityGridController))]
	public class FriendRecommendListPresenter : MonoPresenter {

		FriendEntityGridController _gridController; // Y座標制御のためのグリッド管理クラス

#region UIPresenter implementation.

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant) {
			if(_gridController == null) {
				_gridController = GetComponent<FriendEntityGridController>();
				_gridController.List = ModelManager.Instance.FriendCandidates;
			}
			// This is reassigned on every open, not only on the first.
			_gridController.EntityMode = FriendEntityPresenter.EntityViewMode.RECOMMENDATION_FORM;

			ModelManager.Instance.FriendCandidates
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
