/*
 * Read-only one-byte register packing the current and previous Data.Positions values. Encoding
 * throws NotSupportedException.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers
{
    public class TipPosition : Register<Data.TipPosition>
    {
        public override byte Length { get { return 1; } set { } }

        public override byte Number { get { return RegisterCodes.TipPosition; } }

        public override bool IsReadOnly { get { return true; } }

        protected override Data.TipPosition OnDecode(byte[] data)
        {
            // The low three bits give Current and the next three give Previous, and the top two
            // bits are ignored. For example, 0x1A (00011010) gives Current 2 and Previous 3.
            return new Data.TipPosition { Current = (Data.Positions)(data[0] & 0x07), Previous = (Data.Positions)((data[0] >> 3) & 0x07) };
        }

        protected override byte[] OnEncode(Data.TipPosition value)
        {
            throw new NotSupportedException();
        }
    }
}
