/*
 * Byte codes for how a time value is applied: set, added or subtracted.
 */
namespace AT.Communication.Protocols.Wmbus.Oms.Data
{
    public enum TcFields : byte
    {
        SetTime = 0,
        AddTimeDifference = 1,
        SubtractTimeDifference = 2
    }
}
