/*
 * A read command that asks for the configuration by giving ReadCommandsCodes.ReadConfiguration to
 * ReadCommandBase, which does all encoding and decoding. The two-argument constructor sets no
 * address, access number or code.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    public class ReadConfiguration : ReadCommandBase
    {
        public ReadConfiguration(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc)
            : base(cryptoEngine, cryptographicKey, address, acc, ReadCommandsCodes.ReadConfiguration)
        {
        }

        public ReadConfiguration(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey) : base(cryptoEngine, cryptoGraphicKey)
        {
        }
    }
}
