/*
 * Reports once that the SceneBase on the same GameObject has finished initializing.
 * OnSceneInitialized, which the scene transition reaches through SendMessage, raises
 * onInitialized, disposes the registered subscriptions and destroys the component. Start covers a
 * trigger added after that message was sent: it fires at once when IsSceneInitialized is already
 * true.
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
    using UniRx.Triggers;


    [DisallowMultipleComponent]
    public class ObservableSceneInitializedTrigger : MonoBehaviour, ISceneInitializedHandler
    {
        [HideInInspector]
        public UnityEvent onInitialized = new UnityEvent();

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

        public void Start()
        {
            var scene = GetComponent<SceneBase>();
            if (scene != null) {
                if (scene.IsSceneInitialized.Value == true) {
                    this.OnSceneInitialized();
                }
            }
        }

        public void OnSceneInitialized()
        {
            if (disposables != null) {
                if (onInitialized != null) {
                    onInitialized.Invoke();
                }

                disposables.Dispose();
                disposables = null;
                // After this, disposables is null, so a second call, including one from a Start
                // that runs before the deferred Destroy, does nothing.
                Destroy(this);
            }
        }


        /// <summary>
        /// WaitForInitScene takes the first value emitted from this.
        /// </summary>
        public IObservable<Unit> OnSceneInitializedAsObservable()
        {
            return onInitialized.AsObservable();
        }


    }
}
