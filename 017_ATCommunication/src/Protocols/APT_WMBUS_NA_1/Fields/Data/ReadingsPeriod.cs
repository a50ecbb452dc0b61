/*
 * Period codes are multiples of 16, using only bits 4 and 5.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Data
{
    public enum ReadingsPeriod : byte
    {
        Month = 0,

        Week = 16,

        Year = 32,

        Month1 = 48
    }
}
