/*
 * A read-only register that decodes six detector bytes from a 48-bit manufacturer-specific field.
 * It cannot be saved or reset, and encoding is refused.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Detector readings (register 0x18): three lit readings, then the same three detectors unlit; read only.
    /// </summary>
    public class Adc : WmbusRegister<Data.Adc>
    {
        internal Adc() { }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_48_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.Adc; } }
        public override bool IsReadOnly { get { return true; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        /// <summary>
        /// The data bytes map to fields in a fixed order. Bytes 0 to 2 are detectors 1 to 3, and
        /// bytes 3 to 5 are the same detectors without light. The data must hold at least six bytes
        /// for this indexing.
        /// </summary>
        public override Data.Adc OnDecode(Parameter parameter)
        {
            var data = parameter.Data;
            return new Data.Adc
            {
                Det1 = data[0],
                Det2 = data[1],
                Det3 = data[2],
                Det1NoLight = data[3],
                Det2NoLight = data[4],
                Det3NoLight = data[5]
            };
        }

        protected override byte[] OnEncode(Data.Adc value)
        {
            // Encoding is refused because the register is read-only.
            throw new NotSupportedException();
        }
    }
}
