/*
 * Runs one work delegate on a LongRunning task and hands it a ThreadController that reads this
 * object's cancellation source and disposed flag. Start may be called once. Dispose cancels and
 * drops the source and clears the delegate and state, after which the controller reports
 * cancellation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Apt.Utils.Threading {
    public class Thread {
        private Boolean _started;
        private Object _state;
        private Action<ThreadController, Object> _doWork;

        internal CancellationTokenSource CancellationTokenSource { get; private set; }

        public Boolean IsBackground { get { return true; } }

        internal Boolean IsDisposed { get; private set; }

        public Thread(Action<ThreadController, Object> doWork) : this(doWork, new CancellationTokenSource()) { }

        internal Thread(Action<ThreadController, Object> doWork, CancellationTokenSource cancellationTokenSource) {
            if (doWork == null) {
                throw new ArgumentNullException("doWork");
            }

            _doWork = doWork;
            CancellationTokenSource = cancellationTokenSource;
        }

        /// <summary>
        /// Blocks the calling thread for the timeout by waiting on an event that nothing ever sets.
        /// </summary>
        public static void Sleep(Int32 milisecondsTimeout) {
            new ManualResetEvent(false).WaitOne(milisecondsTimeout);
        }

        public void Start(Object state) {
            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (_started) {
                throw new InvalidOperationException("Can't run Start method twice");
            }

            _started = true;
            _state = state;

            // The token is passed to StartNew, so a cancel before the task begins keeps ThreadDo
            // from running at all.
            Task.Factory.StartNew(ThreadDo, CancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        public void Start() {
            Start(null);
        }

        /// <summary>
        /// Repeat calls are harmless, because the source is only cancelled and disposed while it is
        /// non-null.
        /// </summary>
        public void Dispose() {
            IsDisposed = true;

            if (CancellationTokenSource != null) {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            _state = null;
            _doWork = null;
        }

        private void ThreadDo() {
            // The fields are copied to locals first, so a concurrent Dispose that nulls them can't
            // null the delegate between the check and the call.
            Object state = _state;
            Action<ThreadController, Object> act = _doWork;

            if (act != null) {
                // The work is skipped if Dispose ran before the task started.
                if (IsDisposed) {
                    return;
                }

                var threadController = new ThreadController(this);
                act(threadController, state);
            }
        }
    }
}
