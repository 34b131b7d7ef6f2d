/*
 * Wraps WebRequest Begin/End pairs as deferred observables: each subscription starts the
 * asynchronous call through Observable.FromAsyncPattern and pipes its result to the observer. A
 * shared counter lets disposal abort the request only before End has run. A cancellation reported
 * by End becomes a default result instead of an error.
 */
using System;
using System.Net;
using System.Threading;

namespace UniRx
{
    public static partial class WebRequestExtensions
    {
        static IObservable<TResult> AbortableDeferredAsyncRequest<TResult>(Func<AsyncCallback, object, IAsyncResult> begin, Func<IAsyncResult, TResult> end, WebRequest request)
        {
            return Observable.Create<TResult>(observer =>
            {
                // The counter starts at -1, so the first Increment, from End or from disposal,
                // yields 0, and only a disposal that reaches 0 aborts. For example, if End runs
                // first it yields 0, and a later disposal yields 1 and skips the abort.
                var isCompleted = -1;
                var subscription = Observable.FromAsyncPattern<TResult>(begin, ar =>
                {
                    try
                    {
                        Interlocked.Increment(ref isCompleted);
                        return end(ar);
                    }
                    catch (WebException ex)
                    {
                        if (ex.Status == WebExceptionStatus.RequestCanceled)
                            return default(TResult);

                        throw;
                    }
                })()
                .Subscribe(observer);

                return Disposable.Create(() =>
                {
                    if (Interlocked.Increment(ref isCompleted) == 0)
                    {
                        subscription.Dispose();
                        request.Abort();
                    }
                });
            });
        }

        public static IObservable<WebResponse> GetResponseAsObservable(this WebRequest request)
        {
            return AbortableDeferredAsyncRequest(request.BeginGetResponse, request.EndGetResponse, request);
        }

        public static IObservable<HttpWebResponse> GetResponseAsObservable(this HttpWebRequest request)
        {
            return AbortableDeferredAsyncRequest(request.BeginGetResponse, ar => (HttpWebResponse)request.EndGetResponse(ar), request);
        }
    }
}
