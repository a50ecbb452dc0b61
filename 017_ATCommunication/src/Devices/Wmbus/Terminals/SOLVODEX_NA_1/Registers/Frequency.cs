/*
 * Describes the radio frequency register as a writable, savable 16-bit manufacturer-specific
 * record, with no conversion of WmbusRegisterUInt16 overridden.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Radio frequency setting (register 0x2B): one unsigned 16-bit value.
    /// </summary>
    public class Frequency : WmbusRegisterUInt16
    {
        internal Frequency() { }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_16_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.Frequency; } }
        /// <summary>
        /// Writable and savable but not resettable; the value stays the raw 16-bit number, with no
        /// unit or scaling applied by this class.
        /// </summary>
        public override bool IsReadOnly { get { return false; } }
        public override bool CanBeSaved { get { return true; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
    }
}
