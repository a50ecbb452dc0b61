/*
 * Holds a clock calibration setting, a signed offset in seconds and a period in hours, fixed once
 * built.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class ClockCalibration
    {
        public ClockCalibration(sbyte offsetInSeconds, byte periodInHours)
        {
            PeriodInHours = periodInHours;
            OffsetInSeconds = offsetInSeconds;
        }

        /// <summary>
        /// Signed, so the offset can be negative, from -128 to 127 seconds.
        /// </summary>
        public sbyte OffsetInSeconds { get; private set; }
        public byte PeriodInHours { get; private set; }
    }
}
