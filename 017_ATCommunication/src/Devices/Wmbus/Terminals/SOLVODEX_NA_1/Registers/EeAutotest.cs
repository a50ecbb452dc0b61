/*
 * Decodes the read-only autotest result register into Data.EeAutotest, which reads its own fields
 * from the four data bytes starting at offset 0. Encoding is not supported.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{
    /// <summary>
    /// Result of the last autotest (register 0x36): resets count, address and value; read only.
    /// </summary>
    public class EeAutotest : WmbusRegister<Data.EeAutotest>
    {
        internal EeAutotest() { }

        internal override VIF_CODES VifCode { get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; } }
        internal override DataFieldTypes Type { get { return DataFieldTypes.DIF_32_BIT_INTEGER; } }
        public override byte Number { get { return RegisterCodes.EeAutotest; } }
        public override bool IsReadOnly { get { return true; } }
        public override bool CanBeSaved { get { return false; } }
        public override bool CanBeRead { get { return true; } }
        public override bool CanBeReset { get { return false; } }

        public override Data.EeAutotest OnDecode(Parameter parameter)
        {
            var value = new Data.EeAutotest();
            // Data.EeAutotest splits the four bytes into its own fields, starting at offset 0.
            value.Decode(parameter.Data, 0);
            return value;
        }

        protected override byte[] OnEncode(Data.EeAutotest value)
        {
            // The register is read only, so any attempt to encode it throws.
            throw new NotSupportedException();
        }
    }
}
