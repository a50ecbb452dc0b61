/*
 * A read command for the diagnostic parameters that only supplies
 * ReadCommandsCodes.ReadDiagnosticParameters to ReadCommandBase, which does the encoding. The
 * two-argument constructor sets no address, access number or code.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    public class ReadDiagnosticParameters : ReadCommandBase
    {
        public ReadDiagnosticParameters(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc)
            : base(cryptoEngine, cryptographicKey, address, acc, ReadCommandsCodes.ReadDiagnosticParameters)
        {
        }

        public ReadDiagnosticParameters(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey) : base(cryptoEngine, cryptoGraphicKey)
        {
        }
    }
}
