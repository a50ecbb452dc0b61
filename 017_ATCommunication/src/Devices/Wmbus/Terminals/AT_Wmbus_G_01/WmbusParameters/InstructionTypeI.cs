/*
 * Keeps InstructionType's values for Read and Errase but has no member for 1.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.WmbusParameters
{
    public enum InstructionTypeI : byte
    {
        Read = 0x00,
        Errase = 0x02
    }
}
