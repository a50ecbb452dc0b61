/*
 * 16-bit coil values: On is 0xFF00 and Off is 0x0000; any other value matches neither member.
 */
namespace AT.Communication.Protocols.Modbus.Rtu.Data
{
    public enum WriteStatus: ushort
    {
        On = 0xFF00,
        Off = 0x0000
    }
}
