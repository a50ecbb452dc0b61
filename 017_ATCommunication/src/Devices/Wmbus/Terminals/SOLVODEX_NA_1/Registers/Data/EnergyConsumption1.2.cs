/*
 * Holds a count, two settings counters and an array of values, all set only from inside this
 * assembly.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public class EnergyConsumption1
    {
        public byte Count { get; internal set; }

        public ushort CurrentNumberOfSettings { get; internal set; }

        public byte NumberOfSettingsChanges { get; internal set; }

        public decimal[] Values { get; internal set; }
    }
}
