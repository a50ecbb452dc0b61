/*
 * Describes the incorrect-credits counter as a writable, savable one-byte manufacturer-specific
 * record, with no conversion of WmbusRegisterByte overridden.
 */
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// One-byte counter of refused credits (register 45); unlike the correct-credits counter it can also be written.
    /// </summary>
    public class IncorrectCreditsCounter : Common.WmbusRegisterByte
    {
        internal IncorrectCreditsCounter() { }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_8_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.IncorrectCreditsCounter; } }
        /// <summary>
        /// As a single byte the counter holds 0 to 255; it may be written and saved but not reset.
        /// </summary>
        public override bool IsReadOnly { get { return false; } }
        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
    }
}
