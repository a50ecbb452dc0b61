/*
 * Immutable trio of ushort values, set by the constructor and read-only to callers.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class TransmissionTestMode
    {
        public ushort Tt { get; private set; }
        public ushort Tcnt { get; private set; }
        public ushort Td { get; private set; }

        public TransmissionTestMode(ushort tt, ushort tcnt, ushort td)
        {
            Td = td;
            Tcnt = tcnt;
            Tt = tt;
        }
    }
}
