/*
 * Writable four-byte unsigned register. ToUInt32 and GetBytes both receive the same byte-order
 * flag, true, so a value that is written decodes back to the same number.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers
{
    public class EeBatteryEnergy : Register<uint>
    {
        public override byte Length { get { return 4; } set { } }

        public override byte Number { get { return RegisterCodes.EeBatteryEnergy; } }

        public override bool IsReadOnly { get { return false; } }

        protected override uint OnDecode(byte[] data)
        {
            // Reads the first four bytes from index 0, so data must hold at least four.
            return data.ToUInt32(0, true);
        }

        protected override byte[] OnEncode(uint value)
        {
            return value.GetBytes(true);
        }
    }
}
