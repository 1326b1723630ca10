/*
 * Gives each wrapper a single disposal path: Dispose() and the finalizer both go through
 * Dispose(bool), and IsDisposed stops Destroy from running twice.
 */
using System;

namespace zbarnet
{
    public abstract class DisposableBase : IDisposable
    {
        protected abstract void Destroy();

        ~DisposableBase()
        {
            Dispose(false);
        }

        public bool IsDisposed { get; private set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                Destroy();
                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
