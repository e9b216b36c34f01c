/*
 * Supplies rows to a pooling grid. New rows come from UIManager on the GROUND layer without an
 * intro animation, and returned rows are removed through UIManager.
 */
using MVP;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Galnetix
{
	public class RankGridController : PoolingGrid<RankEntityPresenter> {
		public override IObservable<RankEntityPresenter> PopEntityAsync()
		{
			return MonoSingleton<UIManager>.Instance.GetAsync<RankEntityPresenter>(UIManager.UILayer.GROUND, runIntro: false);
		}

		public override IObservable<MonoPresenter> PushEntity(RankEntityPresenter entity)
		{
			return MonoSingleton<UIManager>.Instance.RemoveAsync(entity, true, false);
		}
	}
}
