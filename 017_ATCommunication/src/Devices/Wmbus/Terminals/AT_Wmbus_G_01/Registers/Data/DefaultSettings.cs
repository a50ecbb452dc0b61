/*
 * Mutable settings bag: every property has a public setter, nothing is validated, and unset
 * properties keep their type defaults.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public class DefaultSettings
    {
        public uint ManufacturerNumber { get; set; }

        public decimal Weight { get; set; }

        public byte ProductionYear { get; set; }

        public char Manufacturer { get; set; }

        public string Type { get; set; }

        public byte NozzleSpacing { get; set; }

        public decimal Qmax { get; set; }
    }
}
