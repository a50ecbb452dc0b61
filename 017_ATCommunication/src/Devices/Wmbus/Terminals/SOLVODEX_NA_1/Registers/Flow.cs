/*
 * Decodes the read-only flow register into separate output and input bytes; the watermeter passed
 * to the constructor goes to WmbusRegisterWatermeterDependent, and writing is refused.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Output and input flow (register 0x12), one byte each; read only. Depends on the water meter settings like the volume registers.
    /// </summary>
    public class Flow : WmbusRegisterWatermeterDependent<Data.Flow>
    {
        internal Flow(Watermeter watermeter)
            : base(watermeter)
        {
        }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        /// <summary>
        /// The 16-bit record carries two independent one-byte values rather than one number.
        /// </summary>
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_16_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.Flow; } }
        public override bool IsReadOnly { get { return true; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        public override Data.Flow OnDecode(Parameter parameter)
        {
            var data = parameter.Data;
            // Byte 0 is output and byte 1 input, taken unscaled from the raw Data: raw bytes 0x05
            // 0x0A give Output 5 and Input 10.
            return new Data.Flow { Output = data[0], Input = data[1] };
        }

        protected override byte[] OnEncode(Data.Flow value)
        {
            throw new NotSupportedException();
        }
    }
}
