/*
 * Lets a Ceris register report whether it is a spontaneous variant.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers
{
    public interface ICanBeSpontaneous
    {
        bool IsSpontaneous { get; }
    }
}
