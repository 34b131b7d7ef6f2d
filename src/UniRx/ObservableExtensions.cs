using System;

namespace UniRx
{
    /// <summary>
    /// Each overload fills in the callbacks it is not given. A missing OnError becomes Stubs.Throw,
    /// and a missing OnCompleted becomes Stubs.Nop.
    /// </summary>
    public static class ObservableExtensions
    {
        /// <summary>
        /// Subscribe simple charactor(not handling OnError/OnCompleted).
        /// </summary>    
        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            // Values are ignored, so this subscribes only for side effects. Errors still go to
            // Stubs.Throw.
            return source.Subscribe(Observer.Create<T>(Stubs.Ignore<T>, Stubs.Throw, Stubs.Nop));
        }

        /// <summary>
        /// Subscribe only OnNext.
        /// </summary>    
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(Observer.Create(onNext, Stubs.Throw, Stubs.Nop));
        }

        /// <summary>
        /// Subscribe OnNext and OnError.
        /// </summary>    
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return source.Subscribe(Observer.Create(onNext, onError, Stubs.Nop));
        }

        /// <summary>
        /// Subscribe OnNext and OnCompleted.
        /// </summary>    
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            // Without an onError handler, errors go to Stubs.Throw instead of being swallowed.
            return source.Subscribe(Observer.Create(onNext, Stubs.Throw, onCompleted));
        }

        /// <summary>
        /// Subscribe "Next, Error and Completed" pattern for observer.
        /// </summary>    
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            return source.Subscribe(Observer.Create(onNext, onError, onCompleted));
        }
    }
}
