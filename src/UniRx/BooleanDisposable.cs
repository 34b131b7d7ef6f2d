/*
 * Cancelable token whose only state is a disposed flag, set by Dispose.
 */
using System;

namespace UniRx
{
    public class BooleanDisposable : IDisposable, ICancelable
    {
        public BooleanDisposable()
        {
        }

        /// <summary>
        /// Lets library code build a token that is already disposed, used as a sentinel.
        /// </summary>
        internal BooleanDisposable(bool isDisposed)
        {
            IsDisposed = isDisposed;
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (!this.IsDisposed)
            {
                this.IsDisposed = true;
            }
        }
    }
}
