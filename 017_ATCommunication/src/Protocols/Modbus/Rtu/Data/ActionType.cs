/*
 * Read is 0, WriteSingle 1, WriteMultiple 2, so the default is Read.
 */
namespace AT.Communication.Protocols.Modbus.Rtu.Data
{
    public enum ActionType : int
    {
        Read,

        WriteSingle,

        WriteMultiple
    }
}
