/*
 * Default behaviour for one state of a presenter: it watches no shift conditions (the observable
 * completes empty), entering records the StateShiftArgs on the main thread, and exiting does
 * nothing there. Subclasses override these steps.
 */
using System;

namespace MVP
{
    using UniRx;
    using UnityEngine;



    public class State<TPresenter>
    {
        public StateShiftArgs ShiftArgs { get; private set; }

        public virtual IObservable<StateShiftArgs> ObserveStateConditions(TPresenter presenter)
        {
            return Observable.Empty<StateShiftArgs>();
        }

        public virtual IObservable<Unit> EnterSequence(TPresenter presenter, State<TPresenter> stateBefore, StateShiftArgs desc, IProgress<float> progressNotifier = null)
        {
            return Observable.Start(() => { ShiftArgs = desc; }, Scheduler.MainThread);
        }

        public virtual IObservable<Unit> ExitSequence(TPresenter presenter, IProgress<float> progressNotifier = null)
        {
            return Observable.Start(() => { }, Scheduler.MainThread);
        }
    }
}
