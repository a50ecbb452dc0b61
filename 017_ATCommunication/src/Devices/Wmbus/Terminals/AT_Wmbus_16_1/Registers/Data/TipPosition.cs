/*
 * Holds the current and previous Positions values.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data
{
    public class TipPosition
    {
        public Positions Current { get; set; }
        public Positions Previous { get; set; }
    }
}
