/*
 * Battery capacity codes as short; Undefined is 0 and the default.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum PowerSupply : short
    {
        Undefined = 0,
        _2400mAh = 1,
        _1200mAh = 2
    }
}
