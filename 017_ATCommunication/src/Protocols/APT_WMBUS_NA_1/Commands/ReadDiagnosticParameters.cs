using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    /// <summary>
    /// A read diagnostics parameters command (request).
    /// Returns 3 general diagnostic Information frames (INF) that contains general diagnostic status information on radio telegram,
    /// battery status, and sensor operation. Service response (SRV) sent on reserved identifier 0x57 
    /// which includes POSIX time stamp is additionally returned following the diagnostic INF data frame.
    /// </summary>
    public class ReadDiagnosticParameters : ReadCommandBase
    {
        /// <summary>
        /// Request constructor.
        /// </summary>
        public ReadDiagnosticParameters(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address,
            byte acc)
            : base(cryptoEngine, cryptographicKey, address, acc, ReadCommandsCodes.DiagnosticParameters, null)
        {
        }

        /// <summary>
        /// Response constructor.
        /// </summary>
        public ReadDiagnosticParameters(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey)
            : base(cryptoEngine, cryptoGraphicKey)
        {
        }
    }
}
