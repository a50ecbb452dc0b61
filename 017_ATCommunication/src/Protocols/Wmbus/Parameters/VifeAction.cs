/*
 * Byte codes for actions on a value; WriteValue is 0, the rest count up to 13, and None is 0xFF.
 */
namespace AT.Communication.Protocols.Wmbus.Parameters
{
    public enum VifeAction : byte
    {
        WriteValue = 0x0,
        AddValue,
        Subtract,
        Or_SetBits,
        And,
        Xor_ToggleBits,
        AndNot_ClearBits,
        Clear,
        AdEntry,
        DeleteEntry,
        DelayedAction,
        FreezeData,
        AddToReadoutList,
        DeleteFromReadoutList,
        None = 0xFF
    }
}
