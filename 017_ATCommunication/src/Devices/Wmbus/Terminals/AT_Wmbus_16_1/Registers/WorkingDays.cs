/*
 * Read-only two-byte unsigned register decoded with ToUInt16 and byte-order flag true. Encoding
 * throws NotSupportedException, so the value can only be read.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers
{
    public class WorkingDays : Register<ushort>
    {
        public override byte Length { get { return 2; } set { } }

        public override byte Number { get { return RegisterCodes.WorkingDays; } }

        public override bool IsReadOnly { get { return true; } }

        protected override ushort OnDecode(byte[] data)
        {
            // Reads the first two bytes from index 0, so data must hold at least two.
            return data.ToUInt16(0, true);
        }

        protected override byte[] OnEncode(ushort value)
        {
            throw new NotSupportedException();
        }
    }
}
