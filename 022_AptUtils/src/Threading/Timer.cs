/*
 * Raises Timeout on a worker thread, first after a due time and then once per period, both in
 * milliseconds. The first Run starts the worker; later calls store new times and signal
 * _resetEvent, which makes the worker restart its wait with them. Stop and Dispose cancel the
 * token source given to the thread and signal the event so that any pending wait ends.
 */
namespace Apt.Utils.Threading
{
    using System;
    using System.Threading;

    public class Timer
    {
        private CancellationTokenSource _cancellationTokenSource;
        private Thread _thread;
        private ManualResetEvent _resetEvent;
        private int _millisecondsDueTime;
        private int _millisecondsPeriod;
        private bool _isDisposed;

        public event EventHandler Timeout;

        public bool IsRunning => _thread != null;

        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            // When the timer is not running, only the flag is set.
            if (_thread == null)
                return;

            _cancellationTokenSource.Cancel(false);
            _cancellationTokenSource = null;
            _resetEvent.Set();
            _thread.Dispose();
            _thread = null;
            _resetEvent = null;
        }

        /// <summary>
        /// Uruchamia timer.
        /// </summary>
        /// <param name="millisecondsDueTime">
        /// Czas opóźnienia wykonania pierwszego zdarzenia tiket aż do rozpoczęcia liczenia jego okresu ponownego wywołania mierzonego w milisekundach.
        /// Jeśli jest ustawione na 0 timer się od razu uruchomi.
        /// </param>
        public void Run(int millisecondsDueTime)
        {
            // A period of 0 makes the worker raise Timeout again as soon as each handler returns.
            Run(millisecondsDueTime, 0);
        }

        public void Run(int millisecondsDueTime, int millisecondsPeriod)
        {
            if (this._isDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // -1 means a wait with no timeout, as WaitOne treats it.
            if (millisecondsDueTime < -1)
                throw new ArgumentOutOfRangeException(nameof(millisecondsDueTime));

            if (millisecondsPeriod < -1)
                throw new ArgumentOutOfRangeException(nameof(millisecondsPeriod));

            _millisecondsDueTime = millisecondsDueTime;
            _millisecondsPeriod = millisecondsPeriod;

            if (_thread == null)
            {
                _resetEvent = new ManualResetEvent(false);
                _cancellationTokenSource = new CancellationTokenSource();
                _thread = new Thread(DoWork, _cancellationTokenSource);
                _thread.Start(null);
            }
            else
            {
                _resetEvent.Set();
            }
        }

        public void Stop()
        {
            if (this._isDisposed)
                throw new ObjectDisposedException(GetType().Name);

            if (_thread == null)
                return;

            _cancellationTokenSource.Cancel(false);
            // With both times at -1, a wait the worker is in or enters does not end by timeout, so
            // it cannot raise Timeout from a timeout.
            _millisecondsDueTime = -1;
            _millisecondsPeriod = -1;
            _resetEvent.Set();
            _thread.Dispose();
            _thread = null;
        }

        private void DoWork(ThreadController controller, object state)
        {
            if (_isDisposed)
                return;

            while (!controller.IsCancellationRequested)
            {
                // A due time of 0 fires at once. Otherwise a timeout fires, while a signal from
                // Run or Stop restarts the outer loop so the new due time is read.
                if (_millisecondsDueTime != 0)
                {
                    if (!_resetEvent.WaitOne(_millisecondsDueTime))
                        _resetEvent.Reset();
                    else
                    {
                        _resetEvent.Reset();
                        continue;
                    }
                }

                while (!controller.IsCancellationRequested)
                {
                    // The reset comes before the handler, so a signal that arrives while the
                    // handler runs still ends the following wait.
                    _resetEvent.Reset();

                    var s = DateTime.UtcNow.Ticks;
                    Timeout?.Invoke(this, EventArgs.Empty);
                    s = DateTime.UtcNow.Ticks - s;

                    if (controller.IsCancellationRequested)
                        return;

                    // A period of -1 gives one tick per due time; the worker then waits until Run
                    // or Stop signals.
                    if (_millisecondsPeriod == -1)
                    {
                        if (!_resetEvent.WaitOne(_millisecondsPeriod))
                            continue;

                        _resetEvent.Reset();
                        break;
                    }

                    // The handler's run time is subtracted: with period 100 and a 30 ms handler
                    // the wait is 70 ms, and a handler that runs over 100 ms gives waitTime <= 0
                    // and fires again at once.
                    var waitTime = _millisecondsPeriod - (int)(s / TimeSpan.TicksPerMillisecond);

                    if (waitTime <= 0 || !_resetEvent.WaitOne(waitTime))
                        continue;

                    // A signal during the wait returns to the outer loop, which applies the due
                    // time again.
                    _resetEvent.Reset();
                    break;
                }
            }
        }
    }
}
