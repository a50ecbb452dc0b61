/*
 * Each name spells its value in hex, as A0 is 160 and B6 is 182; the declaration order is not
 * sorted.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1
{
    public enum CiFieldCodes : byte
    {
        A0 = 160,
        A1 = 161,
        A5 = 165,
        A2 = 162,
        A3 = 163,
        A4 = 164,
        Aa = 170,
        Af = 175,
        B0 = 176,
        B2 = 178,
        B3 = 179,
        B4 = 180,
        B5 = 181,
        B6 = 182,
    }
}
