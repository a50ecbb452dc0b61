/*
 * Read-only flag telling whether the implementing register is spontaneous.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
    #pragma warning disable 1591

    public interface ICanBeSpontaneous
    {
        bool IsSpontaneous { get; }
    }
    
    #pragma warning restore 1591
}
