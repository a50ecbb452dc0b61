/*
 * Values 0 to 3 equal the exponent in each name, e.g. _1E2 is 2.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data
{
    public enum VPerRevValues : byte
    {
        _1E0 = 0x00,
        _1E1 = 0x01,
        _1E2 = 0x02,
        _1E3 = 0x03
    }
}
