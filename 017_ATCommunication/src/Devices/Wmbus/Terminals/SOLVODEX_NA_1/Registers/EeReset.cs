/*
 * Describes the read-only processor reset counters register, a 4-byte manufacturer-specific record
 * that is decoded into a Data.EeReset object but never encoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Processor reset counters (register 0x34); read only.
    /// </summary>
    public class EeReset : WmbusRegister<Data.EeReset>
    {
        internal EeReset() { }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_32_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.EeReset; } }
        public override bool IsReadOnly { get { return true; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        /// <summary>
        /// Hands the raw record bytes to Data.EeReset.Decode, which fills the counters; the
        /// parameter's raw Data is used here, not its converted DataValue.
        /// </summary>
        public override Data.EeReset OnDecode(Parameter parameter)
        {
            var value = new Data.EeReset();
            value.Decode(parameter.Data);
            return value;
        }

        protected override byte[] OnEncode(Data.EeReset value)
        {
            // Writing is refused, in line with IsReadOnly being true and CanBeSaved being false.
            throw new NotSupportedException();
        }
    }
}
