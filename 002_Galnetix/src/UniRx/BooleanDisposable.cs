using System;

namespace UniRx
{
    /// <summary>
    /// Represents a Disposable that can be checked for status.
    /// </summary>
    public class BooleanDisposable : IDisposable, ICancelable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanDisposable" /> class.
        /// </summary>
        public BooleanDisposable()
        {
        }

        /// <summary>
        /// Lets the library create an instance that is already disposed.
        /// </summary>
        internal BooleanDisposable(bool isDisposed)
        {
            IsDisposed = isDisposed;
        }

        /// <summary>
        /// Gets a value that indicates whether the object is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Sets the status to disposed, which can be observer through the IsDisposed property.
        /// </summary>
        public void Dispose()
        {
            // The flag is one-way: once true it stays true, and further calls do nothing.
            if (!IsDisposed)
            {
                IsDisposed = true;
            }
        }
    }
}
