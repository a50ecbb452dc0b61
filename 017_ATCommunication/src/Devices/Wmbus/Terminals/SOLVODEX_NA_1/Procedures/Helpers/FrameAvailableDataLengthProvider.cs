/*
 * Configures the shared W-MBus available-data-length calculation for this terminal with the
 * arguments 0, a long application data header and true.
 */
using AT.Communication.Protocols.Wmbus.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Helpers
{
    internal class FrameAvailableDataLengthProvider : WmbusFrameAvailableDataLengthProvider
    {
        public FrameAvailableDataLengthProvider()
            : base(0, AppDataHeaderType.Long, true)
        {
        }
    }
}
