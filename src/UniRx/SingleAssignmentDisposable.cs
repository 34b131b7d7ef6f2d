/*
 * Wraps one inner disposable that may be assigned only once, guarded by a lock. Dispose marks the
 * wrapper disposed and disposes the held value outside the lock. An assignment made after disposal
 * disposes the new value at once.
 */
using System;

namespace UniRx
{
    public class SingleAssignmentDisposable : IDisposable, ICancelable
    {
        IDisposable current;
        bool disposed;
        readonly object gate = new object();

        public SingleAssignmentDisposable()
        {
        }

        public bool IsDisposed
        {
            get
            {
                lock (gate)
                    return disposed;
            }
        }

        public IDisposable Disposable
        {
            get
            {
                return current;
            }
            set
            {
                bool alreadyDisposed;
                IDisposable toDispose = null;
                lock (gate)
                {
                    alreadyDisposed = disposed;
                    toDispose = current;
                    if (!alreadyDisposed)
                    {
                        // Assigning null before disposal is ignored and leaves current unchanged,
                        // so a later real assignment is still allowed.
                        if (value == null) return;
                        current = value;
                    }
                }

                if (alreadyDisposed && value != null)
                {
                    value.Dispose();
                    return;
                }

                // toDispose holds the previous value, so any non-null assignment after the first
                // throws InvalidOperationException.
                if (toDispose != null) throw new InvalidOperationException("Disposable is already set");
            }
        }

        public void Dispose()
        {
            IDisposable old = null;
            lock (gate)
            {
                if (!disposed)
                {
                    disposed = true;
                    old = current;
                    current = null;
                }
            }

            if (old != null) old.Dispose();
        }
    }
}
