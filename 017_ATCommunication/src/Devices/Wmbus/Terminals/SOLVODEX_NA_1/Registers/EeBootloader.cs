/*
 * Declares the writable bootloader register as a 32-bit manufacturer-specific field.
 * WmbusRegisterUInt32 does all the decoding and encoding.
 */
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Bootloader word (register 0x35): one unsigned 32-bit value.
    /// </summary>
    public class EeBootloader : Common.WmbusRegisterUInt32
    {
        internal EeBootloader() { }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_32_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.EeBootloader; } }
        /// <summary>
        /// It can be read, written and saved, but not reset.
        /// </summary>
        public override bool IsReadOnly { get { return false; } }
        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
    }
}
