/*
 * Gives the data space of a T2 save frame: a long application header and 12 bytes of additional
 * data.
 */
using AT.Communication.Protocols.Wmbus.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers
{
    internal class FrameToSaveT2AvailableDataLengthProvider : WmbusFrameAvailableDataLengthProvider
    {
        public FrameToSaveT2AvailableDataLengthProvider()
            : base(12, AppDataHeaderType.Long, true)
        {
        }
    }
}
