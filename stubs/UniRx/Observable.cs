// Stand-in for UniRx's Observable: the factories and operators the game calls, timed on the engine's frames and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static partial class Observable
    {
        class AnonymousObservable<T> : IObservable<T>
        {
            readonly Func<IObserver<T>, IDisposable> subscribe;
            public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
            public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
        }

        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => new AnonymousObservable<T>(subscribe);

        public static IObservable<T> Return<T>(T value) => Create<T>(o =>
        {
            o.OnNext(value);
            o.OnCompleted();
            return Disposable.Empty;
        });

        /// <summary>Each subscription calls begin; the result of end is the single value.</summary>
        public static Func<IObservable<T>> FromAsyncPattern<T>(Func<AsyncCallback, object, IAsyncResult> begin, Func<IAsyncResult, T> end)
        {
            // UniRx instead calls begin once, when the returned function is invoked, and shares
            // its result with every subscriber through an AsyncSubject; it also routes an
            // exception from end to OnError, while here it is thrown out of the callback.
            return () => Create<T>(o =>
            {
                begin(ar =>
                {
                    o.OnNext(end(ar));
                    o.OnCompleted();
                }, null);
                return Disposable.Empty;
            });
        }

        /// <summary>The frame number counted from the subscription, once per Update.</summary>
        public static IObservable<long> EveryUpdate() => Create<long>(o => { long n = 0; return FrameClock.OnUpdate(() => o.OnNext(n++)); });

        public static IObservable<long> EveryEndOfFrame() => Create<long>(o => { long n = 0; return FrameClock.OnEndOfFrame(() => o.OnNext(n++)); });

        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Create<T>(source.Subscribe);

        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Create<T>(o =>
        {
            // A negative count completes at once here; UniRx throws ArgumentOutOfRangeException
            // for it.
            if (count <= 0) { o.OnCompleted(); return Disposable.Empty; }
            int left = count;
            var subscription = new SingleAssignmentDisposable();
            subscription.Disposable = source.Subscribe(Observer.Create<T>(x =>
            {
                if (left <= 0) return;
                o.OnNext(x);
                if (--left == 0) { o.OnCompleted(); subscription.Dispose(); }
            }, o.OnError, o.OnCompleted));
            return subscription;
        });

        /// <summary>The first value, then completion.</summary>
        public static IObservable<T> First<T>(this IObservable<T> source) => source.Take(1);

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Create<T>(o =>
        {
            var subscription = new SingleAssignmentDisposable();
            subscription.Disposable = source.Subscribe(Observer.Create<T>(x =>
            {
                if (predicate(x)) { o.OnNext(x); return; }
                o.OnCompleted();
                subscription.Dispose();
            }, o.OnError, o.OnCompleted));
            return subscription;
        });

        public static IObservable<T> SkipWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Create<T>(o =>
        {
            bool skipping = true;
            return source.Subscribe(Observer.Create<T>(x =>
            {
                if (skipping && predicate(x)) return;
                skipping = false;
                o.OnNext(x);
            }, o.OnError, o.OnCompleted));
        });

        /// <summary>Every <paramref name="interval"/> of game time, the latest value that arrived since the last tick.</summary>
        public static IObservable<T> Sample<T>(this IObservable<T> source, TimeSpan interval) => Create<T>(o =>
        {
            float next = Time.time + (float)interval.TotalSeconds;
            return Sampled(source, o, () =>
            {
                if (Time.time < next) return false;
                next = Time.time + (float)interval.TotalSeconds;
                return true;
            });
        });

        /// <summary>Every <paramref name="frameCount"/> frames, the latest value that arrived since the last tick.</summary>
        public static IObservable<T> SampleFrame<T>(this IObservable<T> source, int frameCount) => Create<T>(o =>
        {
            int frames = 0;
            return Sampled(source, o, () =>
            {
                if (++frames < frameCount) return false;
                frames = 0;
                return true;
            });
        });

        static IDisposable Sampled<T>(IObservable<T> source, IObserver<T> o, Func<bool> tick)
        {
            T latest = default(T);
            bool has = false;
            // Completion passes straight through, so a value that arrived after the last tick is
            // dropped; UniRx Sample emits that value at the next tick and then completes.
            var subscription = source.Subscribe(Observer.Create<T>(x => { latest = x; has = true; }, o.OnError, o.OnCompleted));
            var timer = FrameClock.OnUpdate(() =>
            {
                if (!tick() || !has) return;
                has = false;
                o.OnNext(latest);
            });
            return Disposable.Create(() => { subscription.Dispose(); timer.Dispose(); });
        }

        /// <summary>The last value of a burst, once <paramref name="frameCount"/> frames passed without a new one.</summary>
        public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount)
        {
            return Throttled(source, () => Time.frameCount + frameCount, due => Time.frameCount >= due);
        }

        static IObservable<T> Throttled<T>(IObservable<T> source, Func<float> dueFromNow, Func<float, bool> isDue) => Create<T>(o =>
        {
            T latest = default(T);
            bool has = false;
            float due = 0;
            // Completion passes straight through and a pending value is dropped; UniRx
            // ThrottleFrame emits the pending value first, then completes.
            var subscription = source.Subscribe(Observer.Create<T>(x => { latest = x; has = true; due = dueFromNow(); }, o.OnError, o.OnCompleted));
            var timer = FrameClock.OnUpdate(() =>
            {
                if (!has || !isDue(due)) return;
                has = false;
                o.OnNext(latest);
            });
            return Disposable.Create(() => { subscription.Dispose(); timer.Dispose(); });
        });

        /// <summary>Every value shifted by <paramref name="dueTime"/> of game time.</summary>
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Create<T>(o =>
        {
            var queue = new Queue<(float due, T value)>();
            // OnCompleted passes at once here while queued values still arrive later; UniRx Delay
            // delays completion until after the queued values.
            var subscription = source.Subscribe(Observer.Create<T>(x => queue.Enqueue((Time.time + (float)dueTime.TotalSeconds, x)), o.OnError, o.OnCompleted));
            var timer = FrameClock.OnUpdate(() =>
            {
                while (queue.Count > 0 && queue.Peek().due <= Time.time) o.OnNext(queue.Dequeue().value);
            });
            return Disposable.Create(() => { subscription.Dispose(); timer.Dispose(); });
        });
    }

    /// <summary>Hidden object that turns the engine's frames into callbacks for the timed operators.</summary>
    class FrameClock : MonoBehaviour
    {
        static FrameClock instance;
        readonly List<Action> updates = new List<Action>(), endOfFrames = new List<Action>();

        static FrameClock Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("UniRx.FrameClock");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<FrameClock>();
                    instance.StartCoroutine(instance.EndOfFrames());
                }
                return instance;
            }
        }

        public static IDisposable OnUpdate(Action action) => Add(Instance.updates, action);
        public static IDisposable OnEndOfFrame(Action action) => Add(Instance.endOfFrames, action);

        static IDisposable Add(List<Action> list, Action action)
        {
            list.Add(action);
            return Disposable.Create(() => list.Remove(action));
        }

        void Update()
        {
            foreach (var a in updates.ToArray()) if (updates.Contains(a)) a();
        }

        IEnumerator EndOfFrames()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();
                foreach (var a in endOfFrames.ToArray()) if (endOfFrames.Contains(a)) a();
            }
        }
    }
}
