#if NETFX_CORE
#else
using System;
using System.Net;
using System.IO;
using System.Threading;

namespace UniRx
{
    public static class WebRequestExtensions
    {
        private static IObservable<TResult> AbortableDeferredAsyncRequest<TResult>(Func<AsyncCallback, object, IAsyncResult> begin, Func<IAsyncResult, TResult> end, WebRequest request) {
            IObservable<TResult> observable = Observable.Create<TResult>((observer) => {
                int isCompleted = -1;
                var subscription = Observable.FromAsyncPattern<TResult>(begin, ar => {
                    try {
                        Interlocked.Increment(ref isCompleted);
                        return end(ar);
                    } catch (WebException ex) {
                        if (ex.Status == WebExceptionStatus.RequestCanceled) return default(TResult);
                        throw;
                    }
                }).Invoke().Subscribe(observer);

                return Disposable.Create(() => {
                    if (Interlocked.Increment(ref isCompleted) == 0) {
                        subscription.Dispose();
                        request.Abort();
                    }
                });
            });

            return observable;
        }

        public static IObservable<WebResponse> GetResponseAsObservable(this WebRequest request)
        {
            return AbortableDeferredAsyncRequest(request.BeginGetResponse, request.EndGetResponse, request);
        }

        public static IObservable<Stream> GetRequestStreamAsObservable(this WebRequest request) 
        {
            return AbortableDeferredAsyncRequest(request.BeginGetRequestStream, request.EndGetRequestStream, request);
        }
    }
}
#endif
