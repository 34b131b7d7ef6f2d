using UnityEngine;

namespace UniRx.Triggers
{
    [DisallowMultipleComponent]
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        bool calledDestroy;
        Subject<Unit> onDestroy;

        void OnDestroy()
        {
            calledDestroy = true;
            if (onDestroy != null)
            {
                onDestroy.OnNext(Unit.Default);
                // Completing after the single value ends every subscription, so the subject emits
                // at most once.
                onDestroy.OnCompleted();
            }
        }

        /// <summary>
        /// Emits once when this component is destroyed; emits at once if it already was.
        /// </summary>
        public IObservable<Unit> OnDestroyAsObservable()
        {
            // Unity's overloaded equality makes this true for a destroyed component, so late
            // callers still get one value.
            if (this == null) return Observable.Return(Unit.Default);
            // A subscription made after OnDestroy still sees the destroy event instead of waiting
            // forever.
            if (calledDestroy) return Observable.Return(Unit.Default);
            // The subject is only created once something subscribes.
            return onDestroy ?? (onDestroy = new Subject<Unit>());
        }
    }
}
