/*
 * Converts register 18, a signed clock calibration in steps of 2 between -62 and 62, to and from a
 * two-byte payload whose second byte is always zero.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data;using AT.Communication.Registers;using System;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class CalibrationRtcClock : RegisterSByte
    {
        public override sbyte MinValue
        {
            get { return -62; }
        }

        public override sbyte MaxValue
        {
            get { return 62; }
        }

        public override byte Length
        {
            get { return 2; }
        }

        public override byte Number
        {
            get { return 18; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        protected override sbyte OnDecode(byte[] data)
        {
            // Bits 0 to 4 hold the magnitude in steps of 2, and bit 7 set means positive: 0x85
            // gives 10 and 0x05 gives -10.
            sbyte val = (sbyte)(data[0] & 31);
            return (sbyte)(((data[0] & 128) == 0 ? -val : val) * 2);
        }

        protected override byte[] OnEncode(sbyte value)
        {
            if ( MaxValue < value 
             ||  MinValue > value )
            {
                throw new ArgumentOutOfRangeException("value", String.Format("value {0} is out of range <{1}, {2}>", value, MinValue, MaxValue));
            }
            var data = new byte[2];
            if ( value < 0 )
            {
                value = (sbyte)( -value );
            }
            else
            {
                data[0] = 128;
            }
            // Halving truncates, so 7 is stored as 3 and reads back as 6; zero is stored as 0x80.
            data[0] = (byte)(data[0] | ((value / 2) & 31));
            return data;
        }
    }
}
