namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Energy consumption data.
    /// </summary>
    public class EnergyConsumption1
    {
        /// <summary>
        /// Gets the count.
        /// </summary>
        public byte Count { get; internal set; }

        /// <summary>
        /// Gets the current number of settings.
        /// </summary>
        public ushort CurrentNumberOfSettings { get; internal set; }

        /// <summary>
        /// Gets the number of settings changes.
        /// </summary>
        public byte NumberOfSettingsChanges { get; internal set; }

        /// <summary>
        /// Gets the values.
        /// </summary>
        public decimal[] Values { get; internal set; }
    }
}
