/*
 * Gives the data space of a T2 write request: a long application header plus 12 bytes of
 * additional data, the figure that RequestWriteLengthChecker packs against.
 */
using AT.Communication.Protocols.Wmbus.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers
{
    internal class RequestWriteAvailableDataLengthProvider : WmbusFrameAvailableDataLengthProvider
    {
        private const int TheLengthOfTheAdditionalData = 12;
        public RequestWriteAvailableDataLengthProvider()
            : base(TheLengthOfTheAdditionalData, AppDataHeaderType.Long, true)
        {
        }
    }
}
