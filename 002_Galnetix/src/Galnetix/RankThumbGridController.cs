/*
 * Supplies pooled rank thumbnail rows. Each RankThumbEntityPresenter is obtained asynchronously
 * from the UIManager on the GROUND layer and removed through it when pushed back.
 */
namespace Galnetix
{
    using MVP;
    using System;
    using UniRx;
    using UnityEngine;

    public class RankThumbGridController : PoolingGrid<RankThumbEntityPresenter>
    {
        /// <summary>
        /// Bound to the RankPresenter on this controller's own transform.
        /// </summary>
        [TransformPath(".")]
        public RankPresenter presenter;

        public override IObservable<RankThumbEntityPresenter> PopEntityAsync() => 
            MonoSingleton<UIManager>.Instance.GetAsync<RankThumbEntityPresenter>(UIManager.UILayer.GROUND, null, null, null, true);

        public override IObservable<MonoPresenter> PushEntity(RankThumbEntityPresenter entity) => 
            MonoSingleton<UIManager>.Instance.RemoveAsync(entity, true, false);
    }
}
