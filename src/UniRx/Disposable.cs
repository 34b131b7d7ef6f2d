using System;

namespace UniRx
{
    public static partial class Disposable
    {
        /// <summary>Represents a disposable resource that does nothing on disposal.</summary>
        public static readonly IDisposable Empty = EmptyDisposable.Singleton;

        /// <summary>
        /// Creates a disposable object that invokes the specified action when disposed.
        /// </summary>
        /// <param name="disposeAction">Action to run during the first call to <see cref="IDisposable.Dispose"/>. The action is guaranteed to be run at most once.</param>
        /// <returns>The disposable object that runs the given action upon disposal.</returns>
        public static IDisposable Create(Action disposeAction)
        {
            // The action is not null-checked. A null only surfaces as an exception when Dispose
            // runs.
            return new AnonymousDisposable(disposeAction);
        }

        /// <summary>
        /// The private constructor leaves Singleton as the only instance, so Empty can be shared
        /// freely.
        /// </summary>
        private class EmptyDisposable : IDisposable
        {
            EmptyDisposable() { }

            public static EmptyDisposable Singleton = new EmptyDisposable();

            /// <summary>Does nothing.</summary>
            public void Dispose()
            {
            }
        }

        private class AnonymousDisposable : IDisposable
        {
            private bool isDisposed;
            private readonly Action dispose;

            public AnonymousDisposable(Action dispose)
            {
                this.dispose = dispose;
            }

            public void Dispose()
            {
                if (!isDisposed)
                {
                    // The flag is set before the action runs, so a Dispose call from inside the
                    // action does nothing.
                    isDisposed = true;
                    dispose();
                }
            }
        }
    }
}
