/*
 * Byte hour codes where each value equals the hour in its name, 0 for _00_00 up to 23.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    public enum Hour : byte
    {
        _00_00 = 0,
        _01_00 = 1,
        _02_00 = 2,
        _03_00 = 3,
        _04_00 = 4,
        _05_00 = 5,
        _06_00 = 6,
        _07_00 = 7,
        _08_00 = 8,
        _09_00 = 9,
        _10_00 = 10,
        _11_00 = 11,
        _12_00 = 12,
        _13_00 = 13,
        _14_00 = 14,
        _15_00 = 15,
        _16_00 = 16,
        _17_00 = 17,
        _18_00 = 18,
        _19_00 = 19,
        _20_00 = 20,
        _21_00 = 21,
        _22_00 = 22,
        _23_00 = 23,
        /// <summary>
        /// The last value, 24, is named _23_59 rather than _24_00, so reading the value as an hour
        /// gives 24, outside 0 to 23.
        /// </summary>
        _23_59 = 24
    }
}
