/*
 * Gives the data space of a T2 read request: a long application header and 8 bytes of additional
 * data, two fewer than the response provider's 10.
 */
using AT.Communication.Protocols.Wmbus.Helpers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Helpers
{
    internal class RequestReadAvailableDataLengthProvider : WmbusFrameAvailableDataLengthProvider
    {
        private const int TheLengthOfTheAdditionalData = 8; // Lack of ProfileId in addition to ResponseReadAdditionalDataLength

        public RequestReadAvailableDataLengthProvider()
            : base(TheLengthOfTheAdditionalData, AppDataHeaderType.Long, true)
        {
        }
    }
}
