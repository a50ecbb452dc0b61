/*
 * Day-of-month codes where _n equals n for days 1 to 28.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    public enum DayOfMonth : byte
    {
        /// <summary>
        /// Code 0 selects the last day of the month; no day above 28 has its own code.
        /// </summary>
        LastDay = 0x00,
        _1 = 0x01,
        _2 = 0x02,
        _3 = 0x03,
        _4 = 0x04,
        _5 = 0x05,
        _6 = 0x06,
        _7 = 0x07,
        _8 = 0x08,
        _9 = 0x09,
        _10 = 0x0A,
        _11 = 0x0B,
        _12 = 0x0C,
        _13 = 0x0D,
        _14 = 0x0E,
        _15 = 0x0F,
        _16 = 0x10,
        _17 = 0x11,
        _18 = 0x12,
        _19 = 0x13,
        _20 = 0x14,
        _21 = 0x15,
        _22 = 0x16,
        _23 = 0x17,
        _24 = 0x18,
        _25 = 0x19,
        _26 = 0x1A,
        _27 = 0x1B,
        _28 = 0x1C
    }
}
