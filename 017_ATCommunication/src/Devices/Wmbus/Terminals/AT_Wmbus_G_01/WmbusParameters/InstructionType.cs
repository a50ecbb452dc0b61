/*
 * Read is 0, and Write and Errase follow by implicit increment as 1 and 2.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.WmbusParameters
{
    public enum InstructionType : byte
    {
        Read = 0x00,
        Write,
        Errase
    }
}
