/*
 * Sixteen period codes, 0 to 15, ordered from shortest to longest, so the range fits in four bits
 * and comparing codes compares durations.
 */
namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data
{
    public enum MeasuringClockPeriod : byte
    {
        Period10Sec = 0,

        Period30Sec = 1,

        Period1Min = 2,

        Period2Min = 3,

        Period5Min = 4,

        Period10Min = 5,

        Period15Min = 6,

        Period20Min = 7,

        Period30Min = 8,

        Period1Hour = 9,

        Period2Hours = 10,

        Period4Hours = 11,

        Period6Hours = 12,

        Period8Hours = 13,

        Period12Hours = 14,

        Period24Hours = 15,
    }
}
