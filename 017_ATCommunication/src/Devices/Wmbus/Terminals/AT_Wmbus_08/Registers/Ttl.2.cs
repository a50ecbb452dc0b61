/*
 * Writable one-byte register numbered 18; everything else is inherited from RegisterByte.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class Ttl : RegisterByte
    {
        public override byte Number
        {
            get
            {
                return 0x12; //18
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
    }
}
