/*
 * Supplies the mail grid's pooled rows. Each new MailEntityPresenter is requested asynchronously
 * from the UIManager on the GROUND layer, and each returned row is removed through the same
 * manager.
 */
namespace Galnetix
{
    using MVP;
    using System;
    using UniRx;
    using UnityEngine;

    public class MailboxGridController : PoolingGrid<MailEntityPresenter>
    {
        public override IObservable<MailEntityPresenter> PopEntityAsync() => 
            MonoSingleton<UIManager>.Instance.GetAsync<MailEntityPresenter>(UIManager.UILayer.GROUND, null, null, null, true);

        public override IObservable<MonoPresenter> PushEntity(MailEntityPresenter entity) => 
            MonoSingleton<UIManager>.Instance.RemoveAsync(entity, true, false);
    }
}
