/*
 * Byte codes 0 to 8 for spacing units, ranging from no time through seconds up to six months.
 */
namespace AT.Communication.Protocols.Wmbus.Parameters.Data.Profile
{
    public enum SpacingUnits : byte
    {
        NoTime = 0,
        Seconds = 1,
        Minutes = 2,
        Hours = 3,
        Days = 4,
        HalfMonth = 5,
        Month = 6,
        ThreeMonths = 7,
        SixMonths = 8
    }
}
