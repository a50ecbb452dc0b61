/*
 * Pairs a current and a previous Positions value, both freely settable.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
	public class TipPosition
    {
        public Positions Current { get; set; }
        public Positions Previous { get; set; }
    }
}
