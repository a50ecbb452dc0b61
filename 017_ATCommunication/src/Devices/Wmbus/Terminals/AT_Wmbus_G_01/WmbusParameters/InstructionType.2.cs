/*
 * Byte instruction codes; InstructionTypeI has no Write but keeps Read 0 and Errase 2, matching
 * InstructionType.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.WmbusParameters
{
    public enum InstructionType : byte
    {
        Read = 0,
        Write = 1,
        Errase = 2
    }
    
    public enum InstructionTypeI : byte
    {
        Read = 0,
        Errase = 2
    }
}
