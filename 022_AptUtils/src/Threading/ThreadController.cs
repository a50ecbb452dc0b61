/*
 * Handle given to the work delegate for polling cancellation and sleeping.
 */
using System;
using System.Threading;

namespace Apt.Utils.Threading {
    public class ThreadController {
        private readonly Thread _thread;

        /// <summary>
        /// IsDisposed is checked first because Dispose nulls the source, and the short-circuit then
        /// avoids reading it.
        /// </summary>
        public Boolean IsCancellationRequested { get { return _thread.IsDisposed || _thread.CancellationTokenSource.IsCancellationRequested; } }

        internal ThreadController(Thread thread) {
            _thread = thread;
        }

        /// <summary>
        /// Returns at once if cancelled, but a sleep that has already begun isn't cut short by a
        /// later cancel.
        /// </summary>
        public void Sleep(Int32 milisecondsTimeout) {
            CancellationTokenSource cts = _thread.CancellationTokenSource;
            if (cts == null || cts.IsCancellationRequested) {
                return;
            }

            Thread.Sleep(milisecondsTimeout);
        }
    }
}
