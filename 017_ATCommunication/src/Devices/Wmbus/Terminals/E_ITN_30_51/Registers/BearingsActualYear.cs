/*
 * Declares register 3 as a read-only two-byte unsigned 16-bit register that inherits its
 * conversion from RegisterUInt16; it fixes only the number, length and read-only flag and
 * overrides IsLittleEndian to return true.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers
{
    public class BearingsActualYear : RegisterUInt16
    {
        public override Byte Length
        {
            get
            {
                return 2;
            }
        }

        public override Byte Number
        {
            get
            {
                return 3;
            }
        }

        public override Boolean IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public override Boolean IsLittleEndian
        {
            get
            {
                //In documntation this field is Big Endian, in reallity Little Endian.
                return true;
            }
        }
    }
}
