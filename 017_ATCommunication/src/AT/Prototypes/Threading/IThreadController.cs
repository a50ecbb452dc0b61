/*
 * Passed to thread work so it can sleep and check for cancellation.
 */
namespace AT.Prototypes.Threading
{
    public interface IThreadController
    {
        void Sleep(int milisecondsTimeout);

        bool IsCancellationRequested { get; }
    }
}
