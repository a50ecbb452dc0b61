/*
 * Codes 0–3 whose names run through the powers of ten 1E0 to 1E3.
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
