namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data
{
    /// <summary>
    /// Measuring clock struct
    /// </summary>
    public class MeasuringClock
    {
        /// <summary>
        /// Gets the period of measuring clock
        /// </summary>
        public MeasuringClockPeriod Period { get; set; }

        /// <summary>
        /// Gets if measuring clock is enabled
        /// </summary>
        public bool Enabled { get; set; }
    }
}
