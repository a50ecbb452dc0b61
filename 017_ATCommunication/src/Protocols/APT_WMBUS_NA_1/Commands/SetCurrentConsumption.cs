/*
 * Sends a high or low current-consumption request through the read-command base. It differs from
 * the read commands only in the command code, which is chosen from the CurrentConsumption value.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    /// <summary>
    /// A set current consumption command (request).
    /// Sets high or low current consumption.
    /// </summary>
    public class SetCurrentConsumption : ReadCommandBase
    {
        /// <summary>
        /// Request constructor.
        /// </summary>
        public SetCurrentConsumption(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address,
            byte acc, CurrentConsumption consumption)
            : base(cryptoEngine, cryptographicKey, address, acc, GetCommandCode(consumption), null)
        {
        }

        public SetCurrentConsumption(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey)
            : base(cryptoEngine, cryptoGraphicKey)
        {
        }

        /// <summary>
        /// Runs while the base constructor's arguments are evaluated. Any value other than High or
        /// Low, such as an out-of-range cast, throws ArgumentOutOfRangeException before the base
        /// constructor executes.
        /// </summary>
        private static ReadCommandsCodes GetCommandCode(CurrentConsumption consumption)
        {
            switch (consumption)
            {
                case CurrentConsumption.High:
                    return ReadCommandsCodes.HighCurrentConsumption;
                case CurrentConsumption.Low:
                    return ReadCommandsCodes.LowCurrentConsumption;
                default:
                    throw new ArgumentOutOfRangeException("consumption");
            }
        }
    }
}
