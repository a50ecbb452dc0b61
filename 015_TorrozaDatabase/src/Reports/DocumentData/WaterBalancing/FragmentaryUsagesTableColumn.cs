/*
 * Zero-based columns: measurement point and device details, then type, date and volume for each of
 * two reads, then usage.
 */
namespace Torroza.Database.Reports.DocumentData.WaterBalancing
{
    public enum FragmentaryUsagesTableColumn
    {
        MeasurementPoint = 0,
        Terminal = 1,
        DeviceType = 2,
        SerialNumber = 3,
        Read1Type = 4,
        Read1Date = 5,
        Read1Volume = 6,
        Read2Type = 7,
        Read2Date = 8,
        Read2Volume = 9,
        Usage = 10
    }
}
