/*
 * Gives the data space of a T2 response: a long application header plus 10 bytes of additional
 * data, used by ResponseReadLengthChecker.
 */
using AT.Communication.Protocols.Wmbus.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers
{
    internal class ResponseAvailableDataLengthProvider : WmbusFrameAvailableDataLengthProvider
    {
        private const int TheLengthOfTheAdditionalData = 10;
        public ResponseAvailableDataLengthProvider()
            : base(TheLengthOfTheAdditionalData, AppDataHeaderType.Long, true)
        {
        }
    }
}
