/*
 * Numbers heat meter types and a converter from 0x01 to 0x0A with no gaps; 0 has no member, so
 * default(HeatMeterTypes) matches none.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.HeatMeters
{
    public enum HeatMeterTypes
    {
        HeatmeterElf = 0x01,
        HeatmeterLqmIii = 0x02,
        Mbus2WmbusConverter = 0x3,
        HeatmeterMultical601 = 0x04,
        HeatmeterMultical66C = 0x05,
        HeatmeterMulticalIii = 0x06,
        HeatmeterLandysGyr2Wr5 = 0x07,
        HeatmeterLandysGyrUh50 = 0x08,
        Multical602 = 0x09,
        HeatmeterFaun = 0x0A
    }
}
