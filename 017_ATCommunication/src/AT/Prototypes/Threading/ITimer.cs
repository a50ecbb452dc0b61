/*
 * Disposable timer raising Timeout after a due time, optionally repeating at a period, until Stop
 * is called.
 */
using System;

namespace AT.Prototypes.Threading
{
    public interface ITimer : IDisposable
    {
        event EventHandler Timeout;

        bool IsRunning { get; }

        void Run(int millisecondsDueTime);

        void Run(int millisecondsDueTime, int millisecondsPeriod);

        void Stop();
    }
}
