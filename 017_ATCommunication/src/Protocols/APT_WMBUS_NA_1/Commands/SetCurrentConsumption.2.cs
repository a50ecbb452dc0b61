/*
 * A read-style command that asks the device for high or low current consumption. It maps the
 * CurrentConsumption value to a ReadCommandsCodes value and hands that to ReadCommandBase, which
 * encodes it. The two-argument constructor sets no code.
 */
using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    public class SetCurrentConsumption : ReadCommandBase
    {
        public SetCurrentConsumption(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc, CurrentConsumption consumption)
            : base(cryptoEngine, cryptographicKey, address, acc, GetCommandCode(consumption))
        {

		}

        /// <summary>
        /// This runs while the base constructor's arguments are evaluated. Any value other than
        /// High or Low throws before the base is built.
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

	    public SetCurrentConsumption(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey) : base(cryptoEngine, cryptoGraphicKey)
	    {
	    }
    }
}
