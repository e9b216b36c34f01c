/*
 * Ties UI clicks to a presenter's control flag and runs a presenter's deploy sequence as a UniRx
 * pipeline. The click helpers turn each allowed click into a disposable that holds
 * IsHoldingControl at true until it is disposed. Deploy applies the args, waits for every
 * before-deploy routine and then, unless a cancellable presenter flagged IsDeployCancelled, calls
 * onTimeToDeploy and starts the before-open routines, broadcasting OnLayoutOpen after they finish.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MVP
{
	public static class MonoPresenterExtension
	{
		/// <summary>
		/// The disposable captures the IsHoldingControl property at click time; the caller must
		/// dispose it to reset the flag to false, and the UIToggle overload below has the same
		/// contract.
		/// </summary>
		public static IObservable<System.IDisposable> OnClickAsObservableUntilOn(this Button button, MonoPresenter target)
		{
			return button.OnClickAsObservableUntil(target.IsControllerable).Select(_ =>
			{
				var holder = target.IsHoldingControl;
				holder.Value = true;
				return Disposable.Create(() =>
				{
					holder.Value = false;
				});
			});
		}

		public static IObservable<System.IDisposable> OnClickAsObservableUntilOn(this UIToggle toggle, MonoPresenter target)
		{
			return toggle.OnClickAsObservableUntil(target.IsControllerable).Select(_ =>
			{
				var holder = target.IsHoldingControl;
				holder.Value = true;
				return Disposable.Create(() =>
				{
					holder.Value = false;
				});
			});
		}
		
		/// <summary>
		/// GetComponentsInChildren includes the root's own GameObject and, with true, inactive
		/// children; the result is lazy, so each enumeration searches again.
		/// </summary>
		public static IEnumerable<ILayoutBeforeDeployHandler> _getAllLayoutBeforeDeploy(MonoBehaviour root)
		{
			foreach(var behaviour in root.GetComponentsInChildren<MonoBehaviour>(true).Where(comp => comp is ILayoutBeforeDeployHandler))
			{
				yield return behaviour as ILayoutBeforeDeployHandler;
			}
		}

		public static IEnumerable<ILayoutBeforeOpenHandler> _getAllLayoutBeforeOpen(MonoBehaviour root)
		{
			foreach(var behaviour in root.GetComponentsInChildren<MonoBehaviour>(true).Where(comp => comp is ILayoutBeforeOpenHandler))
			{
				yield return behaviour as ILayoutBeforeOpenHandler;
			}
		}

		/// <summary>
		/// Emits the presenter, or null when the deploy was cancelled, without waiting for the
		/// before-open routines or the OnLayoutOpen broadcast, which run on a separate
		/// subscription.
		/// </summary>
		public static IObservable<MonoPresenter> Deploy(this MonoPresenter target, Action onTimeToDeploy, MonoPresenter relatedPresenter = null, PresenterArgs args = null, bool runIntro = true)
		{
			return Observable.Return(target, Scheduler.Immediate)
				.Do(presenter =>
				{
					presenter.BareArgs = args;
					presenter.RelatedPresenter = relatedPresenter;
					presenter.UnholdControl();
				})
				.SelectMany(presenter =>
				{
					// Clearing the flag first means only a value set later, such as during the
					// before-deploy routines, cancels the check below.
					if(presenter is ILayoutDeployCancellable) (presenter as ILayoutDeployCancellable).IsDeployCancelled = false;
					
					var possibleRoutineList = _getAllLayoutBeforeDeploy(presenter).Select(comp => comp.OnLayoutBeforeDeploy().ToObservable());

					if(possibleRoutineList.Any())
					{
						return Observable.WhenAll(possibleRoutineList).AsUnitObservable();
					}

					return Observable.Return(Unit.Default, Scheduler.Immediate);
				}, (obj, ev) => obj)
				.Select(presenter =>
				{
					if(!(presenter is ILayoutDeployCancellable) || (!(presenter as ILayoutDeployCancellable).IsDeployCancelled))
					{
						onTimeToDeploy();
						var possibleRoutineList = _getAllLayoutBeforeOpen(presenter).Select(comp => comp.OnLayoutBeforeOpen(!runIntro).ToObservable());
						IObservable<Unit> listProcess = null;

						if(possibleRoutineList.Any())
						{
							listProcess = Observable.WhenAll(possibleRoutineList).AsUnitObservable();
						}
						else
						{
							// With no before-open handlers the chain still completes, so
							// OnLayoutOpen is broadcast anyway.
							listProcess = Observable.Return(Unit.Default, Scheduler.MainThread);
						}

						// DelayFrame(1) pushes the broadcast to the frame after all before-open
						// routines complete.
						listProcess
							.DelayFrame(1)
							.Do(_ =>
							{
								presenter.BroadcastMessage("OnLayoutOpen", SendMessageOptions.DontRequireReceiver);
							})
							.Subscribe();

						return presenter;
					}
					else
					{
						return null;
					}
				});
			;
		}
	}
}
