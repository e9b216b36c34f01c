/*
 * Unity extension methods that fetch a component or add it when it is missing, and UniRx helpers
 * that wait for a presenter's layout to open or close. The wait helpers make sure the trigger
 * component exists, take only the first event, and emit the presenter itself instead of the event,
 * so calls can be chained.
 */
using System;
using System.Runtime.CompilerServices;

using UnityEngine;
using UniRx;

namespace MVP
{
    public static class MonoBehaviourExtension
    {
        /// <summary>
        /// Reuses the component GetComponent finds and adds one only when none is found, so
        /// repeated calls do not stack duplicates.
        /// </summary>
        public static TComponent AddOrGetComponent<TComponent>(this GameObject gameObject) where TComponent : Component
        {
            var result = gameObject.GetComponent<TComponent>();
            if (result == null)
                result = gameObject.AddComponent<TComponent>();
            return result;
        }

        public static TComponent AddOrGetComponent<TComponent>(this Component component) where TComponent : Component
        {
            var result = component.GetComponent<TComponent>();
            if (result == null)
                result = component.gameObject.AddComponent<TComponent>();
            return result;
        }

        /// <summary>
        /// Emits self once, on the first open event after subscription, and then completes.
        /// </summary>
        public static IObservable<TComponent> WaitForOpen<TComponent>(this TComponent self) where TComponent : MonoBehaviour
        {
            return self.AddOrGetComponent<ObservableLayoutOpenTrigger>()
                       .OnOpenAsObservable()
                       .First()
                       .Select(_ => self);
        }

        public static IObservable<TComponent> WaitForClose<TComponent>(this TComponent self) where TComponent : MonoBehaviour
        {
            return self.AddOrGetComponent<ObservableLayoutCloseTrigger>()
                       .OnCloseAsObservable()
                       .First()
                       .Select(_ => self);
        }

        /// <summary>
        /// For each presenter the source emits, waits for that presenter's first open event and
        /// then emits the presenter; the result selector drops the event value.
        /// </summary>
        public static IObservable<TComponent> WaitForOpen<TComponent>(this IObservable<TComponent> self) where TComponent : MonoBehaviour
        {
            return self.SelectMany(loader =>
                        loader.AddOrGetComponent<ObservableLayoutOpenTrigger>().OnOpenAsObservable().First(),
                        (ob, ev) => ob);
        }

        public static IObservable<TComponent> WaitForClose<TComponent>(this IObservable<TComponent> self) where TComponent : MonoBehaviour
        {
            return self.SelectMany(loader =>
                        loader.AddOrGetComponent<ObservableLayoutCloseTrigger>().OnCloseAsObservable().First(),
                        (ob, ev) => ob);
        }
    }
}
