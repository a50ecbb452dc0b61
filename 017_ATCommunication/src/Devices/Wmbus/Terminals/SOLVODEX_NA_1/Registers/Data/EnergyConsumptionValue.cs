namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Energy consumption value.
    /// </summary>
    public class EnergyConsumptionValue
    {
        /// <summary>
        /// Gets value's month index.
        /// </summary>
        public int Month { get; set; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public decimal Value { get; set; }
    }
}
