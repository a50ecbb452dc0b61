/*
 * Profile numbers in a different numbering from the 0x20-based codes of Enums.T1FrameProfiles, so
 * values must not be cast between the two.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data
{
    public enum T1FrameProfiles : ushort
    {
        Melmerel   = 0x0001,
        MaxTemperatureHistory = 0x0002,
        Metra5       = 0x0005,
        Metra6       = 0x0006,
        Metra7       = 0x0007,
        Metra8       = 0x0008,
        CerisBasic   = 0x000B,
        CerisHistory = 0x000C,
        CerisStatistical = 0x000D
    }
}
