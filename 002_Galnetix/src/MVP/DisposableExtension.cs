using System;
using UnityEngine;

namespace MVP
{
    /// <summary>
    /// Ties a subscription to a layout's lifetime: it is disposed when the layout closes (or is
    /// destroyed), through the layout's ObservableLayoutCloseTrigger.
    /// </summary>
    public static class DisposableExtension
    {
        public static T DisposeLayoutWith<T>(this T disposable, Component layout) where T : IDisposable
        {
            layout.AddOrGetComponent<ObservableLayoutCloseTrigger>().AddDisposable(disposable);
            return disposable;
        }

        /// <summary>
        /// Unties a subscription from the layout, so that its owner can dispose or replace it.
        /// </summary>
        public static T CancelDisposeLayoutWith<T>(this T disposable, Component layout) where T : IDisposable
        {
            var trigger = layout.GetComponent<ObservableLayoutCloseTrigger>();
            if (trigger != null)
            {
                trigger.RemoveDisposable(disposable);
            }
            return disposable;
        }
    }
}
