/*
 * Byte codes whose names spell their own hex values, e.g. B3 is 0xB3; explicit values make the
 * out-of-order A5 harmless.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1
{
    public enum CiFieldCodes : byte
    {
        A0 = 0xA0,
        A1 = 0xA1,
        A5 = 0xA5,
        A2 = 0xA2,
        A3 = 0xA3,
        A4 = 0xA4,
        Aa = 0xaa,
        Af = 0xAF,
        B0 = 0xB0,
        B2 = 0xB2,
        B3 = 0xB3,
        B4 = 0xB4,
        B5 = 0xB5,
        B6 = 0xB6,
        B7 = 0xB7,
    }

}
