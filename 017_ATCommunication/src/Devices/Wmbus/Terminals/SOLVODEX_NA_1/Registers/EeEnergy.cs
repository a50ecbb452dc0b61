/*
 * Describes the stored energy register as a writable, savable 32-bit manufacturer-specific record,
 * overriding no encoding or decoding of WmbusRegisterUInt32.
 */
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Stored energy count (register 0x33): one unsigned 32-bit value.
    /// </summary>
    public class EeEnergy : Common.WmbusRegisterUInt32
    {
        internal EeEnergy() { }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_32_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.EeEnergy; } }
        /// <summary>
        /// Unlike the read-only Energy register (0x32), this count can be written back and saved,
        /// but it cannot be reset.
        /// </summary>
        public override bool IsReadOnly { get { return false; } }
        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
    }
}
