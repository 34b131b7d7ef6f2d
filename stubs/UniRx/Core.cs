// Stand-in for UniRx's core types: IObservable/IObserver, ICancelable, Observer.Create, Stubs and Subject.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IObservable<out T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public interface IObserver<in T>
    {
        void OnNext(T value);
        void OnError(Exception error);
        void OnCompleted();
    }

    public interface ICancelable : IDisposable { }

    public static class Stubs
    {
        public static readonly Action Nop = () => { };
        public static readonly Action<Exception> Throw = ex => throw ex;
        public static void Ignore<T>(T t) { }
    }

    public static class Observer
    {
        public static IObserver<T> Create<T>(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            return new AnonymousObserver<T>(onNext, onError, onCompleted);
        }

        class AnonymousObserver<T> : IObserver<T>
        {
            readonly Action<T> onNext;
            readonly Action<Exception> onError;
            readonly Action onCompleted;

            public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
            {
                this.onNext = onNext;
                this.onError = onError;
                this.onCompleted = onCompleted;
            }

            public void OnNext(T value) => onNext(value);
            public void OnError(Exception error) => onError(error);
            public void OnCompleted() => onCompleted();
        }
    }

    /// <summary>Hot stream: each value goes to the observers subscribed at that moment; OnError and OnCompleted end every subscription.</summary>
    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public void OnNext(T value)
        {
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public void OnError(Exception error)
        {
            foreach (var o in observers.ToArray()) o.OnError(error);
            observers.Clear();
        }

        public void OnCompleted()
        {
            foreach (var o in observers.ToArray()) o.OnCompleted();
            observers.Clear();
        }

        /// <summary>
        /// Completion is not remembered here. UniRx's Subject tells a later subscriber OnCompleted
        /// or the error at once and ignores further OnNext, but this one subscribes it and goes on
        /// delivering values.
        /// </summary>
        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return Disposable.Create(() => observers.Remove(observer));
        }
    }
}
