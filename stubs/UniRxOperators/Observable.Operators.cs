// Stands in for the operators that the client's own copy of UniRx had beyond the npm package
// (Pausable, PausableBuffered, PausableReversed, SampleImmediate, AsSafeEnumerable, Timeout with
// a message, ToYieldInstruction with callbacks, ToObservable of a coroutine that swallows its
// errors). Compiled into the UniRx assembly, as part of its Observable class, which the client
// also calls them through (Observable.Pausable(...)).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UniRx
{
    public static partial class Observable
    {
        /// <summary>Passes the values that come while the latest pauser value is true; the others are dropped.</summary>
        public static IObservable<T> Pausable<T>(this IObservable<T> source, IObservable<bool> pauser, bool initialState = false)
        {
            return Create<T>(observer =>
            {
                var gate = new object();
                bool open = initialState;
                var pauserSubscription = pauser.Subscribe(x => { lock (gate) open = x; });
                var sourceSubscription = source.Subscribe(
                    x => { bool pass; lock (gate) pass = open; if (pass) observer.OnNext(x); },
                    observer.OnError, observer.OnCompleted);
                return StableCompositeDisposable.Create(pauserSubscription, sourceSubscription);
            });
        }

        /// <summary>As Pausable, with the pauser's sense turned round: values pass while it is false.</summary>
        public static IObservable<T> PausableReversed<T>(this IObservable<T> source, IObservable<bool> pauser, bool initialState = false)
        {
            return source.Pausable(pauser.Select(paused => !paused), !initialState);
        }

        /// <summary>Passes values while the latest pauser value is true; those that come while it is false are kept and
        /// passed, in order, as soon as it turns true.</summary>
        public static IObservable<T> PausableBuffered<T>(this IObservable<T> source, IObservable<bool> pauser, bool initialState = false)
        {
            return Create<T>(observer =>
            {
                var gate = new object();
                bool open = initialState;
                var buffer = new Queue<T>();
                var pauserSubscription = pauser.Subscribe(x =>
                {
                    T[] release;
                    lock (gate)
                    {
                        open = x;
                        if (!open || buffer.Count == 0) return;
                        release = buffer.ToArray();
                        buffer.Clear();
                    }
                    foreach (var item in release) observer.OnNext(item);
                });
                var sourceSubscription = source.Subscribe(x =>
                {
                    lock (gate)
                    {
                        if (!open) { buffer.Enqueue(x); return; }
                    }
                    observer.OnNext(x);
                }, observer.OnError, observer.OnCompleted);
                return StableCompositeDisposable.Create(pauserSubscription, sourceSubscription);
            });
        }

        /// <summary>Passes a value at once, then drops those that follow within the interval.</summary>
        public static IObservable<T> SampleImmediate<T>(this IObservable<T> source, TimeSpan interval)
        {
            return source.ThrottleFirst(interval);
        }

        /// <summary>A snapshot of the collection, so that it can change while the result is enumerated.</summary>
        public static IEnumerable<T> AsSafeEnumerable<T>(this IEnumerable<T> source)
        {
            return source.ToArray();
        }

        /// <summary>Timeout whose TimeoutException carries the given message.</summary>
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime, string message)
        {
            return source.Timeout(dueTime).Catch<T, TimeoutException>(ex => Throw<T>(new TimeoutException(message, ex)));
        }

        /// <summary>A yield instruction that hands each value to onNext, and an error to onError; with onError given,
        /// an error ends the instruction without being thrown.</summary>
        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError = null)
        {
            var observed = source.Do(onNext);
            if (onError != null) observed = observed.DoOnError(onError);
            return observed.ToYieldInstruction(onError == null);
        }

        /// <summary>The coroutine as an observable; with throwOnError false an error in it is logged and ends the
        /// sequence instead of reaching the subscriber.</summary>
        public static IObservable<Unit> ToObservable(this IEnumerator coroutine, bool throwOnError, bool publishEveryYield = false)
        {
            var observable = coroutine.ToObservable(publishEveryYield);
            if (throwOnError) return observable;
            return observable.Catch<Unit, Exception>(ex =>
            {
                UnityEngine.Debug.LogException(ex);
                return Empty<Unit>();
            });
        }
    }
}
