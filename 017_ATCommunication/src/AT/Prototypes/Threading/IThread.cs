/*
 * Startable thread abstraction taking a state object and reporting background status.
 */
namespace AT.Prototypes.Threading
{
    using System;

    public interface IThread : IDisposable
    {
        void Start(Object state);

        Boolean IsBackground { get; }
    }
}
