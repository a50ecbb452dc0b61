/*
 * Maps a one-byte register to a boolean: decoding tests only the lowest bit of the first byte, and
 * encoding writes 1 or 0.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class Control : AT_Wmbus_08.Registers.Control
    {
        protected override bool OnDecode(byte[] data)
        {
            return (data[0] & 1) > 0;
        }

        protected override byte[] OnEncode(bool value)
        {
            return new byte[] { value ? (byte)1 : (byte)0 };
        }
    }
}
