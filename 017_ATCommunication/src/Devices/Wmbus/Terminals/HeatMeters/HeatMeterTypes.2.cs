/*
 * Heat meter and converter model codes 1 to 10; no member is 0, so default(HeatMeterTypes) has no
 * name.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.HeatMeters
{
    public enum HeatMeterTypes
    {
        HeatmeterElf = 1,
        HeatmeterLqmIii = 2,
        Mbus2WmbusConverter = 3,
        HeatmeterMultical601 = 4,
        HeatmeterMultical66C = 5,
        HeatmeterMulticalIii = 6,
        HeatmeterLandysGyr2Wr5 = 7,
        HeatmeterLandysGyrUh50 = 8,
        Multical602 = 9,
        HeatmeterFaun = 10
    }
}
