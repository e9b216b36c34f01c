using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// Rx operators of the client: gating a stream by a pauser stream, timing out with a message, and
/// throttling clicks.
/// </summary>
public static class ObservableExtensionsEx
{
	/// <summary>
	/// Passes values only while the pauser's last value is true; values that arrive while paused
	/// are dropped. initialState applies until the pauser emits.
	/// </summary>
	public static IObservable<T> Pausable<T>(this IObservable<T> source, IObservable<bool> pauser, bool initialState = false)
	{
		return Observable.Create<T>(observer =>
		{
			var gate = new object();
			var isRunning = initialState;
			var pauserSubscription = pauser.Subscribe(value => { lock (gate) isRunning = value; }, observer.OnError);
			var sourceSubscription = source.Subscribe(value =>
			{
				bool running;
				lock (gate) running = isRunning;
				if (running)
					observer.OnNext(value);
			}, observer.OnError, observer.OnCompleted);
			return new CompositeDisposable(pauserSubscription, sourceSubscription);
		});
	}

	/// <summary>
	/// Pauses while the pauser's last value is true; the reverse of Pausable.
	/// </summary>
	public static IObservable<T> PausableReversed<T>(this IObservable<T> source, IObservable<bool> pauser, bool initialPaused = false)
	{
		return source.Pausable(pauser.Select(isPaused => !isPaused), !initialPaused);
	}

	/// <summary>
	/// As Pausable, but values that arrive while paused are kept and sent, in order, as soon as
	/// the pauser turns true. A completion while paused waits for them.
	/// </summary>
	public static IObservable<T> PausableBuffered<T>(this IObservable<T> source, IObservable<bool> pauser, bool initialState = false)
	{
		return Observable.Create<T>(observer =>
		{
			var gate = new object();
			var isRunning = initialState;
			var isCompleted = false;
			var buffer = new Queue<T>();

			Action flush = () =>
			{
				while (true)
				{
					T value;
					lock (gate)
					{
						if (!isRunning || buffer.Count == 0)
							break;
						value = buffer.Dequeue();
					}
					observer.OnNext(value);
				}
				bool complete;
				lock (gate) complete = isRunning && isCompleted && buffer.Count == 0;
				if (complete)
					observer.OnCompleted();
			};

			var pauserSubscription = pauser.Subscribe(value =>
			{
				lock (gate) isRunning = value;
				flush();
			}, observer.OnError);
			var sourceSubscription = source.Subscribe(value =>
			{
				lock (gate) buffer.Enqueue(value);
				flush();
			}, observer.OnError, () =>
			{
				lock (gate) isCompleted = true;
				flush();
			});
			return new CompositeDisposable(pauserSubscription, sourceSubscription);
		});
	}

	/// <summary>
	/// Fails with a TimeoutException that carries the message when no value arrives within dueTime.
	/// </summary>
	public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime, string message)
	{
		return source.Timeout(dueTime).Catch((TimeoutException ex) => Observable.Throw<T>(new TimeoutException(message, ex)));
	}

	/// <summary>
	/// Sends a value at once, then drops the values that follow within the interval.
	/// </summary>
	public static IObservable<T> SampleImmediate<T>(this IObservable<T> source, TimeSpan interval)
	{
		return source.ThrottleFirst(interval);
	}
}
