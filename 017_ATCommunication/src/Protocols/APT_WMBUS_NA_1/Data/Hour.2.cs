/*
 * Hour codes where _HH_00 equals HH for hours 0 to 23.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    public enum Hour : byte
    {
        _00_00 = 0x00,
        _01_00 = 0x01,
        _02_00 = 0x02,
        _03_00 = 0x03,
        _04_00 = 0x04,
        _05_00 = 0x05,
        _06_00 = 0x06,
        _07_00 = 0x07,
        _08_00 = 0x08,
        _09_00 = 0x09,
        _10_00 = 0x0A,
        _11_00 = 0x0B,
        _12_00 = 0x0C,
        _13_00 = 0x0D,
        _14_00 = 0x0E,
        _15_00 = 0x0F,
        _16_00 = 0x10,
        _17_00 = 0x11,
        _18_00 = 0x12,
        _19_00 = 0x13,
        _20_00 = 0x14,
        _21_00 = 0x15,
        _22_00 = 0x16,
        _23_00 = 0x17,
        /// <summary>
        /// Code 0x18, one past 23, stands for 23:59 rather than a 24th hour.
        /// </summary>
        _23_59 = 0x18
    }
}
