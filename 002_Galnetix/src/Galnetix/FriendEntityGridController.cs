/*
 * Supplies the friend grid's pooled entries through UIManager: each popped presenter is created on
 * the ground layer, and each pushed one is removed.
 */
using MVP;
using UnityEngine;
using UniRx;

namespace Galnetix
{
    public class FriendEntityGridController : PoolingGrid<FriendEntityPresenter>
    {
        public FriendEntityPresenter.EntityViewMode EntityMode { get; set; }

        public override System.IObservable<FriendEntityPresenter> PopEntityAsync()
        {
            // Do stamps the grid's current EntityMode onto each presenter before any subscriber
            // receives it.
            return MonoSingleton<UIManager>.Instance.GetAsync<FriendEntityPresenter>(UIManager.UILayer.GROUND).Do(p => p.mode.Value = EntityMode);
        }

        public override System.IObservable<MonoPresenter> PushEntity(FriendEntityPresenter entity)
        {
            return MonoSingleton<UIManager>.Instance.RemoveAsync(entity, true, false);
        }
    }
}
