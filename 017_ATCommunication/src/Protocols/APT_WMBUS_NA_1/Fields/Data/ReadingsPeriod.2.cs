/*
 * Readings period codes that step by 0x10 through the high nibble: 0x00, 0x10, 0x20, 0x30.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data
{
    public enum ReadingsPeriod : byte
    {
        Month = 0x00,
        Week = 0x10,
        Year = 0x20,
        Month1 = 0x30
    }
}
