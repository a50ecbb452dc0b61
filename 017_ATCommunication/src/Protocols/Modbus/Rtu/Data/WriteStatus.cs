/*
 * Sixteen-bit coil values: On is 0xFF00 with only the high byte set; Off is zero.
 */
namespace AT.Communication.Protocols.Modbus.Rtu.Data
{
    public enum WriteStatus : ushort
    {
        On = 0xFF00,

        Off = 0x00
    }
}
