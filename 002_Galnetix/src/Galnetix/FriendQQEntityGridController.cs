/*
 * Supplies and recycles rows for the platform friend grid: rows are fetched asynchronously from
 * the UI manager on the ground layer, and are handed back through its removal call.
 */
using UnityEngine;

using System;

using UniRx;
using UniRx.Triggers;
using MVP;

namespace Galnetix {
	public class FriendQQEntityGridController : PoolingGrid<FriendQQEntityPresenter> {
		public FriendQQEntityPresenter.EntityViewMode EntityMode { get; set; }

#region overrides member of the base class.

		/// <summary>
		/// Do stamps the current EntityMode onto each row before any subscriber receives it.
		/// </summary>
		public override IObservable<FriendQQEntityPresenter> PopEntityAsync() {
			return MonoSingleton<UIManager>.Instance.GetAsync<FriendQQEntityPresenter>(UIManager.UILayer.GROUND)
				.Do(p => p.mode.Value = EntityMode);
		}

		public override IObservable<MonoPresenter> PushEntity(FriendQQEntityPresenter entity) {
			return MonoSingleton<UIManager>.Instance.RemoveAsync(entity, true, false);
		}

#endregion
	}
}
