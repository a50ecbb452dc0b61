/*
 * Declares the read-only flow averaging duration register, which holds one byte in seconds.
 * WmbusRegisterByte does the decoding and encoding, so this class only supplies the value type,
 * the 8-bit data field, the seconds VIF and the register number.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Data;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Averaging duration of the flow (register 20): one byte in seconds; read only.
    /// </summary>
    public class AverageDurationPeriod : WmbusRegisterByte
    {
        internal AverageDurationPeriod() { }

        internal override ValueTypes ValueType { get { return ValueTypes.AvgDuration; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_8_BIT_INTEGER; } }
        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_AVG_DURATION_SEC; } }
        public override byte Number { get { return RegisterCodes.AverageDurationPeriod; } }
        /// <summary>
        /// Being read only, and not saveable, keeps this register out of writes, while CanBeRead
        /// still lets it be polled.
        /// </summary>
        public override bool IsReadOnly { get { return true; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }
    }
}
