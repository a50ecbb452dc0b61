/*
 * Creates an IThread from work that takes a controller and a state object.
 */
using System;

namespace AT.Prototypes.Threading
{
    public interface IThreadFactory
    {
        IThread Create(Action<IThreadController, Object> doWork);
    }
}
