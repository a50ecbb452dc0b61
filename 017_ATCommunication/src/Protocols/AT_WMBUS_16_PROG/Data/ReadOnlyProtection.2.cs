/*
 * Enabled is 0x00 and Disabled is 0xAA; any other byte matches neither member.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Data
{
    public enum ReadOnlyProtection
    {
       Enabled= 0x00,
       Disabled=0xAA
    }
}
