namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Monthly profile index of the day to clear the meter.
    /// </summary>
    public class ProfileDay
    {
        /// <summary>
        /// A reading hour for which the profile was configured.
        /// </summary>
        public ProfileHour Hour { get; set; }

        /// <summary>
        /// The day.
        /// </summary>
        public byte Day { get; set; }
    }
}
