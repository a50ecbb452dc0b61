namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Holds the current and previous Positions side by side.
    /// </summary>
    public class TipPosition
    {
        public Positions Current { get; set; }
        public Positions Previous { get; set; }
    }
}
