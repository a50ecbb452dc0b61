/*
 * Base class that runs the subclass's OnDisposing cleanup on the first Dispose call only. Later
 * calls do nothing, and subclasses call ThrowIfDisposed to reject use afterwards.
 */
using System;

namespace Apt.Utils {
    public abstract class DisposableBase : IDisposable {
        private Boolean _isDisposed;

        /// <summary>
        /// The debugger steps over this method rather than into it.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public void Dispose() {
            if (!_isDisposed) {
                _isDisposed = true;
                OnDisposing();
            }
        }

        protected abstract void OnDisposing();

        protected Boolean IsDisposed { get { return _isDisposed; } }

        protected void ThrowIfDisposed() {
            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }
    }
}
