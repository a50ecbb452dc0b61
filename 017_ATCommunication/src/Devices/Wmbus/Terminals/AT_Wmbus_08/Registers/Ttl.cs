/*
 * Writable single-byte register 18. Its encoding and decoding come from RegisterByte.
 */
using AT.Communication.Registers;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    public class Ttl : RegisterByte
    {
        public override byte Number
        {
            get
            {
                return 18;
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
