/*
 * Single-method factory supplying ITimer instances to its callers.
 */
namespace AT.Prototypes.Threading
{
    public interface ITimerFactory
    {
        ITimer Create();
    }
}
