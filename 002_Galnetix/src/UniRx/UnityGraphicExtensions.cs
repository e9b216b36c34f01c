/*
 * Exposes a Graphic's dirty-layout, dirty-material and dirty-vertices callbacks as observables
 * that emit Unit each time the callback fires.
 */
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
	public static class UnityGraphicExtensions
	{
		public static IObservable<Unit> DirtyLayoutCallbackAsObservable(this Graphic graphic)
		{
			return Observable.Create<Unit>(observer =>
			{
				// Each subscription registers its own handler, and disposing it unregisters
				// exactly that handler instance, so several subscribers can share one Graphic.
				UnityAction registerHandler = () => observer.OnNext(Unit.Default);
				graphic.RegisterDirtyLayoutCallback(registerHandler);
				return Disposable.Create(() => graphic.UnregisterDirtyLayoutCallback(registerHandler));
			});
		}

		public static IObservable<Unit> DirtyMaterialCallbackAsObservable(this Graphic graphic)
		{
			return Observable.Create<Unit>(observer =>
			{
				UnityAction registerHandler = () => observer.OnNext(Unit.Default);
				graphic.RegisterDirtyMaterialCallback(registerHandler);
				return Disposable.Create(() => graphic.UnregisterDirtyMaterialCallback(registerHandler));
			});
		}

		public static IObservable<Unit> DirtyVerticesCallbackAsObservable(this Graphic graphic)
		{
			return Observable.Create<Unit>(observer =>
			{
				UnityAction registerHandler = () => observer.OnNext(Unit.Default);
				graphic.RegisterDirtyVerticesCallback(registerHandler);
				return Disposable.Create(() => graphic.UnregisterDirtyVerticesCallback(registerHandler));
			});
		}
	}
}
