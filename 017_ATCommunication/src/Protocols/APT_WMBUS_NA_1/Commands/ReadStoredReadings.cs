using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    /// <summary>
    /// This command returns 2 identical information frames (INF) with 27 byte length defined by 4.3.2 of EN13757-3.
    /// This information frames contain the current meter reading in cubic meter, 80 historical readings, the reading date and time,
    /// and the received number of impulses which generated current volume and impulse values (793 and 794 in Wmbus document).
    /// </summary>
    public class ReadStoredReadings : ReadCommandBase
    {
        /// <summary>
        /// Request constructor.
        /// </summary>
        public ReadStoredReadings(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address,
            byte acc)
            : base(cryptoEngine, cryptographicKey, address, acc, ReadCommandsCodes.StoredReadings, null)
        {
        }

        /// <summary>
        /// Response constructor.
        /// </summary>
        public ReadStoredReadings(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey)
            : base(cryptoEngine, cryptoGraphicKey)
        {
        }
    }
}
