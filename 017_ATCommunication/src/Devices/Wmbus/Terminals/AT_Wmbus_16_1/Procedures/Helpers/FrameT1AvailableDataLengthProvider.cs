/*
 * Gives the data space of a T1 frame: a long application header plus 10 bytes of additional data,
 * passed to the shared length provider.
 */
using AT.Communication.Protocols.Wmbus.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers
{
    internal class FrameT1AvailableDataLengthProvider : WmbusFrameAvailableDataLengthProvider
    {
        private const int TheLengthOfTheAdditionalData = 10;
        public FrameT1AvailableDataLengthProvider()
            : base(TheLengthOfTheAdditionalData, AppDataHeaderType.Long, true)
        {
        }
    }
}
