/*
 * Read-only three-byte register split into Det1, Det2 and Det3. Encoding throws
 * NotSupportedException.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers
{
    public class ThresholdsOfDetectors : Register<Data.ThresholdsOfDetectors>
    {
        public override byte Length { get { return 3; } set { } }

        public override byte Number { get { return RegisterCodes.ThresholdsOfDetectors; } }

        public override bool IsReadOnly { get { return true; } }

        protected override Data.ThresholdsOfDetectors OnDecode(byte[] data)
        {
            // Bytes map in order; for example, 05 0A 14 gives Det1 5, Det2 10 and Det3 20. An
            // array shorter than three throws IndexOutOfRangeException.
            return new Data.ThresholdsOfDetectors { Det1 = data[0], Det2 = data[1], Det3 = data[2] };
        }

        protected override byte[] OnEncode(Data.ThresholdsOfDetectors value)
        {
            throw new NotSupportedException();
        }
    }
}
