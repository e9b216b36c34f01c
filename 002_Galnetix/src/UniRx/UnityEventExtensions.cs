/*
 * Turns UnityEvents with zero to four arguments into observables through Observable.FromEvent.
 * Each subscription wraps the observer's callback in a matching UnityAction, adds it as a
 * listener, and removes that same listener when the subscription is disposed. Multi-argument
 * events are packed into one Tuple per invocation, and the argument-less event emits Unit.
 */
using UnityEngine.Events;

namespace UniRx
{
	public static class UnityEventExtensions
	{
		/// <summary>
		/// Each subscriber gets its own wrapped listener, so disposing one subscription leaves the
		/// others attached.
		/// </summary>
		public static IObservable<Unit> AsObservable(this UnityEvent unityEvent)
		{
			var dummy = 0;
			return Observable.FromEvent<UnityAction>(h =>
			{
				dummy.GetHashCode();
				return new UnityAction(h.Invoke);
			},
			h => unityEvent.AddListener(h),
			h => unityEvent.RemoveListener(h));
		}

		public static IObservable<T> AsObservable<T>(this UnityEvent<T> unityEvent)
		{
			var dummy = 0;
			return Observable.FromEvent<UnityAction<T>, T>(h =>
			{
				dummy.GetHashCode();
				return new UnityAction<T>(h.Invoke);
			},
			h => unityEvent.AddListener(h),
			h => unityEvent.RemoveListener(h));
		}

		/// <summary>
		/// Arguments arrive as separate values and are packed into one Tuple per call, because the
		/// observer takes a single value.
		/// </summary>
		public static IObservable<Tuple<T0, T1>> AsObservable<T0, T1>(this UnityEvent<T0, T1> unityEvent)
		{
			var dummy = 0;
			return Observable.FromEvent<UnityAction<T0, T1>, Tuple<T0, T1>>(h =>
			{
				return new UnityAction<T0, T1>((t0, t1) =>
				{
					dummy.GetHashCode();
					h(Tuple.Create(t0, t1));
				});
			},
			h => unityEvent.AddListener(h),
			h => unityEvent.RemoveListener(h));
		}

		public static IObservable<Tuple<T0, T1, T2>> AsObservable<T0, T1, T2>(this UnityEvent<T0, T1, T2> unityEvent)
		{
			var dummy = 0;
			return Observable.FromEvent<UnityAction<T0, T1, T2>, Tuple<T0, T1, T2>>(h =>
			{
				return new UnityAction<T0, T1, T2>((t0, t1, t2) =>
				{
					dummy.GetHashCode();
					h(Tuple.Create(t0, t1, t2));
				});
			},
			h => unityEvent.AddListener(h),
			h => unityEvent.RemoveListener(h));
		}

		public static IObservable<Tuple<T0, T1, T2, T3>> AsObservable<T0, T1, T2, T3>(this UnityEvent<T0, T1, T2, T3> unityEvent)
		{
			var dummy = 0;
			return Observable.FromEvent<UnityAction<T0, T1, T2, T3>, Tuple<T0, T1, T2, T3>>(h =>
			{
				return new UnityAction<T0, T1, T2, T3>((t0, t1, t2, t3) =>
				{
					dummy.GetHashCode();
					h(Tuple.Create(t0, t1, t2, t3));
				});
			},
			h => unityEvent.AddListener(h),
			h => unityEvent.RemoveListener(h));
		}
	}
}
