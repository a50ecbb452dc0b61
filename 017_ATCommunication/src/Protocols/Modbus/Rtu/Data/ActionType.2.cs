/*
 * Kinds of command action: read is 0, single write 1, multiple write 2.
 */
namespace AT.Communication.Protocols.Modbus.Rtu.Data
{
    public enum ActionType
    {
        Read=0,
        WriteSingle=1,
        WriteMultiple=2
    }
}
