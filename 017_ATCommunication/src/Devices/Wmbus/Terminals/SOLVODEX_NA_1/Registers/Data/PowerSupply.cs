/*
 * Power supply codes 1 and 2, with 0 for Undefined, in a signed 16-bit field.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum PowerSupply : short
    {
        Undefined = 0,
        _2400mAh = 1,
        _1200mAh = 2,
    }
}
