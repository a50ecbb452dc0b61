/*
 * Describes a one-byte wM-Bus register, number 46, sent as a manufacturer-specific 8-bit integer,
 * which can be read but is read-only and can be neither saved nor reset.
 */
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    public class CorrectCreditsCounter : Common.WmbusRegisterByte
    {
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }

        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_8_BIT_INTEGER; } }

        public override byte Number { get { return 46; } }

        public override bool IsReadOnly { get { return true; } }

        public override byte MinValue { get { return 0; } }

        /// <summary>
        /// With the full 0 to 255 range, any byte read back fits.
        /// </summary>
        public override byte MaxValue { get { return byte.MaxValue; } }

        public override bool CanBeSaved { get { return false; } }

        public override bool CanBeRead { get { return true; } }

        public override bool CanBeReset { get { return false; } }

        /// <summary>
        /// Being internal, only code in this assembly can create instances.
        /// </summary>
        internal CorrectCreditsCounter()
        {
        }
    }
}
