/*
 * Feeds the progressive mission grid. A pop gets a new entity presenter from the UI manager on the
 * ground layer, and a push hands the entity back through RemoveAsync.
 */
using UnityEngine;
using UniRx;
using MVP;

namespace Galnetix
{
	public class ProgressiveMissionEntityGridController : PoolingGrid<ProgressiveMissionEntityPresenter>
	{
		public override System.IObservable<ProgressiveMissionEntityPresenter> PopEntityAsync()
		{
			return MonoSingleton<UIManager>.Instance.GetAsync<ProgressiveMissionEntityPresenter>(UIManager.UILayer.GROUND);
		}

		public override System.IObservable<MonoPresenter> PushEntity(ProgressiveMissionEntityPresenter entity)
		{
			return MonoSingleton<UIManager>.Instance.RemoveAsync(entity, true, false);
		}
	}
}
