/*
 * Groups a request, a function returning a disposable, and callbacks for a response or an
 * exception.
 */
using System;
using UniRx;

namespace MVP
{
	public class RetryQueueEntity
	{
		public Func<IDisposable> requestAction;
		public object request;
		public Action<object> responseCallback;
		public Action<Exception> exceptionCallback;
	}
}
