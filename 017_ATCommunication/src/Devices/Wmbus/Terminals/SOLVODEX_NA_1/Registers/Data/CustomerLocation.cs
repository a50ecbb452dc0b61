/*
 * Location codes 0x0000 to 0x000B, consecutive with no gaps, in a signed 16-bit field.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum CustomerLocation : short
    {
        Other = 0x0000,
        Kitchen = 0x0001,
        Bathroom = 0x0002,
        Room = 0x0003,
        Wc = 0x0004,
        Cellar = 0x0005,
        Attic = 0x06,
        Garage = 0x0007,
        UnderTheStairs = 0x0008,
        Staircase = 0x0009,
        Well = 0x000A,
        /// <summary>
        /// Unknown (0x0B) is a separate code from Other (0).
        /// </summary>
        Unknown = 0x000B,
    }
}
