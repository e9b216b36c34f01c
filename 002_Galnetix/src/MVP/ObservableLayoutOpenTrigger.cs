/*
 * One-shot open notifier. The first OnLayoutOpen raises onOpen, disposes the subscriptions
 * registered through AddDisposable and destroys the component. After that, disposables is null, so
 * further calls to any method do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


namespace MVP
{
    using UnityEngine;
    using UnityEngine.Events;
    using UniRx;

    [DisallowMultipleComponent]
    public class ObservableLayoutOpenTrigger : MonoBehaviour, ILayoutOpenHandler
    {
        [HideInInspector]
        public UnityEvent onOpen = new UnityEvent();

        CompositeDisposable disposables = new CompositeDisposable();

        public void AddDisposable(IDisposable disposable)
        {
            if (disposables != null) {
                disposables.Add(disposable);
            }
        }

        public void RemoveDisposable(IDisposable disposable)
        {
            if (disposables != null) {
                disposables.Remove(disposable);
            }
        }

        public void OnLayoutOpen()
        {
            if (disposables != null) {
                if (onOpen != null) {
                    onOpen.Invoke();
                }

                disposables.Dispose();
                disposables = null;
                Destroy(this);
            }
        }
        /// <summary>
        /// Wraps onOpen as an observable. Subscribe before OnLayoutOpen runs, because the event
        /// fires only once.
        /// </summary>
        public IObservable<Unit> OnOpenAsObservable()
        {
            return onOpen.AsObservable();
        }


    }
}
