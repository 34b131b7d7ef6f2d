/*
 * Holds a replaceable inner disposable under a lock, and assigning a new one drops the old one
 * without disposing it. Dispose swaps in a shared, already-disposed BooleanDisposable as a
 * sentinel and disposes the held value outside the lock. After that, any newly assigned disposable
 * is disposed at once.
 */
using System;

namespace UniRx
{
    public class MultipleAssignmentDisposable : IDisposable, ICancelable
    {
        readonly static BooleanDisposable True = new BooleanDisposable(true);

        IDisposable current;
        object gate = new object();

        public MultipleAssignmentDisposable()
        {
        }

        public bool IsDisposed
        {
            get
            {
                lock (gate)
                    return current == True;
            }
        }

        public IDisposable Disposable
        {
            get
            {
                lock (gate)
                    return current == True ? UniRx.Disposable.Empty : current;
            }
            set
            {
                var shouldDispose = false;
                lock (gate)
                {
                    shouldDispose = current == True;
                    if (!shouldDispose)
                        current = value;
                }
                if (shouldDispose && value != null) value.Dispose();
            }
        }

        public void Dispose()
        {
            IDisposable old = null;
            lock (gate)
            {
                if (current != True)
                {
                    old = current;
                    current = True;
                }
            }

            if (old != null) old.Dispose();
        }
    }
}
