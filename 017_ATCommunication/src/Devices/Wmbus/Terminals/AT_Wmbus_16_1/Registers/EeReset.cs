/*
 * Read-only four-byte register whose bytes are parsed by Data.EeReset itself. Encoding throws
 * NotSupportedException, so this register can be read but never written.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers
{
    public class EeReset : Register<Data.EeReset>
    {
        public override byte Length { get { return 4; } set { } }

        public override byte Number { get { return RegisterCodes.EeReset; } }

        public override bool IsReadOnly { get { return true; } }

        protected override Data.EeReset OnDecode(byte[] data)
        {
            var value = new Data.EeReset();
            // The raw array is handed to Data.EeReset.Decode unchanged; this class does no length
            // check of its own.
            value.Decode(data);
            return value;
        }

        protected override byte[] OnEncode(Data.EeReset value)
        {
            throw new NotSupportedException();
        }
    }
}
