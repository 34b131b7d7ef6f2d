/*
 * AddTo extension methods tie an IDisposable's lifetime to a collection, a GameObject or both.
 * Collection overloads add the disposable and return it for chaining. GameObject overloads
 * subscribe to an ObservableDestroyTrigger's destroy signal, so Dispose runs when the object is
 * destroyed. The combined overloads add to the collection first, then hook the GameObject, and
 * each returns the same disposable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx.Triggers;
// ReSharper disable CheckNamespace

namespace UniRx
{
    public static partial class DisposableExtensions
    {
        public static IDisposable AddTo(this IDisposable disposable, ICollection<IDisposable> container)
        {
            if (disposable == null) throw new ArgumentNullException("disposable");
            if (container == null) throw new ArgumentNullException("container");

            container.Add(disposable);
            return disposable;
        }

        /// <summary>
        /// If gameObject is destroyed then calls Dispose.
        /// </summary>
        public static IDisposable AddTo(this IDisposable disposable, GameObject gameObject)
        {
            // A destroyed GameObject also compares equal to null under Unity's overloaded ==, so
            // the disposable is released at once instead of waiting for a destroy signal.
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }

            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            // Reuses an existing trigger, so each GameObject carries at most one, as its
            // DisallowMultipleComponent attribute requires.
            if (trigger == null) trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.OnDestroyAsObservable().Subscribe(_ => disposable.Dispose());

            return disposable;
        }

        /// <summary>
        /// If gameObject is destroyed then calls Dispose.
        /// </summary>
        public static IDisposable AddTo(this IDisposable disposable, Component gameObjectComponent)
        {
            if (gameObjectComponent == null)
            {
                disposable.Dispose();
                return disposable;
            }

            return AddTo(disposable, gameObjectComponent.gameObject);
        }

        public static IDisposable AddTo(this IDisposable disposable, ICollection<IDisposable> container, GameObject gameObject)
        {
            return AddTo(AddTo(disposable, container), gameObject);
        }

        public static IDisposable AddTo(this IDisposable disposable, ICollection<IDisposable> container, Component gameObjectComponent)
        {
            return AddTo(AddTo(disposable, container), gameObjectComponent);
        }
    }
}
