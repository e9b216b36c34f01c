/*
 * One-shot close notifier. OnLayoutClose raises onClose, disposes every disposable registered
 * through AddDisposable and removes the component. OnDestroy does the same if the component goes
 * away first, except while the application quits. Once disposables is set to null the trigger is
 * spent, so later Add, Remove and notifications do nothing.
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
    public class ObservableLayoutCloseTrigger : MonoBehaviour, ILayoutCloseHandler
    {
        [HideInInspector]
        public UnityEvent onClose = new UnityEvent();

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

        public void OnLayoutClose()
        {
            if (disposables != null) {
                if (onClose != null) {
                    onClose.Invoke();
                }

                disposables.Dispose();
                disposables = null;
                // Destroy later runs OnDestroy, which finds disposables null and so does not raise
                // onClose a second time.
                Destroy(this);
            }
        }

        bool _isAppQuit;

        public void OnApplicationQuit()
        {
            // Lets OnDestroy during shutdown skip both raising onClose and disposing.
            _isAppQuit = true;
        }

        public void OnDestroy()
        {
            if (disposables != null && !_isAppQuit) {
                if (onClose != null) {
                    onClose.Invoke();
                }

                disposables.Dispose();
                disposables = null;
            }
        }


        public IObservable<Unit> OnCloseAsObservable()
        {
            return onClose.AsObservable();
        }
    }
}
