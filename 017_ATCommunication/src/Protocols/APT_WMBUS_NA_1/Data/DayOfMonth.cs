/*
 * Byte day selector numbered implicitly from zero.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    public enum DayOfMonth : byte
    {
        /// <summary>
        /// LastDay takes 0, so each _N member equals N, e.g. _15 is 15, and the range stops at 28.
        /// </summary>
        LastDay,
        _1,
        _2,
        _3,
        _4,
        _5,
        _6,
        _7,
        _8,
        _9,
        _10,
        _11,
        _12,
        _13,
        _14,
        _15,
        _16,
        _17,
        _18,
        _19,
        _20,
        _21,
        _22,
        _23,
        _24,
        _25,
        _26,
        _27,
        _28
    }
}
