/*
 * A read command for stored readings that only supplies ReadCommandsCodes.ReadStoredReadings to
 * ReadCommandBase, which does the encoding. The two-argument constructor sets no address, access
 * number or code.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    public class ReadStoredReadings : ReadCommandBase
    {
        public ReadStoredReadings(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc)
            : base(cryptoEngine, cryptographicKey, address, acc, ReadCommandsCodes.ReadStoredReadings)
        {
        }

        public ReadStoredReadings(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey) : base(cryptoEngine, cryptoGraphicKey)
        {
        }
    }
}
