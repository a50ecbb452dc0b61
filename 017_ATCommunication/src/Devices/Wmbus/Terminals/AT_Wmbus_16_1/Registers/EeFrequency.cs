/*
 * Writable two-byte unsigned register. ToUInt16 and GetBytes both receive the same byte-order
 * flag, true, so a value that is written decodes back to the same number.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers
{
    public class EeFrequency : Register<ushort>
    {
        public override byte Length { get { return 2; } set { } }

        public override byte Number { get { return RegisterCodes.EeFrequency; } }

        public override bool IsReadOnly { get { return false; } }

        protected override ushort OnDecode(byte[] data)
        {
            // Reads the first two bytes from index 0, so data must hold at least two.
            return data.ToUInt16(0, true);
        }

        protected override byte[] OnEncode(ushort value)
        {
            return value.GetBytes(true);
        }
    }
}
