/*
 * Base for the dispose pattern: Dispose runs the virtual Dispose(bool) and stops finalization, and
 * IsDisposed turns repeat calls into no-ops.
 */
using System;

namespace MVP
{
	public abstract class DisposableBase : IDisposable
	{
		public bool IsDisposed { get; private set; }

		protected DisposableBase () { }

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (IsDisposed) return;
			if (disposing) { }

			IsDisposed = true;
		}
	}
}
