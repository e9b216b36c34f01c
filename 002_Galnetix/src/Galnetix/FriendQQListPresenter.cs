using UnityEngine;

using System;
using System.Collections;

using MVP;
using UniRx;
using UniRx.Triggers;

namespace Galnetix {
	/// <summary>
	/// The grid is fed the platform-friends collection and is refreshed when its count changes.
	/// </summary>
	[RequireComponent(typeof(FriendQQEntityGridController))]
	public class FriendQQListPresenter : UIPresenter {
		FriendQQEntityGridController _gridController; // Y座標制御のためのグリッド管理クラス
#region UIPresenter implementation.

		/// <summary>
		/// Binding happens once per component. The refresh subscription is renewed on each open and
		/// released with the layout.
		/// </summary>
		public override IEnumerator OnLayoutBeforeOpen(bool asInstant) {
			if(_gridController == null) {
				_gridController = GetComponent<FriendQQEntityGridController>();
				_gridController.List = MonoSingleton<MsdkManager>.Instance.CurrentMyFriendsInfo;
			}

			MonoSingleton<MsdkManager>.Instance.CurrentMyFriendsInfo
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
