using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    /// <summary>
    /// A read configuration command (request).
    /// Returns two general information frames (INF) that contain general information on the configuration of the module and the meter.
    /// </summary>
    public class ReadConfiguration : ReadCommandBase
    {
        /// <summary>
        /// Request constructor.
        /// </summary>
        public ReadConfiguration(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc)
            : base(cryptoEngine, cryptographicKey, address, acc, ReadCommandsCodes.Configuration, null)
        {
        }

        /// <summary>
        /// Response constructor.
        /// </summary>
        public ReadConfiguration(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey)
            : base(cryptoEngine, cryptoGraphicKey)
        {
        }
    }
}
