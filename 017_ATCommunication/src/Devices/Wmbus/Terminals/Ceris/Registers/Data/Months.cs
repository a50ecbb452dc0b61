namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data
{
    /// <summary>
    /// Month n uses bit 0x10 &lt;&lt; (n - 1). For example V is 0x10 &lt;&lt; 4 = 0x100. The low
    /// four bits hold no month.
    /// </summary>
    public enum Months : ushort
    {
        I       = 0x10,
        Ii      = 0x20,
        Iii     = 0x40,
        Iv      = 0x80,
        V       = 0x100,
        Vi      = 0x200,
        Vii     = 0x400,
        Viii    = 0x800,
        Ix      = 0x1000,
        X       = 0x2000,
        Xi      = 0x4000,
        Xii     = 0x8000,
    }
}
