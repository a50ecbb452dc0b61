namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Radio calibration of register 0x2A: two signed 16-bit corrections, broadcasting first.
    /// </summary>
    public class Calibration
    {
        public short Broadcasting { get; set; }
        public short Receiving { get; set; }
    }
}
