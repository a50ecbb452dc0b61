/*
 * Only 0x00 means Enabled; 0xAA means Disabled, other values match none.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Data
{
    public enum ReadOnlyProtection : int
    {
        Enabled = 0x00,

        Disabled = 0xAA
    }
}
