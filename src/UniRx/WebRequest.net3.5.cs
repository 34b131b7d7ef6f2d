/*
 * Exposes a WebRequest's request-stream call as an observable that aborts the request when it is
 * unsubscribed before the stream arrives.
 */
using System;
using System.IO;
using System.Net;

namespace UniRx
{
    public static partial class WebRequestExtensions
    {
        public static IObservable<Stream> GetRequestStreamAsObservable(this WebRequest request)
        {
            return AbortableDeferredAsyncRequest(request.BeginGetRequestStream, request.EndGetRequestStream, request);
        }
    }
}
