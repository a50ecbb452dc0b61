namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// The two one-byte flow values of register 0x12, output flow first.
    /// </summary>
    public class Flow
    {
        public byte Output { get; internal set; }
        public byte Input { get; internal set; }
    }
}
