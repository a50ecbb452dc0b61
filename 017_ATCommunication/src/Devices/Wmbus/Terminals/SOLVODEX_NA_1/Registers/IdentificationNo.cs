/*
 * Describes the read-only enhanced identification number, an 8-digit BCD record under the
 * enhanced-identification VIF and flagged for instant reads; only properties and MaxValue are set,
 * with no encoding or decoding overridden.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Enhanced identification number (register 9): eight BCD digits, 0 to 99 999 999, read only.
    /// </summary>
    public class IdentificationNo : WmbusRegisterUInt32
    {
        internal IdentificationNo() { }

        internal override ValueTypes ValueType { get { return ValueTypes.EnhIdentification; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_8_DIGIT_BCD; } }
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_ENH_IDENTIFICATION; } }
        public override byte Number { get { return RegisterCodes.IdentificationNo; } }
        /// <summary>
        /// Caps the value far below the full uint range, since eight BCD digits allow no more than
        /// 99 999 999.
        /// </summary>
        public override uint MaxValue { get { return 99999999; } }
        public override bool IsReadOnly { get { return true; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
        internal override bool HasInstantReadParameters { get { return true; } }
    }
}
