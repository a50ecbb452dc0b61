/*
 * Declares register 0x01 as a read-only, two-byte unsigned value flagged little-endian.
 * RegisterUInt16 supplies the coding.
 */
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51.Registers
{
    public class BearingsPrevYear : RegisterUInt16
    {
        public override byte Length { get { return 2; } }
        public override byte Number { get { return 0x01; } }
        public override bool IsReadOnly { get { return true; } }
        public override bool IsLittleEndian { get { return true; } }
    }
}
