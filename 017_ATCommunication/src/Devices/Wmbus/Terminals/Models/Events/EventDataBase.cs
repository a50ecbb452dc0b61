/*
 * Root of the event models; each subclass fills itself via Decode.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Models.Events
{
    public abstract class EventDataBase
    {
        internal abstract void Decode(byte[] encodedData, IDateTimeProvider deviceDateTimeProvider);
    }
}
