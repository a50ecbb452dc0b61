/*
 * Holds a count, a current settings number, a settings-change count and an array of read values,
 * all settable only inside this assembly.
 */
using AT.Communication.Reads;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class EnergyConsumption1
    {
        public byte Count { get; internal set; }

        public ushort CurrentNumberOfSettings { get; internal set; }

        public byte NumberOfSettingsChanges { get; internal set; }

        public ReadData[] Values { get; internal set; }
    }
}
