/*
 * Engine is 0 and Elektromagnet 1 by implicit numbering.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Data
{
    public enum PwnChannel : byte
    {
        Engine,

        Elektromagnet
    }
}
