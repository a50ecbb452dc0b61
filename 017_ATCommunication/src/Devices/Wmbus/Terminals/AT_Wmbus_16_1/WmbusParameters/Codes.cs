/*
 * Names three AT_Wmbus_16_1 parameter command codes as byte values.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters
{
    public enum Codes : byte
    {
        Read = 0x01,
        SaveReset = 0x02,
        Bootloader = 0xB9,
    }
}
