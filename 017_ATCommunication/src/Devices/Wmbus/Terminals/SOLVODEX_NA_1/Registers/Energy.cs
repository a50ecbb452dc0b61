/*
 * Describes the energy-used register as a read-only, unsaved 32-bit manufacturer-specific record;
 * it overrides only register properties and no conversion of WmbusRegisterUInt32.
 */
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Energy used (register 0x32): one unsigned 32-bit count; read only.
    /// </summary>
    public class Energy : Common.WmbusRegisterUInt32
    {
        internal Energy() { }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_32_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.Energy; } }
        /// <summary>
        /// Read only, unlike the stored count EeEnergy (0x33), which has the same record layout but
        /// may be written and saved.
        /// </summary>
        public override bool IsReadOnly { get { return true; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
    }
}
