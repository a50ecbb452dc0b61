/*
 * Read-only two-byte register that scales each byte into a decimal in V1 and V2. Encoding throws
 * NotSupportedException.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers
{
    public class Voltage : Register<Data.VoltageData>
    {
        public override byte Length { get { return 2; } set { } }

        public override byte Number { get { return RegisterCodes.Voltage; } }

        public override bool IsReadOnly { get { return true; } }

        protected override Data.VoltageData OnDecode(byte[] data)
        {
            // Each byte b becomes (b * 10 + 1000) / 1000 in steps of 0.01. For example, 0 gives
            // 1.000, 150 gives 2.500 and 255 gives 3.550.
            return new Data.VoltageData { V1 = (data[0] * 10 + 1000) / 1000m, V2 = (data[1] * 10 + 1000) / 1000m };
        }

        protected override byte[] OnEncode(Data.VoltageData value)
        {
            throw new NotSupportedException();
        }
    }
}
