/*
 * Core Rx contracts: an observable hands out a disposable subscription, and an observer receives
 * OnNext values followed by at most one of OnError or OnCompleted. Schedulers, reactive properties
 * and connectable observables build on these.
 */
using System;
using System.Collections;

namespace UniRx
{
    public enum CountChangedStatus
    {
        Increment,
        Decrement,
        Empty,
        Max,
    }

    public enum FrameCountType
    {
        Update,
        FixedUpdate,
        EndOfFrame,
    }

    public interface ICancelable : IDisposable
    {
        bool IsDisposed { get; }
    }

    /// <summary>
    /// Subscribers attach first; Connect starts the shared source, and disposing its result stops
    /// it.
    /// </summary>
    public interface IConnectableObservable<T> : IObservable<T>
    {
        IDisposable Connect();
    }

    public interface IEventPattern<TSender, TEventArgs>
    {
        TSender Sender { get; }
        TEventArgs EventArgs { get; }
    }

    public interface IObservable<T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public interface IObserver<T>
    {
        void OnCompleted();
        void OnError(Exception error);
        void OnNext(T value);
    }

    public interface IProgress<T>
    {
        void Report(T value);
    }

    /// <summary>
    /// The new Value hides the getter from IReadOnlyReactiveProperty to add a setter; through the
    /// read-only interface only the getter is reachable.
    /// </summary>
    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    /// <summary>
    /// Schedule runs the action now or after dueTime and returns a disposable that cancels it if it
    /// has not yet run.
    /// </summary>
    public interface IScheduler
    {
        DateTimeOffset Now { get; }
        IDisposable Schedule(Action action);
        IDisposable Schedule(TimeSpan dueTime, Action action);
    }

    public interface IStructuralComparable
    {
        int CompareTo(object other, IComparer comparer);
    }

    internal interface ITuple
    {
        string ToString();
    }

    public enum NotificationKind
    {
        OnNext,
        OnError,
        OnCompleted,
    }
}
