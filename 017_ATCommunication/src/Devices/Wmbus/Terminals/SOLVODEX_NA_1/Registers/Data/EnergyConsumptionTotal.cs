namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Energy consumption data.
    /// </summary>
    public class EnergyConsumptionTotal
    {
        /// <summary>
        /// Gets the count.
        /// </summary>
        public byte? Count { get; internal set; }

        /// <summary>
        /// Gets the current number of settings.
        /// </summary>
        public ushort? CurrentNumberOfSettings { get; internal set; }

        /// <summary>
        /// Gets the number of settings changes.
        /// </summary>
        public byte? NumberOfSettingsChanges { get; internal set; }

        /// <summary>
        /// Gets the values.
        /// </summary>
        public EnergyConsumptionValue[] Values { get; internal set; }
    }
}
